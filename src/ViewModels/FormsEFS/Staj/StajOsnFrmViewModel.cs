/*
 * Backs a dialog that edits one work-period record made of a sequence number and a start and end
 * date. Input and output pass through static state. StajOsnFrmViewModelModel supplies the starting
 * values, the existing periods and the edit index, and receives the saved values. FormsOptions
 * supplies the mode and the control flag, and its isSaveBtn tells the caller whether the user
 * saved. Save runs Validation, writes the values back and closes through CloseAction, while Cancel
 * clears isSaveBtn and closes. Validation shows a message box for the problem it finds.
 */
using Avalonia.Controls;

using PU.Classes;
using PU.Services;

using ReactiveUI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reflection;

#nullable disable

namespace PU.ViewModels.FormsEFS.Staj
{
    public class StajOsnFrmViewModel : ViewModelBase
    {
        private PU.Services.IDialogService _dialogService;
        private Logging log;
        private Avalonia.Controls.Window _mainWindow;

        #region PropertyChanged
        private long _Number;
        private DateTime? _DateStart;
        private DateTime? _DateEnd;
        #endregion PropertyChanged

        /// <summary>
        /// Set by the view. While it is null, Save and Cancel leave the window open.
        /// </summary>
        public Action CloseAction { get; set; }

        public ReactiveUI.ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveUI.ReactiveCommand<Unit, Unit> CancelBtn { get; }
        /// <summary>
        /// Copied once from FormsOptions.Action in the constructor. Only "add" and "edit" change
        /// the loaded values.
        /// </summary>
        public string action { get; set; }

        public StajOsnFrmViewModel(Window mainWindow)
        {
            log = new Logging();

            // Defaults are set before the try block so the form still has values if later setup
            // throws.
            Number = 1;
            DateStart = DateTime.Now.Date;
            DateEnd = DateTime.Now.Date.AddDays(1);

            try
            {

                _mainWindow = mainWindow;
                _dialogService = new PU.Services.DialogService();

                action = FormsOptions.Action;

                // Cleared at the start so that a window closed without Save reads as cancelled.
                FormsOptions.isSaveBtn = false;

                SaveBtn = ReactiveUI.ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveUI.ReactiveCommand.Create(CancelBtn_Click);




                // A stored number of 0 or less falls back to 1. StajOsnFrmViewModel_Load may
                // replace it afterwards.
                Number = StajOsnFrmViewModelModel.Number > 0 ? StajOsnFrmViewModelModel.Number : 1;

                StajOsnFrmViewModel_Load();

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void StajOsnFrmViewModel_Load()
        {
            try
            {
                switch (action)
                {
                    // When no dates are stored, the start becomes today and the end becomes the
                    // day after the start.
                    case "add":
                        Number = StajOsnFrmViewModelModel.Number > 0 ? StajOsnFrmViewModelModel.Number : 1;
                        DateStart = StajOsnFrmViewModelModel.DateBegin ?? DateTime.Now.Date;
                        DateEnd = StajOsnFrmViewModelModel.DateEnd ?? DateStart.Value.AddDays(1);
                        break;
                    // Takes the stored values unchanged, including null dates, which Validation
                    // then rejects.
                    case "edit":
                        Number = StajOsnFrmViewModelModel.Number;
                        DateStart = StajOsnFrmViewModelModel.DateBegin;
                        DateEnd = StajOsnFrmViewModelModel.DateEnd;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void CancelBtn_Click()
        {
            FormsOptions.isSaveBtn = false;
            CloseAction?.Invoke();
        }
        public bool Validation()
        {
            bool valid = true;

            // Missing dates are rejected before any other check, which lets the .Value calls below
            // go ahead.
            if (!DateStart.HasValue || !DateEnd.HasValue)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо заполнить даты начала и окончания периода", "Ok");
                return false;
            }

            DateTime dtStart = DateStart.Value.Date;
            DateTime dtEnd = DateEnd.Value.Date;
            // Times are dropped from both dates, so a start and end on the same day are accepted.
            if (dtStart > dtEnd)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Дата начала не может быть больше даты окончания стажа", "Ok");
                return false;
            }


            if (StajOsnFrmViewModelModel.ExistingPeriods != null)
            {
                // Working on a copy means removing the edited entry leaves the stored collection
                // unchanged.
                List<PU.Models.FormsSZV_STAJ_2023_StajOsn> existing = StajOsnFrmViewModelModel.ExistingPeriods.ToList();
                int editIndex = StajOsnFrmViewModelModel.EditIndex;
                // In edit mode the record being edited is removed so that it is not compared with
                // itself. An index outside the list leaves the list whole.
                if (this.action == "edit" && editIndex >= 0 && editIndex < existing.Count)
                {
                    existing.RemoveAt(editIndex);
                }
                // The duplicate-number check always runs, whatever FormsOptions.isControl says.
                if (existing.Any(x => x.Number == this.Number))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Дублирование по ключу уникальности. Исправьте порядковый номер.", "Ok");
                    return false;
                }
                if (FormsOptions.isControl)
                {
                    foreach (var existingPeriod in existing)
                    {
                        // Periods count as inclusive at both ends. Two periods overlap unless the
                        // new one starts after the other ends or ends before it begins, so 1–10
                        // March and 10–20 March clash on the 10th.
                        if (!(dtStart > existingPeriod.DateEnd.Date || dtEnd < existingPeriod.DateBegin.Date))
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Диапазон дат записи о стаже не может пересекаться с периодами других записей о стаже. Необходимо исправить!", "Ok");
                            valid = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // When there is no list of periods, the start is only checked against LastDate and
                // must come strictly after it.
                if (FormsOptions.isControl)
                {
                    if (FormsOptions.LastDate.HasValue)
                    {
                        if (dtStart <= FormsOptions.LastDate.Value.Date)
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Диапазон дат записи о стаже не может пересекаться с периодами предыдущих записей о стаже", "Ok");
                            valid = false;
                        }
                    }
                }
            }

            return valid;
        }

        public void SaveBtn_Click()
        {
            try
            {
                // Validation has already rejected null dates, so the .Value reads below always
                // find a value.
                if (Validation())
                {
                    // The flag is set before CloseAction runs, so a caller that reads it after the
                    // window closes sees that the record was saved.
                    FormsOptions.isSaveBtn = true;

                    StajOsnFrmViewModelModel.Number = Number;
                    StajOsnFrmViewModelModel.DateBegin = DateStart.Value.Date;
                    StajOsnFrmViewModelModel.DateEnd = DateEnd.Value.Date;

                    CloseAction?.Invoke();
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        #region PropertyChanged
        /// <summary>
        /// Each setter raises a change notice on every assignment, even when the value has not
        /// changed.
        /// </summary>
        public long Number
        {
            get => _Number;
            set
            {
                _Number = value;
                OnPropertyChanged(nameof(Number));
            }
        }
        public DateTime? DateStart
        {
            get => _DateStart;
            set
            {
                _DateStart = value;
                OnPropertyChanged(nameof(DateStart));
            }
        }
        public DateTime? DateEnd
        {
            get => _DateEnd;
            set
            {
                _DateEnd = value;
                OnPropertyChanged(nameof(DateEnd));
            }
        }
        #endregion PropertyChanged
    }

}
