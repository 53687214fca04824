/*
 * Add-or-edit form for one entry of the dismissal-reason dictionary (DictionaryReasonFired) with a
 * code, a full code and a name. The constructor looks up the entry whose ID is in Transport.ID. If
 * one is found, its fields fill the bound properties and saving later updates it; otherwise saving
 * inserts a new entry. Both buttons close the window, but the save button closes it only after
 * SaveChanges succeeds.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class ReasonFiredEditViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        Avalonia.Controls.Window _mainWindow;
        public long id { get; set; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        private string _code;
        private string _tkRF;
        private string _osnovanie;



        public DictionaryReasonFired dc { get; set; }
        /// <summary>
        /// The context is kept for the window's lifetime, so dc stays tracked and SaveChanges
        /// writes its changed properties.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        public ReasonFiredEditViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                // Transport.ID is handed over by the opening window; if no entry has that ID, dc
                // is null and the form starts empty, ready to add an entry.
                dc = db.DictionaryReasonFired.FirstOrDefault(x => x.ID == Transport.ID);
                if (dc != null)
                {
                    code = dc.Code;
                    tkRF = dc.CodeFull;
                    osnovanie = dc.Name;
                }
                // Reset right after reading, so a later opening that does not set Transport.ID
                // does not pick up this entry's ID.
                Transport.ID = 0;

            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }
        public void saveBtn_Click()
        {
            try
            {
                // - существующая причина увольнения
                if (dc != null)
                {
                    // dc is tracked by db, so assigning its properties is enough for SaveChanges
                    // to update the row.
                    dc.Code = code;
                    dc.CodeFull = tkRF;
                    dc.Name = osnovanie;
                    db.SaveChanges();
                }
                // - Добавление новой причины увольнения
                else if (dc == null)
                {
                    DictionaryReasonFired dc_new = new DictionaryReasonFired
                    {
                        Code = code,
                        CodeFull = tkRF,
                        Name = osnovanie,

                    };
                    db.DictionaryReasonFired.Add(dc_new);
                    // Keeping the new entity in dc makes a second save update this entity instead
                    // of adding one more.
                    dc = dc_new;
                    db.SaveChanges();

                }

                // Closes only after SaveChanges succeeds; on failure the catch shows the exception
                // and the window stays open with the entered values.
                _mainWindow.Close();

            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка сохранения", ex.ToString(), "Ok");
            }
        }
        private void closeBtn_Click()
        {
            _mainWindow.Close();
        }




        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
                OnPropertyChanged("code");
            }
        }

        public string tkRF
        {
            get { return _tkRF; }
            set
            {
                _tkRF = value;
                OnPropertyChanged("tkRF");
            }
        }
        public string osnovanie
        {
            get { return _osnovanie; }
            set
            {
                _osnovanie = value;
                OnPropertyChanged("osnovanie");
            }
        }

    }
}
