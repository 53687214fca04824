/*
 * Base view model for the staj-record windows; each subclass supplies the record type name, the
 * record's period collection, Save and Missing. Two grids show copies of the record's data.
 * OsnGrid is built from StajOsnList, and LgotGrid is built from the StajLgot of the selected
 * period, so setting Osn_Ind rebuilds LgotGrid. Before each period dialog opens, the mode goes
 * into FormsOptions.Action and the record type, indexes and next numbers go into ODV_Stat;
 * UpdateGrids runs as the callback afterwards. Deletions take rows off the record and, for stored
 * rows, queue database deletes, and nothing reaches the database until saveBtn calls
 * db.SaveChanges.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    /// <summary>
    /// What the SZV-STAJ, SZV-ISH and SZV-KORR 2017 record windows share: the employee, and the
    /// periods of service (StajOsn) with their special conditions (StajLgot). The period dialogs
    /// Staj.StajOsn and Staj.StajLgot edit the record held in ODV_Stat (STAJ2017, ISH2017 or
    /// KORR2017, chosen by ODV_Stat.TypeWindow "СТАЖ", "ИСХ" or "КОРР").
    /// </summary>
    public abstract class ODV_StajEditViewModel : ViewModelBase
    {
        protected IDialogService _dialogService = new DialogService();
        protected Window _mainWindow;
        /// <summary>
        /// One context for the whole window, so queued deletes and everything Save changes are
        /// written together by the single SaveChanges.
        /// </summary>
        protected pu6Entities db = new pu6Entities();
        protected Logging log = new Logging();
        /// <summary>
        /// Mode copied from FormsOptions.Action at construction, since the period dialogs overwrite
        /// FormsOptions.Action with their own modes.
        /// </summary>
        public string Action;

        public ReactiveCommand<Unit, Unit> staffBtn { get; }
        public ReactiveCommand<Unit, Unit> osnAdd { get; }
        public ReactiveCommand<Unit, Unit> osnEdit { get; }
        public ReactiveCommand<Unit, Unit> osnDel { get; }
        public ReactiveCommand<Unit, Unit> dopAdd { get; }
        public ReactiveCommand<Unit, Unit> dopEdit { get; }
        public ReactiveCommand<Unit, Unit> dopDel { get; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        public Action CloseAction { get; set; }

        /// <summary>
        /// Stored into ODV_Stat.TypeWindow before every period dialog so the dialog edits the
        /// matching record.
        /// </summary>
        protected abstract string TypeWindow { get; }
        /// <summary>
        /// The live period collection of the record; both the grid and deletions work on it.
        /// </summary>
        protected abstract ICollection<StajOsn> StajOsnList { get; }
        protected abstract void Save();

        /// <summary>
        /// Further required fields of the record, each as "\r\n" + its caption.
        /// </summary>
        protected virtual string Missing() => "";

        /// <summary>
        /// Runs before the subclass constructor, so the grids are still empty here. The close
        /// button closes the window directly, without saving.
        /// </summary>
        protected ODV_StajEditViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            Action = FormsOptions.Action;
            staffBtn = ReactiveCommand.Create(staffBtn_Click);
            osnAdd = ReactiveCommand.Create(osnAdd_Click);
            osnEdit = ReactiveCommand.Create(osnEdit_Click);
            osnDel = ReactiveCommand.Create(osnDel_Click);
            dopAdd = ReactiveCommand.Create(dopAdd_Click);
            dopEdit = ReactiveCommand.Create(dopEdit_Click);
            dopDel = ReactiveCommand.Create(dopDel_Click);
            saveBtn = ReactiveCommand.Create(saveBtn_Click);
            closeBtn = ReactiveCommand.Create(() => _mainWindow.Close());
        }

        protected void ShowStaff()
        {
            // StaffText is empty when the ID is not found; the formatted SNILS follows the name
            // after two spaces only when an insurance number is stored.
            Staff st = db.Staff.FirstOrDefault(x => x.ID == StaffID);
            StaffText = st == null ? "" : st.LastName + " " + st.FirstName + " " + st.MiddleName
                + (string.IsNullOrEmpty(st.InsuranceNumber) ? "" : "  " + Utils.ParseSNILS(st.InsuranceNumber, st.ControlNumber));
        }

        /// <summary>
        /// Rebuilds the grids from the record after a dialog has changed it, keeping the selected
        /// rows where they still exist.
        /// </summary>
        public virtual void UpdateGrids()
        {
            // The indexes are saved first because the rebuilt grids may be shorter. For example,
            // row 3 of 4 is selected and one row is deleted: the count becomes 3 and the selection
            // becomes min(3, 2) = 2, while an empty grid gives -1. Setting Osn_Ind rebuilds
            // LgotGrid, so Lgot_Ind is clamped against the new list.
            int iOsn = Osn_Ind, iLgot = Lgot_Ind;
            OsnGrid = new ObservableCollection<StajOsn>(StajOsnList);
            Osn_Ind = Math.Min(iOsn, OsnGrid.Count - 1);
            Lgot_Ind = Math.Min(iLgot, LgotGrid.Count - 1);
        }

        private void UpdateLgotGrid()
        {
            // The list is empty when no period is selected.
            LgotGrid = Osn_Ind >= 0 && Osn_Ind < OsnGrid.Count ? new ObservableCollection<StajLgot>(OsnGrid[Osn_Ind].StajLgot) : new ObservableCollection<StajLgot>();
        }

        private void staffBtn_Click()
        {
            // Reset to 0 so that closing the staff dialog without a choice leaves the current
            // employee in place.
            FormsOptions.StaffID = 0;
            _dialogService.ShowDialog_StaffFrm(_mainWindow, () =>
            {
                if (FormsOptions.StaffID != 0)
                {
                    StaffID = FormsOptions.StaffID;
                    ShowStaff();
                }
            });
        }

        private void osnAdd_Click()
        {
            FormsOptions.Action = "add";
            ODV_Stat.TypeWindow = TypeWindow;
            // The next period number: with 2 periods the dialog gets 3.
            ODV_Stat.Number_Osn = OsnGrid.Count + 1;
            _dialogService.ShowDialog_StajOsn(_mainWindow, UpdateGrids);
        }

        public void osnEdit_Click()
        {
            if (Osn_Ind < 0 || Osn_Ind >= OsnGrid.Count) return;
            FormsOptions.Action = "edit";
            ODV_Stat.TypeWindow = TypeWindow;
            ODV_Stat.INDEX_Osn = Osn_Ind;
            _dialogService.ShowDialog_StajOsn(_mainWindow, UpdateGrids);
        }

        private void osnDel_Click()
        {
            if (Osn_Ind < 0 || Osn_Ind >= OsnGrid.Count) return;
            StajOsn osn = OsnGrid[Osn_Ind];
            // The period always leaves the record. A nonzero ID marks a stored row, so it and its
            // special-condition rows are also queued for database deletion, which happens at save.
            StajOsnList.Remove(osn);
            if (osn.ID != 0)
            {
                db.StajLgot.RemoveRange(osn.StajLgot);
                db.StajOsn.Remove(osn);
            }
            UpdateGrids();
        }

        private void dopAdd_Click()
        {
            // A special condition belongs to a period, so one must be selected first.
            if (Osn_Ind < 0 || Osn_Ind >= OsnGrid.Count)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо выбрать запись о стаже", "Ok", null);
                return;
            }
            FormsOptions.Action = "add";
            ODV_Stat.TypeWindow = TypeWindow;
            ODV_Stat.INDEX_Osn = Osn_Ind;
            // The next number within the selected period: with 2 conditions the dialog gets 3.
            ODV_Stat.Number_Lgot = LgotGrid.Count + 1;
            _dialogService.ShowDialog_StajLgot(_mainWindow, UpdateGrids);
        }

        public void dopEdit_Click()
        {
            if (Lgot_Ind < 0 || Lgot_Ind >= LgotGrid.Count) return;
            FormsOptions.Action = "edit";
            ODV_Stat.TypeWindow = TypeWindow;
            ODV_Stat.INDEX_Osn = Osn_Ind;
            ODV_Stat.INDEX_Lgot = Lgot_Ind;
            _dialogService.ShowDialog_StajLgot(_mainWindow, UpdateGrids);
        }

        private void dopDel_Click()
        {
            if (Lgot_Ind < 0 || Lgot_Ind >= LgotGrid.Count) return;
            StajLgot lgot = LgotGrid[Lgot_Ind];
            // LgotGrid always holds the conditions of OsnGrid[Osn_Ind], so the row is removed from
            // that period.
            OsnGrid[Osn_Ind].StajLgot.Remove(lgot);
            if (lgot.ID != 0) db.StajLgot.Remove(lgot);
            UpdateGrids();
        }

        /// <summary>
        /// The employee and the fields Missing names are required; the rest is written by Save and
        /// stored in one SaveChanges.
        /// </summary>
        private void saveBtn_Click()
        {
            // Builds one line per empty required field. No employee gives "\r\nСотрудник",
            // followed by whatever Missing returns; an empty result lets the save go on.
            string missing = (StaffID == 0 ? "\r\nСотрудник" : "") + Missing();
            if (missing != "")
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Следующие поля должны быть заполнены:" + missing, "Ok", null);
                return;
            }
            try
            {
                // Save writes the fields into the record and SaveChanges stores everything at
                // once. On an exception the window stays open and shows the inner message, which
                // usually holds the actual database error.
                Save();
                db.SaveChanges();
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok", null);
            }
        }

        #region Properties
        public long StaffID { get; set; }

        private string _StaffText;
        public string StaffText { get => _StaffText; set { _StaffText = value; OnPropertyChanged(nameof(StaffText)); } }

        /// <summary>
        /// Defaults to the current year; a decimal property.
        /// </summary>
        private decimal _Year = DateTime.Now.Year;
        public decimal Year { get => _Year; set { _Year = value; OnPropertyChanged(nameof(Year)); } }

        private DateTime? _DateFilling = DateTime.Today;
        public DateTime? DateFilling { get => _DateFilling; set { _DateFilling = value; OnPropertyChanged(nameof(DateFilling)); } }

        private bool _Dismissed;
        public bool Dismissed { get => _Dismissed; set { _Dismissed = value; OnPropertyChanged(nameof(Dismissed)); } }

        private ObservableCollection<StajOsn> _OsnGrid = new ObservableCollection<StajOsn>();
        public ObservableCollection<StajOsn> OsnGrid { get => _OsnGrid; set { _OsnGrid = value; OnPropertyChanged(nameof(OsnGrid)); } }

        private int _Osn_Ind = -1;
        public int Osn_Ind
        {
            get => _Osn_Ind;
            set
            {
                _Osn_Ind = value;
                OnPropertyChanged(nameof(Osn_Ind));
                // Changing the selected period also changes the conditions list shown under it.
                UpdateLgotGrid();
            }
        }

        private ObservableCollection<StajLgot> _LgotGrid = new ObservableCollection<StajLgot>();
        public ObservableCollection<StajLgot> LgotGrid { get => _LgotGrid; set { _LgotGrid = value; OnPropertyChanged(nameof(LgotGrid)); } }

        private int _Lgot_Ind = -1;
        public int Lgot_Ind { get => _Lgot_Ind; set { _Lgot_Ind = value; OnPropertyChanged(nameof(Lgot_Ind)); } }
        #endregion
    }
}
