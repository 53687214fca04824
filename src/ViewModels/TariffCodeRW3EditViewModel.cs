/*
 * Backs the add/edit dialog for one CodeBaseRW3_2015 record, which holds a year and two tariff
 * values. The constructor loads the record whose ID is in Transport.TrasnportID from this view
 * model's own pu6Entities context, copies its values into the bound properties, and then resets
 * that shared ID to 0. saveBtn writes the properties back, either onto the tracked record when one
 * was loaded or into a newly added one, and then closes the window passed in. Errors are logged,
 * and a failed save also shows a message box.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.Models;
using PU.Services;
using ReactiveUI;
using PU.Classes;
using System;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    public class TariffCodeRW3EditViewModel : ViewModelBase
    {
        public long id { get; set; }     
        public CodeBaseRW3_2015 formData { get; set; }
        public string action { get; set; }
        public Action CloseAction { get; set; }

        private IDialogService _dialogService;
        private Window _mainWindow;

        public ReactiveCommand<Unit, Unit> saveBtn { get; }

        /// <summary>
        /// One context serves the whole dialog, so the record found in the constructor stays
        /// tracked and SaveChanges in saveBtn_Click persists the changes made to it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        public CodeBaseRW3_2015 codeBaseRW3_ { get; set; }
        private Logging log = new Logging();
        /// <summary>
        /// Starting year shown when no record is loaded, so a new record gets 2014 unless the user
        /// changes it.
        /// </summary>
        private short _YearSpinEditor = 2014;
        private decimal _Tar21MaskedEditBox;
        private decimal _Tar22MaskedEditBox;

        public TariffCodeRW3EditViewModel(Window mainWindow,  string act = "")
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                saveBtn = ReactiveCommand.Create(saveBtn_Click);

                action = act;
                Load();

                // The list view sets TrasnportID before opening this dialog. When no row has that
                // ID, FirstOrDefault yields null, the fields keep their defaults and saving
                // inserts a new record.
                codeBaseRW3_ = db.CodeBaseRW3_2015.FirstOrDefault(x => x.ID == PU.Classes.Transport.TrasnportID);

                if (codeBaseRW3_ != null)
                {
                    YearSpinEditor = codeBaseRW3_.Year;
                    Tar21MaskedEditBox = codeBaseRW3_.Tar21;
                    Tar22MaskedEditBox = codeBaseRW3_.Tar22;

                }

                // Cleared even when nothing was found, so a stale ID does not carry over into the
                // next dialog opened for adding.
                PU.Classes.Transport.TrasnportID = 0;
            }
            catch (Exception ae)
            {
               log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);
            }
        }
        private void Load()
        {
            switch (action)
            {
                case "add":
                    break;
                case "edit":
                    break;
            }
        }

        /// <summary>
        /// The action string plays no part here: only whether codeBaseRW3_ is null decides between
        /// update and insert.
        /// </summary>
        public void saveBtn_Click()
        {
            try
            {
                if (codeBaseRW3_ != null)
                {
                    // The entity came from db and is still tracked, so assigning its properties is
                    // all SaveChanges needs to write an UPDATE.
                    codeBaseRW3_.Year = YearSpinEditor;

                    codeBaseRW3_.Tar21 = Tar21MaskedEditBox;
                    codeBaseRW3_.Tar22 = Tar22MaskedEditBox;

                    db.SaveChanges();
                }
                else
                {
                    CodeBaseRW3_2015 codeBaseRW = new CodeBaseRW3_2015 
                    {
                        Year = YearSpinEditor,
                        Tar21 = Tar21MaskedEditBox,
                        Tar22 = Tar22MaskedEditBox
                    };
                    db.CodeBaseRW3_2015.Add(codeBaseRW);
                    // Keeping the new entity means a second save in the same dialog updates this
                    // record instead of inserting another one.
                    codeBaseRW3_ = codeBaseRW;
                    db.SaveChanges();
                }

                // Reached only when SaveChanges did not throw, so after an error the window stays
                // open with the user's values.
                _mainWindow.Close();

            }
            catch (Exception ae)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка!", "Ok");
            }
        }

        #region binding data
        public short YearSpinEditor
        {
            get { return _YearSpinEditor; }
            set
            {
                _YearSpinEditor = value;
                OnPropertyChanged("YearSpinEditor");
            }
        }

        public decimal Tar21MaskedEditBox
        {
            get { return _Tar21MaskedEditBox; }
            set
            {
                _Tar21MaskedEditBox = value;
                OnPropertyChanged("Tar21MaskedEditBox");
            }
        }

        public decimal Tar22MaskedEditBox
        {
            get { return _Tar22MaskedEditBox; }
            set
            {
                _Tar22MaskedEditBox = value;
                OnPropertyChanged("Tar22MaskedEditBox");
            }
        }
        #endregion

    }
}
