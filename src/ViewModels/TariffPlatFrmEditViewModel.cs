/*
 * Backs the add/edit dialog for one TariffPlat record: a year and five percentage values, bound to
 * yearNum and the num properties. The constructor takes its mode from act and the row to edit from
 * item. When neither is given, it takes them from the record whose ID is in Transport.ID. saveBtn
 * copies the bound values onto the stored record with ID id or into a new record, saves through
 * this view model's own context, and calls CloseAction. closeBtn calls CloseAction without saving.
 * A save error is logged and shown in a message box, and the dialog stays open.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.Models;
using PU.Services;
using ReactiveUI;
using PU.Classes;
using System;
using System.Reactive;
using System.Linq;

namespace PU.ViewModels
{
    public class TariffPlatFrmEditViewModel : ViewModelBase
    {
        public string action { get; set; }
        public long id { get; set; }
        private IDialogService _dialogService;
        private Window _mainWindow;

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        public Action CloseAction { get; set; }

        /// <summary>
        /// Default year for a new record; the five percentages start at 0.
        /// </summary>
        private short _yearNum = 2014;
        private decimal _num1966;
        private decimal _num1967;
        private decimal _numPfr;
        private decimal _numFFOMS;
        private decimal _numTFOMS;

        public TariffPlatFrmEditViewModel(Window mainWindow, string act = "", TariffPlatFrmViewModel.DataGridItemModel item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                action = act;
                // Opened through DialogService, which passes no arguments: as in the sister
                // dictionaries, the list hands the row to edit over in Transport.ID (0 = add).
                if (act == "" && item == null)
                {
                    // A found row switches the dialog to edit mode. With no match, action stays
                    // empty, and saveBtn_Click treats that as add.
                    var row = db.TariffPlat.FirstOrDefault(x => x.ID == Transport.ID);
                    if (row != null)
                    {
                        action = "edit";
                        item = new TariffPlatFrmViewModel.DataGridItemModel { ID = row.ID, Year = row.Year, StrahPercant1966 = row.StrahPercant1966,
                            StrahPercent1967 = row.StrahPercent1967, NakopPercant = row.NakopPercant, FFOMS_Percent = row.FFOMS_Percent, TFOMS_Percent = row.TFOMS_Percent };
                    }
                    // Reset whether or not a row was found, so the ID does not leak into the next
                    // dialog.
                    Transport.ID = 0;
                }

                // In add mode any passed item is ignored, so the fields keep their defaults: year
                // 2014 and every percentage 0.
                if (action == "edit" && item != null)
                {
                    id = item.ID;
                    // Empty nullable columns show as 0 here, and saving then writes 0 back instead
                    // of null.
                    yearNum = item.Year.GetValueOrDefault();
                    num1966 = item.StrahPercant1966.GetValueOrDefault();
                    num1967 = item.StrahPercent1967.GetValueOrDefault();
                    numPfr = item.NakopPercant.GetValueOrDefault();
                    numFFOMS = item.FFOMS_Percent.GetValueOrDefault();
                    numTFOMS = item.TFOMS_Percent.GetValueOrDefault();
                }
            }
            catch (Exception ae)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);
            }
        }

        public void saveBtn_Click()
        {
            try
            {
                // Built in both modes. In edit mode it only carries the values over to the tracked
                // record and is never added to the context.
                TariffPlat tariffPlat = new TariffPlat
                {
                    Year = yearNum,
                    StrahPercant1966 = num1966,
                    StrahPercent1967 = num1967,
                    NakopPercant = numPfr,
                    FFOMS_Percent = numFFOMS,
                    TFOMS_Percent = numTFOMS
                };

                if (action == "edit")
                {
                    // Loaded from this dialog's own context, so the assignments below are tracked
                    // and written by SaveChanges.
                    TariffPlat tariffPlat1 = db.TariffPlat.Where(x => x.ID == id).FirstOrDefault();
                    tariffPlat1.Year = tariffPlat.Year;
                    tariffPlat1.StrahPercant1966 = tariffPlat.StrahPercant1966;
                    tariffPlat1.StrahPercent1967 = tariffPlat.StrahPercent1967;
                    tariffPlat1.NakopPercant = tariffPlat.NakopPercant;
                    tariffPlat1.FFOMS_Percent = tariffPlat.FFOMS_Percent;
                    tariffPlat1.TFOMS_Percent = tariffPlat.TFOMS_Percent;

                    db.SaveChanges();
                    CloseAction.Invoke();
                }
                else
                {
                    // Anything other than "edit", including an empty action, inserts a new record.
                    db.TariffPlat.Add(tariffPlat);
                    try
                    {
                        db.SaveChanges();
                    }
                    catch
                    {
                        // Removing an Added entity detaches it, so the context does not try to
                        // insert it again. A retry after the error message then adds the record
                        // only once.
                        db.TariffPlat.Remove(tariffPlat);
                        throw;
                    }
                    // Reached only after a successful save; on failure the rethrow skips it and
                    // the outer catch reports the error.
                    CloseAction.Invoke();
                }
            }
            catch (Exception ae)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка!", "Ok");
            }
        }
        /// <summary>
        /// Closes without saving anything, so edited values are discarded.
        /// </summary>
        private void closeBtn_Click()
        {
            CloseAction.Invoke();
        }
        #region binding data
        public short yearNum
        {
            get { return _yearNum; }
            set
            {
                _yearNum = value;
                OnPropertyChanged("yearNum");
            }
        }
        public decimal num1966
        {
            get { return _num1966; }
            set
            {
                _num1966 = value;
                OnPropertyChanged("num1966");
            }
        }
        public decimal num1967
        {
            get { return _num1967; }
            set
            {
                _num1967 = value;
                OnPropertyChanged("num1967");
            }
        }
        public decimal numPfr
        {
            get { return _numPfr; }
            set
            {
                _numPfr = value;
                OnPropertyChanged("numPfr");
            }
        }
        public decimal numFFOMS
        {
            get { return _numFFOMS; }
            set
            {
                _numFFOMS = value;
                OnPropertyChanged("numFFOMS");
            }
        }
        public decimal numTFOMS
        {
            get { return _numTFOMS; }
            set
            {
                _numTFOMS = value;
                OnPropertyChanged("numTFOMS");
            }
        }
        #endregion
    }
}
