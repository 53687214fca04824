/*
 * Backs a dialog that edits one FormsSZV_TD_2020_TypesOfEvents record or adds a new one. The
 * constructor loads the record whose ID is in Transport.ID into items, using a pu6Entities context
 * held for the whole view model, so the later SaveChanges writes the edits made to that same
 * tracked object. Transport.ID is cleared right after the lookup, and a null items sends Save down
 * the add path.
 */
using System;
using System.Linq;
using System.Reactive;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    public class TypeOfEventsEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        private string _textName;


        public Action CloseAction { get; set; }
        public string action { get; set; }

        public long id { get; set; }
        /// <summary>
        /// One context for the view model's life: items is tracked by it, which is why saving an
        /// edit needs no explicit update call.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> cancelBtn { get; }
        public FormsSZV_TD_2020_TypesOfEvents items { get; set; }

        /// <summary>
        /// Code of the record, 1 until loaded or changed; it is stored in the database as its
        /// string form.
        /// </summary>
        private long _numCode = 1;
        private string _textFullName;
        Logging log = new Logging();

        public TypeOfEventsEditViewModel(Avalonia.Controls.Window mainWindow, string act = "",
        TypesOfEventsFrmViewModel.DataGridItemModel item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                saveBtn = ReactiveUI.ReactiveCommand.Create(saveBtn_Click);
                cancelBtn = ReactiveUI.ReactiveCommand.Create(cancelBtn_Click);

                action = act;

                // Transport.ID must be set before this constructor runs; 0 or an unknown ID leaves
                // items null.
                items = (from item1 in db.FormsSZV_TD_2020_TypesOfEvents
                         where item1.ID == Transport.ID
                         select item1).FirstOrDefault();

                if (items != null)
                {
                    // A Code that does not parse as a long throws here; the catch then clears
                    // items, so Save would add a new record instead of updating this one.
                    numCode = long.Parse(items.Code);
                    textName = items.Name;
                }
                // Reset so that a later dialog does not load this record again.
                Transport.ID = 0;
            }
            catch (Exception ex)
            {
                items = null;
                Transport.ID = 0;
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public void saveBtn_Click()
        {

            try
            {
                // Edit path: there is no duplicate check, and the tracked record is changed in
                // place.
                if (items != null)
                {

                    items.Code = numCode.ToString();
                    items.Name = textName;

                    db.SaveChanges();
                }
                else if (items == null)
                {
                    // The add path refuses a record whose Code or Name already exists. Example:
                    // numCode 12 and textName "A" are refused if any row has Code "12" or Name
                    // "A".
                    var item = (from items in db.FormsSZV_TD_2020_TypesOfEvents
                                where items.Code == numCode.ToString() || items.Name == textName
                                select items).FirstOrDefault();
                    if (item != null)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Такая запись уже существует", "Ok", null);
                        return;
                    }
                    else
                    {
                        FormsSZV_TD_2020_TypesOfEvents FormsSZV_TD_2020_TypesOfEvents = new
                        FormsSZV_TD_2020_TypesOfEvents()
                        {
                            Code = numCode.ToString(),
                            Name = textName,
                        };
                        db.FormsSZV_TD_2020_TypesOfEvents.Add(FormsSZV_TD_2020_TypesOfEvents);
                        db.SaveChanges();
                    }
                }
                // Reached only when the record was saved. After a failed save the window stays
                // open, with the error message shown.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных произошла ошибка!", "Ok", null);
            }
        }

        /// <summary>
        /// Closes through CloseAction, which must be set by the code that creates the window.
        /// </summary>
        public void cancelBtn_Click()
        {
            CloseAction();
        }

        public long numCode
        {
            get { return _numCode; }
            set
            {
                _numCode = value;
                OnPropertyChanged("numCode");
            }
        }

        public string textName
        {
            get { return _textName; }
            set
            {
                _textName = value;
                OnPropertyChanged("textName");
            }
        }

        public string textFullName
        {
            get { return _textFullName; }
            set
            {
                _textFullName = value;
                OnPropertyChanged("textFullName");
            }
        }
    }
}
