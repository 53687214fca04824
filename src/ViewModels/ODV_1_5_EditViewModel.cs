/*
 * Edits one row of the ODV-1 form and the codes attached to it, with the state it shares with
 * other dialogs held in the static ODV_Stat and FormsOptions. The constructor reads the mode from
 * FormsOptions.Action. In "edit" mode it takes the row at position ODV_Stat.INDEX of the form and
 * copies its fields into bindable properties. In "add" mode it creates a new row that is not yet
 * part of the form. The codes grid is a copy of the row's own code collection and is rebuilt after
 * every dialog or deletion. Saving writes the fields back onto the row and adds the row to the
 * form only in "add" mode.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Adds or edits one FormsODV_1_5_2017 row (a ground for early retirement: department,
    /// profession, work done, documents, staff counts, with its codes of special working
    /// conditions) of the ODV-1 form held in ODV_Stat.ODV2017. The row is kept in ODV_Stat.ODV15
    /// while the window is open, so ODV_1_5_OUT_Edit adds its codes to it.
    /// </summary>
    public class ODV_1_5_EditViewModel : ViewModelBase
    {
        private IDialogService _dialogService = new DialogService();
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// Mode copied from FormsOptions.Action when the window is built, because the code dialogs
        /// later overwrite FormsOptions.Action with their own "add" or "edit".
        /// </summary>
        public string Action;

        public ReactiveCommand<Unit, Unit> OUT_addBtn { get; }
        public ReactiveCommand<Unit, Unit> OUT_editBtn { get; }
        public ReactiveCommand<Unit, Unit> OUT_delBtn { get; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        public Action CloseAction { get; set; }

        public ODV_1_5_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                OUT_addBtn = ReactiveCommand.Create(OUT_addBtn_Click);
                OUT_editBtn = ReactiveCommand.Create(OUT_editBtn_Click);
                OUT_delBtn = ReactiveCommand.Create(OUT_delBtn_Click);
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                // CloseAction has no default value, so it must be assigned before close or save
                // runs, or the call throws.
                closeBtn = ReactiveCommand.Create(() => CloseAction());
                Action = FormsOptions.Action;
                if (Action == "edit")
                {
                    // Takes the row by its position in the collection's enumeration order; an
                    // index outside the range throws, the catch logs it, and the fields stay
                    // empty.
                    ODV_Stat.ODV15 = ODV_Stat.ODV2017.FormsODV_1_5_2017.ToList()[ODV_Stat.INDEX];
                    Department = ODV_Stat.ODV15.Department;
                    Profession = ODV_Stat.ODV15.Profession;
                    VidRabotFakt = ODV_Stat.ODV15.VidRabotFakt;
                    DocsName = ODV_Stat.ODV15.DocsName;
                    // Empty staff counts are shown as 0, and saving then stores 0 instead of null.
                    StaffCountShtat = ODV_Stat.ODV15.StaffCountShtat ?? 0;
                    StaffCountFakt = ODV_Stat.ODV15.StaffCountFakt ?? 0;
                }
                else
                {
                    // The new row is numbered after the existing rows: with 3 rows it gets Num 4.
                    // It is only added to the form by saving.
                    ODV_Stat.ODV15 = new FormsODV_1_5_2017 { Num = (short)(ODV_Stat.ODV2017.FormsODV_1_5_2017.Count + 1) };
                }
                UpdateGrid();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void UpdateGrid()
        {
            // The grid is a separate copy of the row's codes, so it must be rebuilt whenever the
            // row's collection changes; the selection moves to the first code, or to -1 when there
            // are none.
            OUTGrid = new ObservableCollection<FormsODV_1_5_2017_OUT>(ODV_Stat.ODV15.FormsODV_1_5_2017_OUT);
            OUTGrid_Ind = OUTGrid.Count > 0 ? 0 : -1;
        }

        private void OUT_addBtn_Click()
        {
            FormsOptions.Action = "add";
            // UpdateGrid is passed as the callback, so the grid shows whatever the code dialog
            // added to ODV_Stat.ODV15.
            _dialogService.ShowDialog_ODV_1_5_OUT_Edit(_mainWindow, UpdateGrid);
        }

        public void OUT_editBtn_Click()
        {
            // Does nothing when no code is selected or the index is stale.
            if (OUTGrid_Ind < 0 || OUTGrid_Ind >= OUTGrid.Count) return;
            FormsOptions.Action = "edit";
            _dialogService.ShowDialog_ODV_1_5_OUT_Edit(_mainWindow, UpdateGrid, OUTGrid[OUTGrid_Ind]);
        }

        private void OUT_delBtn_Click()
        {
            if (OUTGrid_Ind < 0 || OUTGrid_Ind >= OUTGrid.Count) return;
            // Removes the code from the row itself rather than from the grid copy, then rebuilds
            // the grid from the row.
            ODV_Stat.ODV15.FormsODV_1_5_2017_OUT.Remove(OUTGrid[OUTGrid_Ind]);
            UpdateGrid();
        }

        private void saveBtn_Click()
        {
            // Null text fields are stored as empty strings.
            ODV_Stat.ODV15.Department = Department ?? "";
            ODV_Stat.ODV15.Profession = Profession ?? "";
            ODV_Stat.ODV15.VidRabotFakt = VidRabotFakt ?? "";
            ODV_Stat.ODV15.DocsName = DocsName ?? "";
            // Explicit decimal conversion drops the fraction, so 12.7 becomes 12.
            ODV_Stat.ODV15.StaffCountShtat = (int)StaffCountShtat;
            ODV_Stat.ODV15.StaffCountFakt = (long)StaffCountFakt;
            // Edited rows are already in the form, so only a new row is added.
            if (Action == "add") ODV_Stat.ODV2017.FormsODV_1_5_2017.Add(ODV_Stat.ODV15);
            CloseAction();
        }

        /// <summary>
        /// Each setter raises OnPropertyChanged so the bound controls refresh.
        /// </summary>
        private string _Department, _Profession, _VidRabotFakt, _DocsName;
        public string Department { get => _Department; set { _Department = value; OnPropertyChanged(nameof(Department)); } }
        public string Profession { get => _Profession; set { _Profession = value; OnPropertyChanged(nameof(Profession)); } }
        public string VidRabotFakt { get => _VidRabotFakt; set { _VidRabotFakt = value; OnPropertyChanged(nameof(VidRabotFakt)); } }
        public string DocsName { get => _DocsName; set { _DocsName = value; OnPropertyChanged(nameof(DocsName)); } }
        private decimal _StaffCountShtat, _StaffCountFakt;
        public decimal StaffCountShtat { get => _StaffCountShtat; set { _StaffCountShtat = value; OnPropertyChanged(nameof(StaffCountShtat)); } }
        public decimal StaffCountFakt { get => _StaffCountFakt; set { _StaffCountFakt = value; OnPropertyChanged(nameof(StaffCountFakt)); } }

        private ObservableCollection<FormsODV_1_5_2017_OUT> _OUTGrid = new ObservableCollection<FormsODV_1_5_2017_OUT>();
        public ObservableCollection<FormsODV_1_5_2017_OUT> OUTGrid { get => _OUTGrid; set { _OUTGrid = value; OnPropertyChanged(nameof(OUTGrid)); } }
        /// <summary>
        /// -1 means no code is selected; the edit and delete commands check for it.
        /// </summary>
        private int _OUTGrid_Ind = -1;
        public int OUTGrid_Ind { get => _OUTGrid_Ind; set { _OUTGrid_Ind = value; OnPropertyChanged(nameof(OUTGrid_Ind)); } }
    }
}
