/*
 * Edits one employee's individual-data record (section 6.1) together with its 6.4, 6.6 and 6.7
 * rows. The constructor loads the record and its rows into the in-memory lists List6_4, List6_6
 * and List6_7. After every change, Tables_upd rebuilds the display tables from those lists. The
 * sub-section editors are opened through the dialog service, with their row and context placed in
 * RSW2014_Stat, and they report back through RSW2014_Stat.Saved. Nothing reaches the database
 * until Save, which writes the header and then replaces all of the record's sub-rows with copies
 * of the lists.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using MethodBase = System.Reflection.MethodBase;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// Section 6 of the RSW-1 form: the individual data of one employee for the form's period
    /// (6.1 employee and type of data, 6.4 payments by payer category, 6.5 contributions charged,
    /// 6.6 corrections of earlier periods, 6.7 payments at the additional tariff). The caller
    /// hands over RSW2014_Stat.Action, StaffID, IndSvedID, Year, Quarter and CorrectionNum; Save
    /// writes the record and its sub-sections to the database.
    /// </summary>
    public class RSW2014_6ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Display rows for the grids. Amounts are preformatted strings and Num is the 1-based
        /// position, so a grid index equals the index into the matching list.
        /// </summary>
        public class Row64 { public int Num { get; set; } public string PlatCategory { get; set; } public string Sum { get; set; } public string SumGPD { get; set; } public string Base { get; set; } public string OverBase { get; set; } }
        public class Row66 { public int Num { get; set; } public string Period { get; set; } public string SumFeePFR_D { get; set; } public string SumFeePFR_StrahD { get; set; } public string SumFeePFR_NakopD { get; set; } }
        public class Row67 { public int Num { get; set; } public string SpecOcenka { get; set; } public string Sum_1 { get; set; } public string Sum_2 { get; set; } }

        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public Action CloseAction { get; set; }
        public string action { get; set; }
        private short year;
        private byte quarter;
        private byte correctionNum;
        private long indSvedID;
        private long staffID;
        /// <summary>
        /// Information types ordered by ID. TypeInfoSelInd indexes both this list and TypeInfoList,
        /// which are built in the same order.
        /// </summary>
        private List<TypeInfo> typeInfos;

        public List<FormsRSW2014_1_Razd_6_4> List6_4 { get; } = new List<FormsRSW2014_1_Razd_6_4>();
        public List<FormsRSW2014_1_Razd_6_6> List6_6 { get; } = new List<FormsRSW2014_1_Razd_6_6>();
        public List<FormsRSW2014_1_Razd_6_7> List6_7 { get; } = new List<FormsRSW2014_1_Razd_6_7>();
        public ObservableCollection<Row64> Table6_4 { get; } = new ObservableCollection<Row64>();
        public ObservableCollection<Row66> Table6_6 { get; } = new ObservableCollection<Row66>();
        public ObservableCollection<Row67> Table6_7 { get; } = new ObservableCollection<Row67>();
        /// <summary>
        /// -1 means no row is selected. The edit and delete commands check the index against the
        /// list before using it.
        /// </summary>
        private int _Table6_4Index = -1, _Table6_6Index = -1, _Table6_7Index = -1;
        public int Table6_4Index { get => _Table6_4Index; set { _Table6_4Index = value; OnPropertyChanged(nameof(Table6_4Index)); } }
        public int Table6_6Index { get => _Table6_6Index; set { _Table6_6Index = value; OnPropertyChanged(nameof(Table6_6Index)); } }
        public int Table6_7Index { get => _Table6_7Index; set { _Table6_7Index = value; OnPropertyChanged(nameof(Table6_7Index)); } }

        public string PeriodText => "Отчетный период: " + quarter + " / " + year + (correctionNum > 0 ? ", номер корректировки " + correctionNum : "");
        private string _StaffName = "Выбрать сотрудника";
        public string StaffName { get => _StaffName; set { _StaffName = value; OnPropertyChanged(nameof(StaffName)); } }
        /// <summary>
        /// The employee can be chosen only for a new record; an existing record keeps its employee.
        /// </summary>
        public bool IsStaffSelectEnabled => action == "add";
        public ObservableCollection<string> TypeInfoList { get; set; }
        private int _TypeInfoSelInd;
        public int TypeInfoSelInd { get => _TypeInfoSelInd; set { _TypeInfoSelInd = value; OnPropertyChanged(nameof(TypeInfoSelInd)); OnPropertyChanged(nameof(IsKorrEnabled)); } }
        /// <summary>
        /// Every information type after the first by ID enables the corrected-period fields, and
        /// Save then requires them.
        /// </summary>
        public bool IsKorrEnabled => TypeInfoSelInd > 0;
        private decimal? _YearKorr;
        public decimal? YearKorr { get => _YearKorr; set { _YearKorr = value; OnPropertyChanged(nameof(YearKorr)); } }
        /// <summary>
        /// The empty first entry means no corrected quarter. Save parses the chosen entry into the
        /// stored QuarterKorr byte.
        /// </summary>
        public ObservableCollection<string> QuarterKorrList { get; } = new ObservableCollection<string>(new[] { "", "3", "6", "9", "0" });
        private int _QuarterKorrSelInd;
        public int QuarterKorrSelInd { get => _QuarterKorrSelInd; set { _QuarterKorrSelInd = value; OnPropertyChanged(nameof(QuarterKorrSelInd)); } }
        private string _RegNumKorr;
        public string RegNumKorr { get => _RegNumKorr; set { _RegNumKorr = value; OnPropertyChanged(nameof(RegNumKorr)); } }
        private DateTime? _DateFilling = DateTime.Today;
        public DateTime? DateFilling { get => _DateFilling; set { _DateFilling = value; OnPropertyChanged(nameof(DateFilling)); } }
        private decimal? _SumFeePFR;
        public decimal? SumFeePFR { get => _SumFeePFR; set { _SumFeePFR = value; OnPropertyChanged(nameof(SumFeePFR)); } }

        public ReactiveCommand<Unit, Unit> SelectStaffBtn { get; }
        public ReactiveCommand<Unit, Unit> Add6_4Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit6_4Btn { get; }
        public ReactiveCommand<Unit, Unit> Del6_4Btn { get; }
        public ReactiveCommand<Unit, Unit> Add6_6Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit6_6Btn { get; }
        public ReactiveCommand<Unit, Unit> Del6_6Btn { get; }
        public ReactiveCommand<Unit, Unit> Add6_7Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit6_7Btn { get; }
        public ReactiveCommand<Unit, Unit> Del6_7Btn { get; }
        public ReactiveCommand<Unit, Unit> StajBtn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public RSW2014_6ViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SelectStaffBtn = ReactiveCommand.Create(SelectStaff_Click);
            Add6_4Btn = ReactiveCommand.Create(() => Edit6_4(null));
            // With no valid selection, null is passed with edit set to true, and Edit6_4 then does
            // nothing.
            Edit6_4Btn = ReactiveCommand.Create(() => Edit6_4(Table6_4Index >= 0 && Table6_4Index < List6_4.Count ? List6_4[Table6_4Index] : null, true));
            // Deletion changes only the in-memory list. The database row goes away when Save
            // replaces all sub-rows.
            Del6_4Btn = ReactiveCommand.Create(() => { if (Table6_4Index >= 0 && Table6_4Index < List6_4.Count) { List6_4.RemoveAt(Table6_4Index); Tables_upd(); } });
            Add6_6Btn = ReactiveCommand.Create(() => Edit6_6(null));
            Edit6_6Btn = ReactiveCommand.Create(() => Edit6_6(Table6_6Index >= 0 && Table6_6Index < List6_6.Count ? List6_6[Table6_6Index] : null, true));
            Del6_6Btn = ReactiveCommand.Create(() => { if (Table6_6Index >= 0 && Table6_6Index < List6_6.Count) { List6_6.RemoveAt(Table6_6Index); Tables_upd(); } });
            Add6_7Btn = ReactiveCommand.Create(() => Edit6_7(null));
            Edit6_7Btn = ReactiveCommand.Create(() => Edit6_7(Table6_7Index >= 0 && Table6_7Index < List6_7.Count ? List6_7[Table6_7Index] : null, true));
            Del6_7Btn = ReactiveCommand.Create(() => { if (Table6_7Index >= 0 && Table6_7Index < List6_7.Count) { List6_7.RemoveAt(Table6_7Index); Tables_upd(); } });
            StajBtn = ReactiveCommand.Create(Staj_Click);
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => { RSW2014_Stat.Saved = false; CloseAction?.Invoke(); });
            try
            {
                // Edit mode needs a nonzero IndSvedID; an edit request without one falls back to
                // adding.
                action = RSW2014_Stat.Action == "edit" && RSW2014_Stat.IndSvedID != 0 ? "edit" : "add";
                year = RSW2014_Stat.Year;
                quarter = RSW2014_Stat.Quarter;
                correctionNum = RSW2014_Stat.CorrectionNum;
                indSvedID = action == "edit" ? RSW2014_Stat.IndSvedID : 0;
                using var db = new pu6Entities();
                // Loaded before the record so that the stored TypeInfoID can be turned into a list
                // position.
                typeInfos = db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).ToList();
                TypeInfoList = new ObservableCollection<string>(typeInfos.Select(x => x.Name));
                if (indSvedID != 0)
                {
                    var ind = db.FormsRSW2014_1_Razd_6_1.AsNoTracking().First(x => x.ID == indSvedID);
                    // For an existing record, the period and correction number come from the
                    // record itself and replace those handed over by the caller.
                    year = ind.Year; quarter = ind.Quarter; correctionNum = ind.CorrectionNum;
                    SetStaff(ind.StaffID);
                    // A stored type missing from the list gives -1, which Save rejects until a
                    // type is chosen.
                    TypeInfoSelInd = typeInfos.FindIndex(x => x.ID == ind.TypeInfoID);
                    YearKorr = ind.YearKorr;
                    // The stored quarter is looked up as text: 6 becomes "6" at position 2. No
                    // stored value, or a value not in the list, gives position 0, the empty entry.
                    QuarterKorrSelInd = Math.Max(0, QuarterKorrList.IndexOf(ind.QuarterKorr?.ToString() ?? ""));
                    RegNumKorr = ind.RegNumKorr;
                    DateFilling = ind.DateFilling;
                    SumFeePFR = ind.SumFeePFR;
                    // Rows are loaded untracked and in ID order, so the grids show them in the
                    // order they were saved.
                    List6_4.AddRange(db.FormsRSW2014_1_Razd_6_4.AsNoTracking().Where(x => x.FormsRSW2014_1_Razd_6_1_ID == indSvedID).OrderBy(x => x.ID));
                    List6_6.AddRange(db.FormsRSW2014_1_Razd_6_6.AsNoTracking().Where(x => x.FormsRSW2014_1_Razd_6_1_ID == indSvedID).OrderBy(x => x.ID));
                    List6_7.AddRange(db.FormsRSW2014_1_Razd_6_7.AsNoTracking().Where(x => x.FormsRSW2014_1_Razd_6_1_ID == indSvedID).OrderBy(x => x.ID));
                }
                else
                {
                    TypeInfoSelInd = 0;
                    // A new record may start with the employee handed over in
                    // RSW2014_Stat.StaffID.
                    if (RSW2014_Stat.StaffID != 0) SetStaff(RSW2014_Stat.StaffID);
                }
                Tables_upd();
            }
            catch (Exception ex)
            {
                // Load failures are only logged. The window still opens with whatever was filled
                // so far.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void SetStaff(long id)
        {
            using var db = new pu6Entities();
            var st = db.Staff.AsNoTracking().FirstOrDefault(x => x.ID == id);
            // An ID that is not found leaves staffID and the shown name unchanged.
            if (st == null) return;
            staffID = id;
            StaffName = (st.LastName + " " + st.FirstName + " " + st.MiddleName).Trim() + "  " + Utils.ParseSNILS(st.InsuranceNumber, (short?)st.ControlNumber);
        }

        private void SelectStaff_Click()
        {
            // Reset before opening, so a staff window closed without a choice leaves 0 and the
            // current employee stays.
            FormsOptions.StaffID = 0;
            _dialogService.ShowDialog_StaffFrm(_mainWindow, () => { if (FormsOptions.StaffID != 0) SetStaff(FormsOptions.StaffID); });
        }

        /// <summary>
        /// Formats an amount with two decimals and the current culture's group separators; null
        /// shows as zero.
        /// </summary>
        private static string N(decimal? v) => (v ?? 0).ToString("N2");

        private void Tables_upd()
        {
            using var db = new pu6Entities();
            // Codes are looked up by ID in memory. A row whose category or assessment is not in
            // the dictionary shows an empty code.
            var cats = db.PlatCategory.AsNoTracking().ToDictionary(x => x.ID, x => x.Code);
            var specs = db.SpecOcenkaUslTruda.AsNoTracking().ToDictionary(x => x.ID, x => x.Code);
            // All three grids are rebuilt from the lists. Any add, edit or delete in one section
            // therefore refreshes them all and restarts numbering at 1.
            Table6_4.Clear(); Table6_6.Clear(); Table6_7.Clear();
            int i = 0;
            foreach (var r in List6_4)
                Table6_4.Add(new Row64 { Num = ++i, PlatCategory = cats.TryGetValue(r.PlatCategoryID, out var c) ? c : "", Sum = N(r.s_0_0), SumGPD = N(r.s_0_2), Base = N(r.s_0_1), OverBase = N(r.s_0_3) });
            i = 0;
            foreach (var r in List6_6)
                Table6_6.Add(new Row66 { Num = ++i, Period = r.AccountPeriodQuarter + " / " + r.AccountPeriodYear, SumFeePFR_D = N(r.SumFeePFR_D), SumFeePFR_StrahD = N(r.SumFeePFR_StrahD), SumFeePFR_NakopD = N(r.SumFeePFR_NakopD) });
            i = 0;
            foreach (var r in List6_7)
                Table6_7.Add(new Row67 { Num = ++i, SpecOcenka = r.SpecOcenkaUslTrudaID != null && specs.TryGetValue(r.SpecOcenkaUslTrudaID.Value, out var s) ? s : "", Sum_1 = N(r.s_0_0), Sum_2 = N(r.s_0_1) });
        }

        /// <summary>Passes the period and the employee to a sub-section editor.</summary>
        private void PrepareChild(string childAction)
        {
            // Saved is cleared first so that a child window closed without saving is not taken as
            // saved.
            RSW2014_Stat.Saved = false;
            RSW2014_Stat.Action = childAction;
            RSW2014_Stat.PeriodY = year;
            RSW2014_Stat.PeriodQ = quarter;
            RSW2014_Stat.PeriodStaffID = staffID;
        }

        private void Edit6_4(FormsRSW2014_1_Razd_6_4 row, bool edit = false)
        {
            if (edit && row == null) return;
            PrepareChild(edit ? "edit" : "add");
            // Categories already in the list, except the edited row's own, may not be chosen again.
            RSW2014_Stat.PlatCatList = List6_4.Where(x => !ReferenceEquals(x, row)).Select(x => x.PlatCategoryID).ToList();
            // The existing row object itself is handed over, so an edit lands in List6_4 without
            // re-adding. A new row is added to the list only in the callback, and only when it was
            // saved.
            RSW2014_Stat.Razd_6_4 = row ?? new FormsRSW2014_1_Razd_6_4();
            // The 6.4 editor splits the payments against the limit base of the record's year.
            using (var db = new pu6Entities()) Options.mrot = db.MROT.AsNoTracking().FirstOrDefault(x => x.Year == year);
            _dialogService.ShowDialog_RSW2014_6_4_Edit(_mainWindow, () =>
            {
                if (RSW2014_Stat.Saved && row == null && RSW2014_Stat.Razd_6_4 != null) List6_4.Add(RSW2014_Stat.Razd_6_4);
                Tables_upd();
            });
        }

        private void Edit6_6(FormsRSW2014_1_Razd_6_6 row, bool edit = false)
        {
            if (edit && row == null) return;
            PrepareChild(edit ? "edit" : "add");
            // The 6.6 editor also gets the record's period through Year and Quarter. These are the
            // same shared fields this window read its own period from.
            RSW2014_Stat.Year = year;
            RSW2014_Stat.Quarter = quarter;
            RSW2014_Stat.Razd_6_6 = row ?? new FormsRSW2014_1_Razd_6_6();
            _dialogService.ShowDialog_RSW2014_6_6_Edit(_mainWindow, () =>
            {
                if (RSW2014_Stat.Saved && row == null && RSW2014_Stat.Razd_6_6 != null) List6_6.Add(RSW2014_Stat.Razd_6_6);
                Tables_upd();
            });
        }

        private void Edit6_7(FormsRSW2014_1_Razd_6_7 row, bool edit = false)
        {
            if (edit && row == null) return;
            PrepareChild(edit ? "edit" : "add");
            RSW2014_Stat.Razd_6_7 = row ?? new FormsRSW2014_1_Razd_6_7();
            _dialogService.ShowDialog_RSW2014_6_7_Edit(_mainWindow, () =>
            {
                if (RSW2014_Stat.Saved && row == null && RSW2014_Stat.Razd_6_7 != null) List6_7.Add(RSW2014_Stat.Razd_6_7);
                Tables_upd();
            });
        }

        /// <summary>
        /// 6.8 service periods of the record, kept in StajOsn under its ID: a new record is saved
        /// first.
        /// </summary>
        private void Staj_Click()
        {
            // Only a new record is saved here, because StajOsn rows need its ID. An existing
            // record opens its periods without saving the edits made so far.
            var error = indSvedID == 0 ? Save() : null;
            if (error != null) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", error, "Ok"); return; }
            _dialogService.ShowDialog_StajList(_mainWindow, indSvedID);
        }

        /// <summary>Copies the scalar columns of a sub-section row into a new row for the given record.</summary>
        private static T CopyRow<T>(T from, long parentId) where T : new()
        {
            var to = new T();
            // Virtual properties are skipped, so related entities are not copied. ID is left
            // unset, so the database gives each copy a new key.
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanWrite && !p.GetMethod.IsVirtual && p.Name != "ID"))
                p.SetValue(to, p.GetValue(from));
            // Every sub-section type must have this foreign key; it points the copy at the given
            // record.
            typeof(T).GetProperty("FormsRSW2014_1_Razd_6_1_ID").SetValue(to, parentId);
            return to;
        }

        /// <summary>
        /// Checks the record and writes it with its sub-sections. Returns the error shown, or null
        /// when the record was saved.
        /// </summary>
        public string Save()
        {
            // Checks run in order, and the first failure is returned as the message text.
            if (staffID == 0) return "Не выбран сотрудник";
            if (TypeInfoSelInd < 0 || TypeInfoSelInd >= typeInfos.Count) return "Не выбран тип сведений";
            long typeInfoID = typeInfos[TypeInfoSelInd].ID;
            short? yearKorr = null; byte? quarterKorr = null;
            if (IsKorrEnabled)
            {
                if (YearKorr == null || QuarterKorrSelInd <= 0) return "Для корректирующих и отменяющих сведений необходимо указать корректируемый период";
                yearKorr = (short)YearKorr.Value;
                quarterKorr = byte.Parse(QuarterKorrList[QuarterKorrSelInd]);
            }
            using var db = new pu6Entities();
            // A record is a duplicate when another record of the same insurer has the same
            // employee, period, correction number, type and corrected period. Excluding its own ID
            // lets an edited record be saved again, while a new record (ID 0) is compared with all
            // records.
            if (db.FormsRSW2014_1_Razd_6_1.Any(x => x.ID != indSvedID && x.InsurerID == Options.InsID && x.StaffID == staffID && x.Year == year && x.Quarter == quarter
                && x.CorrectionNum == correctionNum && x.TypeInfoID == typeInfoID && x.YearKorr == yearKorr && x.QuarterKorr == quarterKorr))
                return "Дублирование записи по ключу уникальности. Для сотрудника уже есть индивидуальные сведения за этот период.";

            FormsRSW2014_1_Razd_6_1 ind;
            if (indSvedID == 0)
            {
                ind = new FormsRSW2014_1_Razd_6_1 { InsurerID = Options.InsID, StaffID = staffID, Year = year, Quarter = quarter, CorrectionNum = correctionNum };
                db.FormsRSW2014_1_Razd_6_1.Add(ind);
            }
            else
            {
                ind = db.FormsRSW2014_1_Razd_6_1.First(x => x.ID == indSvedID);
                // Existing sub-rows are deleted and all rows are re-inserted from the lists.
                // Deletions, edits and reordering made in the window therefore all take effect.
                db.FormsRSW2014_1_Razd_6_4.RemoveRange(db.FormsRSW2014_1_Razd_6_4.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == indSvedID));
                db.FormsRSW2014_1_Razd_6_6.RemoveRange(db.FormsRSW2014_1_Razd_6_6.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == indSvedID));
                db.FormsRSW2014_1_Razd_6_7.RemoveRange(db.FormsRSW2014_1_Razd_6_7.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == indSvedID));
            }
            ind.TypeInfoID = typeInfoID;
            ind.YearKorr = yearKorr;
            ind.QuarterKorr = quarterKorr;
            ind.RegNumKorr = RegNumKorr;
            ind.DateFilling = DateFilling ?? DateTime.Today;
            ind.SumFeePFR = SumFeePFR ?? 0;
            // The first save gives a new record its ID, which the copied sub-rows need as their
            // foreign key.
            db.SaveChanges();

            // Copies are inserted rather than the list objects, which were loaded untracked and
            // may still carry their old IDs. The lists stay untracked, so a later Save repeats the
            // delete and re-insert.
            db.FormsRSW2014_1_Razd_6_4.AddRange(List6_4.Select(x => CopyRow(x, ind.ID)));
            db.FormsRSW2014_1_Razd_6_6.AddRange(List6_6.Select(x => CopyRow(x, ind.ID)));
            db.FormsRSW2014_1_Razd_6_7.AddRange(List6_7.Select(x => CopyRow(x, ind.ID)));
            db.SaveChanges();
            // After the first save the window works on this record in edit mode. A later Save, for
            // example after Staj_Click, updates the record instead of adding another.
            indSvedID = ind.ID;
            RSW2014_Stat.IndSvedID = ind.ID;
            return null;
        }

        public void SaveBtn_Click()
        {
            try
            {
                var error = Save();
                if (error != null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", error, "Ok");
                    return;
                }
                // Saved is set only after a successful save; a validation message keeps the window
                // open.
                RSW2014_Stat.Saved = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                // A database error is logged and shown. The window stays open and Saved is not
                // changed.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка сохранения индивидуальных сведений: " + ex.Message, "Ok");
            }
        }
    }
}
