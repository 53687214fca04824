/*
 * Loads or creates one correction record, mirrors its fields in bindable properties, and writes
 * them back when the base class saves. Load finds the record by Transport.ID and publishes it in
 * ODV_Stat.KORR2017. It then fills the payer-category text and the section 4 and 5 grids; child
 * dialogs opened by the section commands edit that same object and call UpdateGrids. The
 * payer-category picker reports back through Transport.TrasnportID, and Missing adds a line when
 * no category is set. Deletions touch both the entity's collections and the EF context, so nothing
 * is stored until the shared context is saved.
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
    /// Adds or edits one FormsSZV_KORR_2017 record (a correction of the account data of an
    /// earlier period) of an ODV-1 form. FormsOptions.Action says the mode; Transport.ID is the
    /// form's ID on "add" and the record's ID on "edit". The record stays in ODV_Stat.KORR2017
    /// while the window is open, so SZV_KORR_4_Edit, SZV_KORR_5_Edit and the period dialogs change
    /// it in place.
    /// </summary>
    public class SZV_KORR_EditViewModel : ODV_StajEditViewModel
    {
        /// <summary>
        /// Also placed in ODV_Stat.KORR2017, so every reader of that slot shares this instance.
        /// </summary>
        public FormsSZV_KORR_2017 szvKorr { get; set; }

        /// <summary>
        /// Opens the payer-category picker; AfterPlatCategory runs as its callback.
        /// </summary>
        public ReactiveCommand<Unit, Unit> platCatBtn { get; }
        /// <summary>
        /// Section 4 and 5 commands follow one pattern. Add sets FormsOptions.Action to "add" and
        /// opens the dialog, while edit and delete act on the selected row and ignore a missing
        /// selection. All of them pass UpdateGrids as the refresh callback.
        /// </summary>
        public ReactiveCommand<Unit, Unit> addBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> editBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> delBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> addBtn_5 { get; }
        public ReactiveCommand<Unit, Unit> editBtn_5 { get; }
        public ReactiveCommand<Unit, Unit> delBtn_5 { get; }

        protected override string TypeWindow => "КОРР";
        protected override ICollection<StajOsn> StajOsnList => szvKorr.StajOsn;

        public SZV_KORR_EditViewModel(Window mainWindow) : base(mainWindow)
        {
            // A failure in Load is logged with the class and method name and swallowed. The
            // commands already exist by then because they are created first.
            try
            {
                platCatBtn = ReactiveCommand.Create(() => _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, AfterPlatCategory));
                addBtn_4 = ReactiveCommand.Create(() => { FormsOptions.Action = "add"; _dialogService.ShowDialog_SZV_KORR_4_Edit(_mainWindow, UpdateGrids); });
                editBtn_4 = ReactiveCommand.Create(editBtn_4_Click);
                delBtn_4 = ReactiveCommand.Create(delBtn_4_Click);
                addBtn_5 = ReactiveCommand.Create(() => { FormsOptions.Action = "add"; _dialogService.ShowDialog_SZV_KORR_5_Edit(_mainWindow, UpdateGrids); });
                editBtn_5 = ReactiveCommand.Create(editBtn_5_Click);
                delBtn_5 = ReactiveCommand.Create(delBtn_5_Click);
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void Load()
        {
            if (Action == "edit")
            {
                // Eager-loads both sections and the periods with their StajLgot rows, so the grids
                // read them from the entity. First throws when the ID is unknown.
                szvKorr = db.FormsSZV_KORR_2017.Include(x => x.FormsSZV_KORR_4_2017).Include(x => x.FormsSZV_KORR_5_2017)
                    .Include(x => x.StajOsn).ThenInclude(x => x.StajLgot).First(x => x.ID == Transport.ID);
                StaffID = szvKorr.StaffID;
                Year = szvKorr.Year;
                Code = szvKorr.Code;
                // A record without a corrected year shows its own year; for example, Year 2015
                // with a null YearKorr shows 2015. Save then stores that value, so the column is
                // no longer null.
                YearKorr = szvKorr.YearKorr ?? szvKorr.Year;
                CodeKorr = szvKorr.CodeKorr;
                // A null TypeInfo shows as the first item of TypeInfoItems.
                TypeInfo_Ind = szvKorr.TypeInfo ?? 0;
                DateFilling = szvKorr.DateFilling;
                Dismissed = szvKorr.Dismissed;
                ContractType_Ind = szvKorr.ContractType;
                ContractNum = szvKorr.ContractNum;
                ContractDate = szvKorr.ContractDate;
                DopTarCode = szvKorr.DopTarCode;
                RegNumKorr = szvKorr.RegNumKorr;
                INNKorr = szvKorr.INNKorr;
                KPPKorr = szvKorr.KPPKorr;
                ShortNameKorr = szvKorr.ShortNameKorr;
            }
            else
            {
                // Add mode: Transport.ID is the ODV-1 form. The new record takes the form's ID and
                // insurer, or Options.InsID when the form has none. It starts with the form's year
                // as both Year and YearKorr, and the category stays unset until the picker runs.
                FormsODV_1_2017 odv = db.FormsODV_1_2017.First(x => x.ID == Transport.ID);
                szvKorr = new FormsSZV_KORR_2017 { FormsODV_1_2017_ID = odv.ID, InsurerID = odv.InsurerID ?? Options.InsID };
                Year = odv.Year;
                Code = odv.Code;
                YearKorr = odv.Year;
            }
            // Set on both paths before any command or dialog can use it.
            ODV_Stat.KORR2017 = szvKorr;
            // Runs after szvKorr is assigned, because it queries by szvKorr.PlatCategoryID.
            ShowPlatCategory();
            ShowStaff();
            UpdateGrids();
        }

        public override void UpdateGrids()
        {
            // Selections are kept and then clamped to the new last row. For example, index 4 over
            // a section that now has 2 rows becomes Min(4, 1) = 1, and an empty section gives -1,
            // meaning no selection.
            int i4 = Razd4_Ind, i5 = Razd5_Ind;
            Razd4Grid = new ObservableCollection<FormsSZV_KORR_4_2017>(szvKorr.FormsSZV_KORR_4_2017);
            Razd5Grid = new ObservableCollection<FormsSZV_KORR_5_2017>(szvKorr.FormsSZV_KORR_5_2017);
            Razd4_Ind = Math.Min(i4, Razd4Grid.Count - 1);
            Razd5_Ind = Math.Min(i5, Razd5Grid.Count - 1);
            base.UpdateGrids();
        }

        /// <summary>
        /// The payer-category picker leaves its choice in Transport.TrasnportID.
        /// </summary>
        private void AfterPlatCategory()
        {
            // 0 is taken as no choice, so the current category stays. Any other value is stored,
            // and the text is refreshed.
            if (Transport.TrasnportID == 0) return;
            szvKorr.PlatCategoryID = Transport.TrasnportID;
            ShowPlatCategory();
        }

        private void ShowPlatCategory()
        {
            // FirstOrDefault returns null for an unset or unknown category ID, which shows as
            // empty text instead of throwing. Otherwise the text is the category code and name
            // joined by a space.
            PlatCategory pc = db.PlatCategory.FirstOrDefault(x => x.ID == szvKorr.PlatCategoryID);
            PlatCategoryText = pc == null ? "" : pc.Code + " " + pc.Name;
        }

        public void editBtn_4_Click()
        {
            // Ignores -1 and stale indexes. ODV_Stat.INDEX carries the position, which equals the
            // position in szvKorr.FormsSZV_KORR_4_2017 because the grid is copied from that
            // collection in order.
            if (Razd4_Ind < 0 || Razd4_Ind >= Razd4Grid.Count) return;
            FormsOptions.Action = "edit";
            ODV_Stat.INDEX = Razd4_Ind;
            _dialogService.ShowDialog_SZV_KORR_4_Edit(_mainWindow, UpdateGrids);
        }

        private void delBtn_4_Click()
        {
            if (Razd4_Ind < 0 || Razd4_Ind >= Razd4Grid.Count) return;
            // The grid holds the entity's own row objects, so Remove by reference takes the row
            // out of the collection. A nonzero ID means a stored row, which is also marked for
            // deletion in the context; an unsaved row with ID 0 only leaves the collection.
            FormsSZV_KORR_4_2017 row = Razd4Grid[Razd4_Ind];
            szvKorr.FormsSZV_KORR_4_2017.Remove(row);
            if (row.ID != 0) db.FormsSZV_KORR_4_2017.Remove(row);
            UpdateGrids();
        }

        public void editBtn_5_Click()
        {
            // Same guard and ODV_Stat.INDEX hand-off as section 4.
            if (Razd5_Ind < 0 || Razd5_Ind >= Razd5Grid.Count) return;
            FormsOptions.Action = "edit";
            ODV_Stat.INDEX = Razd5_Ind;
            _dialogService.ShowDialog_SZV_KORR_5_Edit(_mainWindow, UpdateGrids);
        }

        private void delBtn_5_Click()
        {
            // Same removal rule as section 4: the collection always, and the context only for a
            // nonzero ID.
            if (Razd5_Ind < 0 || Razd5_Ind >= Razd5Grid.Count) return;
            FormsSZV_KORR_5_2017 row = Razd5Grid[Razd5_Ind];
            szvKorr.FormsSZV_KORR_5_2017.Remove(row);
            if (row.ID != 0) db.FormsSZV_KORR_5_2017.Remove(row);
            UpdateGrids();
        }

        // Double-clicks on the period grids.
        public void radButton14_Click() => osnEdit_Click();
        public void radButton18_Click() => dopEdit_Click();

        /// <summary>
        /// A category ID of 0 adds a line to the missing-field text, and the leading line break
        /// puts it on its own line. An empty string means nothing is missing here.
        /// </summary>
        protected override string Missing() => szvKorr.PlatCategoryID == 0 ? "\r\nКатегория плательщика" : "";

        /// <summary>
        /// Copies the bound values onto the entity without saving the context. The decimal casts to
        /// short and byte drop any fraction and throw OverflowException when out of range. Null
        /// strings become empty, and a missing filling date becomes today. A null ContractDate
        /// leaves the stored date as it is. On add, the entity is attached here, so EF inserts it
        /// together with the new related rows reachable from it.
        /// </summary>
        protected override void Save()
        {
            szvKorr.StaffID = StaffID;
            szvKorr.Year = (short)Year;
            szvKorr.Code = (byte)Code;
            szvKorr.YearKorr = (short)YearKorr;
            szvKorr.CodeKorr = (byte)CodeKorr;
            szvKorr.TypeInfo = (byte)TypeInfo_Ind;
            szvKorr.DateFilling = DateFilling ?? DateTime.Today;
            szvKorr.Dismissed = Dismissed;
            szvKorr.ContractType = (byte)ContractType_Ind;
            szvKorr.ContractNum = ContractNum ?? "";
            if (ContractDate != null) szvKorr.ContractDate = ContractDate.Value;
            szvKorr.DopTarCode = DopTarCode ?? "";
            szvKorr.RegNumKorr = RegNumKorr ?? "";
            szvKorr.INNKorr = INNKorr ?? "";
            szvKorr.KPPKorr = KPPKorr ?? "";
            szvKorr.ShortNameKorr = ShortNameKorr ?? "";
            if (Action != "edit") db.FormsSZV_KORR_2017.Add(szvKorr);
        }

        #region Properties
        /// <summary>
        /// Indexes are the stored codes, as the list of the ODV-1 window shows them.
        /// </summary>
        public List<string> TypeInfoItems { get; } = new List<string> { "Корректирующая", "Отменяющая", "Особая" };
        /// <summary>
        /// Same rule as TypeInfoItems: the index is the stored ContractType, with 0 none, 1 labour
        /// contract and 2 civil contract.
        /// </summary>
        public List<string> ContractTypeItems { get; } = new List<string> { "", "Трудовой", "Гражданско-правовой" };

        /// <summary>
        /// Display text only. The stored value is szvKorr.PlatCategoryID, which AfterPlatCategory
        /// sets.
        /// </summary>
        private string _PlatCategoryText;
        public string PlatCategoryText { get => _PlatCategoryText; set { _PlatCategoryText = value; OnPropertyChanged(nameof(PlatCategoryText)); } }
        /// <summary>
        /// Decimal for numeric inputs. Save narrows Code and CodeKorr to byte and YearKorr to
        /// short.
        /// </summary>
        private decimal _Code, _YearKorr, _CodeKorr;
        public decimal Code { get => _Code; set { _Code = value; OnPropertyChanged(nameof(Code)); } }
        public decimal YearKorr { get => _YearKorr; set { _YearKorr = value; OnPropertyChanged(nameof(YearKorr)); } }
        public decimal CodeKorr { get => _CodeKorr; set { _CodeKorr = value; OnPropertyChanged(nameof(CodeKorr)); } }
        private int _TypeInfo_Ind, _ContractType_Ind;
        public int TypeInfo_Ind { get => _TypeInfo_Ind; set { _TypeInfo_Ind = value; OnPropertyChanged(nameof(TypeInfo_Ind)); } }
        public int ContractType_Ind { get => _ContractType_Ind; set { _ContractType_Ind = value; OnPropertyChanged(nameof(ContractType_Ind)); } }
        private DateTime? _ContractDate;
        public DateTime? ContractDate { get => _ContractDate; set { _ContractDate = value; OnPropertyChanged(nameof(ContractDate)); } }
        private string _ContractNum, _DopTarCode, _RegNumKorr, _INNKorr, _KPPKorr, _ShortNameKorr;
        public string ContractNum { get => _ContractNum; set { _ContractNum = value; OnPropertyChanged(nameof(ContractNum)); } }
        public string DopTarCode { get => _DopTarCode; set { _DopTarCode = value; OnPropertyChanged(nameof(DopTarCode)); } }
        public string RegNumKorr { get => _RegNumKorr; set { _RegNumKorr = value; OnPropertyChanged(nameof(RegNumKorr)); } }
        public string INNKorr { get => _INNKorr; set { _INNKorr = value; OnPropertyChanged(nameof(INNKorr)); } }
        public string KPPKorr { get => _KPPKorr; set { _KPPKorr = value; OnPropertyChanged(nameof(KPPKorr)); } }
        public string ShortNameKorr { get => _ShortNameKorr; set { _ShortNameKorr = value; OnPropertyChanged(nameof(ShortNameKorr)); } }

        /// <summary>
        /// Rebuilt by UpdateGrids from the entity's collection, and holds the same row objects.
        /// </summary>
        private ObservableCollection<FormsSZV_KORR_4_2017> _Razd4Grid = new ObservableCollection<FormsSZV_KORR_4_2017>();
        public ObservableCollection<FormsSZV_KORR_4_2017> Razd4Grid { get => _Razd4Grid; set { _Razd4Grid = value; OnPropertyChanged(nameof(Razd4Grid)); } }
        /// <summary>
        /// -1 means no selection. UpdateGrids keeps this index, and Razd5_Ind, at most Count - 1.
        /// </summary>
        private int _Razd4_Ind = -1;
        public int Razd4_Ind { get => _Razd4_Ind; set { _Razd4_Ind = value; OnPropertyChanged(nameof(Razd4_Ind)); } }

        private ObservableCollection<FormsSZV_KORR_5_2017> _Razd5Grid = new ObservableCollection<FormsSZV_KORR_5_2017>();
        public ObservableCollection<FormsSZV_KORR_5_2017> Razd5Grid { get => _Razd5Grid; set { _Razd5Grid = value; OnPropertyChanged(nameof(Razd5Grid)); } }
        private int _Razd5_Ind = -1;
        public int Razd5_Ind { get => _Razd5_Ind; set { _Razd5_Ind = value; OnPropertyChanged(nameof(Razd5_Ind)); } }
        #endregion
    }
}
