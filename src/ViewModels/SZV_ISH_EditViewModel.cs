/*
 * Loads or creates one source-data record, copies its fields into bindable properties, and writes
 * them back when the base class saves. Load picks the record by Transport.ID, publishes it in
 * ODV_Stat.ISH2017 and fills the grids. The section 4 and section 7 commands then open child
 * dialogs on that same object, and each dialog gets UpdateGrids as the callback that rebuilds the
 * grids from the record's collections. Deletions change both the in-memory collections and the EF
 * context, so nothing is stored until the shared context is saved.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Adds or edits one FormsSZV_ISH_2017 record (source data for a period before 2017) of an
    /// ODV-1 form. FormsOptions.Action says the mode; Transport.ID is the form's ID on "add" and the
    /// record's ID on "edit". The record stays in ODV_Stat.ISH2017 while the window is open, so
    /// SZV_ISH_4_Edit, SZV_ISH_7_Edit and the period dialogs change it in place.
    /// </summary>
    public class SZV_ISH_EditViewModel : ODV_StajEditViewModel
    {
        /// <summary>
        /// The entity being edited. It is also the object placed in ODV_Stat.ISH2017, so every
        /// reader of that slot shares this one instance.
        /// </summary>
        public FormsSZV_ISH_2017 szvIsh { get; set; }

        /// <summary>
        /// Section 4 and section 7 commands follow one pattern. Add sets FormsOptions.Action to
        /// "add" and opens the dialog. Edit and delete act on the selected grid row and do nothing
        /// when no row is selected.
        /// </summary>
        public ReactiveCommand<Unit, Unit> addBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> editBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> delBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> addBtn_7 { get; }
        public ReactiveCommand<Unit, Unit> editBtn_7 { get; }
        public ReactiveCommand<Unit, Unit> delBtn_7 { get; }

        /// <summary>
        /// Tells the base class which kind of record it serves. StajOsnList hands the base class
        /// this record's own StajOsn collection to work on.
        /// </summary>
        protected override string TypeWindow => "ИСХ";
        protected override ICollection<StajOsn> StajOsnList => szvIsh.StajOsn;

        public SZV_ISH_EditViewModel(Window mainWindow) : base(mainWindow)
        {
            // Any failure, such as First finding no record in Load, is logged with the class and
            // method name and then swallowed.
            try
            {
                // FormsOptions.Action is set right before opening so the dialog is told the mode.
                // UpdateGrids is passed as the callback that refreshes the grids afterwards.
                addBtn_4 = ReactiveCommand.Create(() => { FormsOptions.Action = "add"; _dialogService.ShowDialog_SZV_ISH_4_Edit(_mainWindow, UpdateGrids); });
                editBtn_4 = ReactiveCommand.Create(editBtn_4_Click);
                delBtn_4 = ReactiveCommand.Create(delBtn_4_Click);
                addBtn_7 = ReactiveCommand.Create(() => { FormsOptions.Action = "add"; _dialogService.ShowDialog_SZV_ISH_7_Edit(_mainWindow, UpdateGrids); });
                editBtn_7 = ReactiveCommand.Create(editDtn_7_Click);
                delBtn_7 = ReactiveCommand.Create(delBtn_7_Click);
                // Load runs after all commands are created, so the commands exist even when Load
                // throws.
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void Load()
        {
            // Edit mode: Transport.ID is the record's ID. The Include chain eager-loads both
            // sections and the periods with their StajLgot rows, because the grids read these
            // collections from the entity. First throws when no row matches.
            if (Action == "edit")
            {
                szvIsh = db.FormsSZV_ISH_2017.Include(x => x.FormsSZV_ISH_4_2017).Include(x => x.FormsSZV_ISH_7_2017)
                    .Include(x => x.StajOsn).ThenInclude(x => x.StajLgot).First(x => x.ID == Transport.ID);
                StaffID = szvIsh.StaffID;
                Year = szvIsh.Year;
                Code = szvIsh.Code;
                DateFilling = szvIsh.DateFilling;
                // Nullable columns become false or 0 so the bound controls always hold a value.
                // Save writes them back as non-null, so a stored null becomes 0 after the first
                // save.
                Dismissed = szvIsh.Dismissed ?? false;
                ContractType_Ind = szvIsh.ContractType ?? 0;
                ContractNum = szvIsh.ContractNum;
                ContractDate = szvIsh.ContractDate;
                DopTarCode = szvIsh.DopTarCode;
                SumFeePFR_Insurer = szvIsh.SumFeePFR_Insurer ?? 0;
                SumFeePFR_Staff = szvIsh.SumFeePFR_Staff ?? 0;
                SumFeePFR_Tar = szvIsh.SumFeePFR_Tar ?? 0;
                SumFeePFR_TarDop = szvIsh.SumFeePFR_TarDop ?? 0;
                SumFeePFR_Strah = szvIsh.SumFeePFR_Strah ?? 0;
                SumFeePFR_Nakop = szvIsh.SumFeePFR_Nakop ?? 0;
                SumFeePFR_Base = szvIsh.SumFeePFR_Base ?? 0;
                SumPayPFR_Strah = szvIsh.SumPayPFR_Strah ?? 0;
                SumPayPFR_Nakop = szvIsh.SumPayPFR_Nakop ?? 0;
            }
            else
            {
                // Add mode: Transport.ID is the ODV-1 form's ID. The new record is linked to that
                // form and takes its insurer, or Options.InsID when the form has none. The record
                // is not added to the context until Save.
                FormsODV_1_2017 odv = db.FormsODV_1_2017.First(x => x.ID == Transport.ID);
                szvIsh = new FormsSZV_ISH_2017 { FormsODV_1_2017_ID = odv.ID, InsurerID = odv.InsurerID ?? Options.InsID };
                Year = odv.Year;
                Code = odv.Code;
            }
            // Set on both paths, so ODV_Stat.ISH2017 always points at the record this window
            // edits, whether new or loaded.
            ODV_Stat.ISH2017 = szvIsh;
            ShowStaff();
            UpdateGrids();
        }

        public override void UpdateGrids()
        {
            // Keeps the selections before the collections are replaced, then clamps each to the
            // new last row. Example: four rows with index 3 selected, then row 3 is deleted; Count
            // is 3 and the index becomes Min(3, 2) = 2. An empty grid gives -1, which the edit and
            // delete guards treat as no selection.
            int i4 = Razd4_Ind, i7 = Razd7_Ind;
            Razd4Grid = new ObservableCollection<FormsSZV_ISH_4_2017>(szvIsh.FormsSZV_ISH_4_2017);
            Razd7Grid = new ObservableCollection<FormsSZV_ISH_7_2017>(szvIsh.FormsSZV_ISH_7_2017);
            Razd4_Ind = Math.Min(i4, Razd4Grid.Count - 1);
            Razd7_Ind = Math.Min(i7, Razd7Grid.Count - 1);
            base.UpdateGrids();
        }

        public void editBtn_4_Click()
        {
            // An out-of-range index, including -1 for no selection, makes the command do nothing.
            if (Razd4_Ind < 0 || Razd4_Ind >= Razd4Grid.Count) return;
            FormsOptions.Action = "edit";
            // The selected position is left in ODV_Stat.INDEX. It matches the position in
            // szvIsh.FormsSZV_ISH_4_2017 because Razd4Grid is copied from that collection in its
            // enumeration order.
            ODV_Stat.INDEX = Razd4_Ind;
            _dialogService.ShowDialog_SZV_ISH_4_Edit(_mainWindow, UpdateGrids);
        }

        private void delBtn_4_Click()
        {
            if (Razd4_Ind < 0 || Razd4_Ind >= Razd4Grid.Count) return;
            // The grid holds the entity's own row objects, so removing by reference takes the row
            // out of the record's collection. Only a row with a nonzero ID, which is already
            // stored, is also marked for deletion in the context. A row with ID 0 just leaves the
            // collection.
            FormsSZV_ISH_4_2017 row = Razd4Grid[Razd4_Ind];
            szvIsh.FormsSZV_ISH_4_2017.Remove(row);
            if (row.ID != 0) db.FormsSZV_ISH_4_2017.Remove(row);
            UpdateGrids();
        }

        public void editDtn_7_Click()
        {
            // Same guard and ODV_Stat.INDEX hand-off as section 4, applied to section 7.
            if (Razd7_Ind < 0 || Razd7_Ind >= Razd7Grid.Count) return;
            FormsOptions.Action = "edit";
            ODV_Stat.INDEX = Razd7_Ind;
            _dialogService.ShowDialog_SZV_ISH_7_Edit(_mainWindow, UpdateGrids);
        }

        private void delBtn_7_Click()
        {
            // Same removal rule as section 4: the row always leaves the collection, and only rows
            // with a nonzero ID are also removed from the context.
            if (Razd7_Ind < 0 || Razd7_Ind >= Razd7Grid.Count) return;
            FormsSZV_ISH_7_2017 row = Razd7Grid[Razd7_Ind];
            szvIsh.FormsSZV_ISH_7_2017.Remove(row);
            if (row.ID != 0) db.FormsSZV_ISH_7_2017.Remove(row);
            UpdateGrids();
        }

        // Double-clicks on the period grids.
        public void radButton14_Click() => osnEdit_Click();
        public void radButton18_Click() => dopEdit_Click();

        /// <summary>
        /// Copies the bound values onto the entity; it does not save the context itself. The
        /// decimal-to-short and decimal-to-byte casts drop any fraction and throw OverflowException
        /// when out of range, for example a Code of 300. Null text becomes an empty string, and a
        /// missing filling date becomes today. On add, the entity is attached here, and EF adds the
        /// new related rows reachable from it at the same time.
        /// </summary>
        protected override void Save()
        {
            szvIsh.StaffID = StaffID;
            szvIsh.Year = (short)Year;
            szvIsh.Code = (byte)Code;
            szvIsh.DateFilling = DateFilling ?? DateTime.Today;
            szvIsh.Dismissed = Dismissed;
            szvIsh.ContractType = (byte)ContractType_Ind;
            szvIsh.ContractNum = ContractNum ?? "";
            szvIsh.ContractDate = ContractDate;
            szvIsh.DopTarCode = DopTarCode ?? "";
            szvIsh.SumFeePFR_Insurer = SumFeePFR_Insurer;
            szvIsh.SumFeePFR_Staff = SumFeePFR_Staff;
            szvIsh.SumFeePFR_Tar = SumFeePFR_Tar;
            szvIsh.SumFeePFR_TarDop = SumFeePFR_TarDop;
            szvIsh.SumFeePFR_Strah = SumFeePFR_Strah;
            szvIsh.SumFeePFR_Nakop = SumFeePFR_Nakop;
            szvIsh.SumFeePFR_Base = SumFeePFR_Base;
            szvIsh.SumPayPFR_Strah = SumPayPFR_Strah;
            szvIsh.SumPayPFR_Nakop = SumPayPFR_Nakop;
            if (Action != "edit") db.FormsSZV_ISH_2017.Add(szvIsh);
        }

        #region Properties
        /// <summary>
        /// The index is the stored ContractType: 0 none, 1 labour contract, 2 civil contract.
        /// </summary>
        public List<string> ContractTypeItems { get; } = new List<string> { "", "Трудовой", "Гражданско-правовой" };

        /// <summary>
        /// Decimal so it can bind to a numeric input; Save narrows it to a byte.
        /// </summary>
        private decimal _Code;
        public decimal Code { get => _Code; set { _Code = value; OnPropertyChanged(nameof(Code)); } }
        private int _ContractType_Ind;
        public int ContractType_Ind { get => _ContractType_Ind; set { _ContractType_Ind = value; OnPropertyChanged(nameof(ContractType_Ind)); } }
        private string _ContractNum;
        public string ContractNum { get => _ContractNum; set { _ContractNum = value; OnPropertyChanged(nameof(ContractNum)); } }
        private DateTime? _ContractDate;
        public DateTime? ContractDate { get => _ContractDate; set { _ContractDate = value; OnPropertyChanged(nameof(ContractDate)); } }
        private string _DopTarCode;
        public string DopTarCode { get => _DopTarCode; set { _DopTarCode = value; OnPropertyChanged(nameof(DopTarCode)); } }

        /// <summary>
        /// Amounts for the record. Load turns stored nulls into 0, and Save writes the values back
        /// unchanged.
        /// </summary>
        private decimal _SumFeePFR_Insurer, _SumFeePFR_Staff, _SumFeePFR_Tar, _SumFeePFR_TarDop, _SumFeePFR_Strah, _SumFeePFR_Nakop, _SumFeePFR_Base, _SumPayPFR_Strah, _SumPayPFR_Nakop;
        public decimal SumFeePFR_Insurer { get => _SumFeePFR_Insurer; set { _SumFeePFR_Insurer = value; OnPropertyChanged(nameof(SumFeePFR_Insurer)); } }
        public decimal SumFeePFR_Staff { get => _SumFeePFR_Staff; set { _SumFeePFR_Staff = value; OnPropertyChanged(nameof(SumFeePFR_Staff)); } }
        public decimal SumFeePFR_Tar { get => _SumFeePFR_Tar; set { _SumFeePFR_Tar = value; OnPropertyChanged(nameof(SumFeePFR_Tar)); } }
        public decimal SumFeePFR_TarDop { get => _SumFeePFR_TarDop; set { _SumFeePFR_TarDop = value; OnPropertyChanged(nameof(SumFeePFR_TarDop)); } }
        public decimal SumFeePFR_Strah { get => _SumFeePFR_Strah; set { _SumFeePFR_Strah = value; OnPropertyChanged(nameof(SumFeePFR_Strah)); } }
        public decimal SumFeePFR_Nakop { get => _SumFeePFR_Nakop; set { _SumFeePFR_Nakop = value; OnPropertyChanged(nameof(SumFeePFR_Nakop)); } }
        public decimal SumFeePFR_Base { get => _SumFeePFR_Base; set { _SumFeePFR_Base = value; OnPropertyChanged(nameof(SumFeePFR_Base)); } }
        public decimal SumPayPFR_Strah { get => _SumPayPFR_Strah; set { _SumPayPFR_Strah = value; OnPropertyChanged(nameof(SumPayPFR_Strah)); } }
        public decimal SumPayPFR_Nakop { get => _SumPayPFR_Nakop; set { _SumPayPFR_Nakop = value; OnPropertyChanged(nameof(SumPayPFR_Nakop)); } }

        /// <summary>
        /// Rebuilt by UpdateGrids from the record's collection. The grid holds the same row objects
        /// as the entity, which the delete command relies on.
        /// </summary>
        private ObservableCollection<FormsSZV_ISH_4_2017> _Razd4Grid = new ObservableCollection<FormsSZV_ISH_4_2017>();
        public ObservableCollection<FormsSZV_ISH_4_2017> Razd4Grid { get => _Razd4Grid; set { _Razd4Grid = value; OnPropertyChanged(nameof(Razd4Grid)); } }
        /// <summary>
        /// -1 means no selection. UpdateGrids keeps this index, and Razd7_Ind, at most Count - 1.
        /// </summary>
        private int _Razd4_Ind = -1;
        public int Razd4_Ind { get => _Razd4_Ind; set { _Razd4_Ind = value; OnPropertyChanged(nameof(Razd4_Ind)); } }

        private ObservableCollection<FormsSZV_ISH_7_2017> _Razd7Grid = new ObservableCollection<FormsSZV_ISH_7_2017>();
        public ObservableCollection<FormsSZV_ISH_7_2017> Razd7Grid { get => _Razd7Grid; set { _Razd7Grid = value; OnPropertyChanged(nameof(Razd7Grid)); } }
        private int _Razd7_Ind = -1;
        public int Razd7_Ind { get => _Razd7_Ind; set { _Razd7_Ind = value; OnPropertyChanged(nameof(Razd7_Ind)); } }
        #endregion
    }
}
