/*
 * Lists the current insurer's RSW-1 forms, the section 6 records of the selected form's year,
 * quarter and correction number, and the insurer's staff. It also opens the editing, copy, fill,
 * print and export dialogs. Selecting a form runs Table2_upd through its setter; selecting an
 * employee runs RememberStaff, which copies the current and ticked staff into RSW2014_Stat and
 * Transport.TransportDictID. Every opener writes its input into RSW2014_Stat before calling the
 * dialog service and passes a callback that reloads the affected table. Each load and delete opens
 * its own context, and the grids hold row copies that change only through these reloads.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Reporting;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// RSW-1 (2014) list: the forms of the current insurer (Table1), the individual data
    /// (section 6) of the selected form's period (Table2) and the insurer's staff (Table3, with
    /// ticks for the XML packs). Forms, sections and packs are opened through the dialog service;
    /// the dialogs take their input from RSW2014_Stat, like the form window's own section editors.
    /// </summary>
    public class RSW2014_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Display copy of one form. Year, Quarter and CorrectionNum identify the period that its
        /// sections and section 6 records are matched by, and the sums are preformatted text.
        /// </summary>
        public class FormRow
        {
            public long ID { get; set; }
            public short Year { get; set; }
            public byte Quarter { get; set; }
            public string Period { get; set; }
            public byte CorrectionNum { get; set; }
            public string CorrectionType { get; set; }
            public string DateUnderwrite { get; set; }
            public string SumOPS { get; set; }
            public string SumOMS { get; set; }
        }

        public class IndSvedRow
        {
            public long ID { get; set; }
            public long StaffID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string TypeInfo { get; set; }
            public string KorrPeriod { get; set; }
            public string SumFeePFR { get; set; }
        }

        /// <summary>
        /// Check is the tick for XML packs; it raises no change notification, so the ticks are read
        /// only when RememberStaff or CreateXML_Click runs.
        /// </summary>
        public class StaffRow
        {
            public bool Check { get; set; }
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public long? TabelNumber { get; set; }
            public string Dismissed { get; set; }
        }

        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public ObservableCollection<FormRow> Table1 { get; } = new ObservableCollection<FormRow>();
        public ObservableCollection<IndSvedRow> Table2 { get; } = new ObservableCollection<IndSvedRow>();
        public ObservableCollection<StaffRow> Table3 { get; } = new ObservableCollection<StaffRow>();

        private string _InsurerText;
        public string InsurerText { get => _InsurerText; set { _InsurerText = value; OnPropertyChanged(nameof(InsurerText)); } }

        private FormRow _Table1_Selected;
        /// <summary>
        /// Every new form selection, including null, reloads Table2 for that form's period.
        /// </summary>
        public FormRow Table1_Selected { get => _Table1_Selected; set { _Table1_Selected = value; OnPropertyChanged(nameof(Table1_Selected)); Table2_upd(); } }
        private IndSvedRow _Table2_Selected;
        public IndSvedRow Table2_Selected { get => _Table2_Selected; set { _Table2_Selected = value; OnPropertyChanged(nameof(Table2_Selected)); } }
        private StaffRow _Table3_Selected;
        public StaffRow Table3_Selected { get => _Table3_Selected; set { _Table3_Selected = value; OnPropertyChanged(nameof(Table3_Selected)); RememberStaff(); } }

        /// <summary>
        /// The current and the ticked employees, for the windows opened without this list: the XML
        /// packs (parameterless) and the additional functions («Текущая запись», «Отмеченные записи»).
        /// </summary>
        private void RememberStaff()
        {
            // With no employee selected, 0 is stored.
            RSW2014_Stat.StaffID = Table3_Selected?.ID ?? 0;
            // The stored list is replaced each time; with no ticks an empty list is stored.
            Transport.TransportDictID["RSW2014_staffList"] = Table3.Where(x => x.Check).Select(x => x.ID).ToList();
        }

        public ReactiveCommand<Unit, Unit> AddBtn { get; }
        public ReactiveCommand<Unit, Unit> EditBtn { get; }
        public ReactiveCommand<Unit, Unit> DelBtn { get; }
        public ReactiveCommand<Unit, Unit> CopyBtn { get; }
        public ReactiveCommand<Unit, Unit> FillBtn { get; }
        public ReactiveCommand<Unit, Unit> PrintBtn { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> PacksBtn { get; }
        public ReactiveCommand<Unit, Unit> List2_5Btn { get; }
        public ReactiveCommand<Unit, Unit> Add2Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit2Btn { get; }
        public ReactiveCommand<Unit, Unit> Del2Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit3Btn { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }

        public RSW2014_ListViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            AddBtn = ReactiveCommand.Create(AddBtn_Click);
            EditBtn = ReactiveCommand.Create(EditBtn_Click);
            DelBtn = ReactiveCommand.Create(DelBtn_Click);
            CopyBtn = ReactiveCommand.Create(CopyBtn_Click);
            FillBtn = ReactiveCommand.Create(FillBtn_Click);
            PrintBtn = ReactiveCommand.Create(PrintBtn_Click);
            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            PacksBtn = ReactiveCommand.Create(() => _dialogService.ShowDialog_rsw2014packs(_mainWindow, null));
            List2_5Btn = ReactiveCommand.Create(List2_5_Click);
            Add2Btn = ReactiveCommand.Create(() => OpenIndSved(0, 0));
            Edit2Btn = ReactiveCommand.Create(EditBtn2_Click);
            Del2Btn = ReactiveCommand.Create(Del2Btn_Click);
            Edit3Btn = ReactiveCommand.Create(Edit3Btn_Click);
            CloseBtn = ReactiveCommand.Create(() => _mainWindow?.Close());
            // Commands are built before loading so the window stays usable even if the loads below
            // throw; the error is only logged.
            try
            {
                InsurerText = Models.Methods.HeaderChange();
                Table1_upd();
                Table3_upd();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>2014 forms and the 2015 first quarter use the 2014 layout; later periods the 2015 one.</summary>
        public static short YearType(short year, byte quarter) => (short)(year == 2014 || (year == 2015 && quarter == 3) ? 2014 : 2015);

        public void Table1_upd(long selectID = 0)
        {
            Table1.Clear();
            using var db = new pu6Entities();
            // Rows sort by year, then quarter with 0 placed at 12, then correction number.
            // Quarters 3, 6, 0 and 12 sort as 3, 6, 12, 12, so the last row is the latest period
            // and correction.
            foreach (var f in db.FormsRSW2014_1_1.AsNoTracking().Where(x => x.InsurerID == Options.InsID).OrderBy(x => x.Year).ThenBy(x => x.Quarter == 0 ? 12 : x.Quarter).ThenBy(x => x.CorrectionNum).ToList())
            {
                // A null correction type or underwrite date becomes empty text; null sums show as
                // 0 with two decimals.
                Table1.Add(new FormRow
                {
                    ID = f.ID,
                    Year = f.Year,
                    Quarter = f.Quarter,
                    Period = f.Quarter.ToString(),
                    CorrectionNum = f.CorrectionNum,
                    CorrectionType = f.CorrectionType?.ToString() ?? "",
                    DateUnderwrite = f.DateUnderwrite?.ToShortDateString() ?? "",
                    SumOPS = (f.s_110_0 ?? 0).ToString("N2"),
                    SumOMS = (f.s_110_5 ?? 0).ToString("N2"),
                });
            }
            // A selectID of 0 or a missing ID falls back to the last row, the latest by the sort
            // above; an empty list gives null, which clears Table2.
            Table1_Selected = Table1.FirstOrDefault(x => x.ID == selectID) ?? Table1.LastOrDefault();
        }

        public void Table2_upd()
        {
            Table2.Clear();
            // Without a selected form the grid stays empty.
            if (Table1_Selected == null) return;
            using var db = new pu6Entities();
            // The period is copied to locals so the query gets plain values; records match the
            // form by insurer, year, quarter and correction number, not by form ID.
            var y = Table1_Selected.Year; var q = Table1_Selected.Quarter; var c = Table1_Selected.CorrectionNum;
            // Staff and TypeInfo are loaded with the rows because FIO, SNILS and the type name are
            // read after the query.
            foreach (var r in db.FormsRSW2014_1_Razd_6_1.AsNoTracking().Include(x => x.Staff).Include(x => x.TypeInfo)
                .Where(x => x.InsurerID == Options.InsID && x.Year == y && x.Quarter == q && x.CorrectionNum == c).OrderBy(x => x.Staff.LastName).ToList())
            {
                // The correction period shows as quarter / year only when YearKorr is set, e.g. "3
                // / 2014". FIO is trimmed, so a missing middle name leaves no trailing space.
                Table2.Add(new IndSvedRow
                {
                    ID = r.ID,
                    StaffID = r.StaffID,
                    FIO = (r.Staff.LastName + " " + r.Staff.FirstName + " " + r.Staff.MiddleName).Trim(),
                    SNILS = Utils.ParseSNILS(r.Staff.InsuranceNumber, (short?)r.Staff.ControlNumber),
                    TypeInfo = r.TypeInfo?.Name ?? "",
                    KorrPeriod = r.YearKorr != null ? r.QuarterKorr + " / " + r.YearKorr : "",
                    SumFeePFR = (r.SumFeePFR ?? 0).ToString("N2"),
                });
            }
        }

        public void Table3_upd()
        {
            Table3.Clear();
            using var db = new pu6Entities();
            // All of the insurer's staff are listed, dismissed ones included, sorted by surname,
            // then name.
            foreach (var s in db.Staff.AsNoTracking().Where(x => x.InsurerID == Options.InsID).OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToList())
            {
                // Rows are rebuilt, so every tick is cleared on reload; Dismissed value 1 shows as
                // "У".
                Table3.Add(new StaffRow
                {
                    ID = s.ID,
                    FIO = (s.LastName + " " + s.FirstName + " " + s.MiddleName).Trim(),
                    SNILS = Utils.ParseSNILS(s.InsuranceNumber, (short?)s.ControlNumber),
                    TabelNumber = s.TabelNumber,
                    Dismissed = s.Dismissed == 1 ? "У" : "",
                });
            }
        }

        private void NoSelection() => _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбрана запись", "Ok");

        /// <summary>
        /// Fills the shared RSW2014_Stat input and opens the form editor. RSWdataPrev is reset so
        /// nothing from an earlier opening carries over, and a new form (data null) gets year type
        /// 2014. The callback reselects the form selected when it runs, else the last row.
        /// </summary>
        private void OpenForm(string action, FormsRSW2014_1_1 data)
        {
            RSW2014_Stat.Action = action;
            RSW2014_Stat.RSWdata = data;
            RSW2014_Stat.RSWdataPrev = null;
            RSW2014_Stat.yearType = data != null ? YearType(data.Year, data.Quarter) : (short)2014;
            _dialogService.ShowDialog_RSW2014_Edit(_mainWindow, () => Table1_upd(Table1_Selected?.ID ?? 0));
        }

        public void AddBtn_Click()
        {
            // Options.InsID 0 means no insurer is selected.
            if (Options.InsID == 0) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран страхователь", "Ok"); return; }
            OpenForm("add", null);
        }

        public void EditBtn_Click()
        {
            if (Table1_Selected == null) { NoSelection(); return; }
            using var db = new pu6Entities();
            // The form is read untracked and handed to the editor as plain data.
            OpenForm("edit", db.FormsRSW2014_1_1.AsNoTracking().FirstOrDefault(x => x.ID == Table1_Selected.ID));
        }

        /// <summary>
        /// Deletes the form with its sections 2.1–5 and 2.5 (same insurer, period and correction
        /// number). The individual data of section 6 stay: they are removed by DeleteIndSved.
        /// </summary>
        public static void DeleteForm(long id)
        {
            using var db = new pu6Entities();
            // A missing form ends the method without changes.
            var f = db.FormsRSW2014_1_1.FirstOrDefault(x => x.ID == id);
            if (f == null) return;
            // The form's key values are copied so the section queries below compare against plain
            // values.
            long ins = f.InsurerID; short y = f.Year; byte q = f.Quarter; byte c = f.CorrectionNum;
            db.FormsRSW2014_1_Razd_2_1.RemoveRange(db.FormsRSW2014_1_Razd_2_1.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            db.FormsRSW2014_1_Razd_2_4.RemoveRange(db.FormsRSW2014_1_Razd_2_4.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            db.FormsRSW2014_1_Razd_2_5_1.RemoveRange(db.FormsRSW2014_1_Razd_2_5_1.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            db.FormsRSW2014_1_Razd_2_5_2.RemoveRange(db.FormsRSW2014_1_Razd_2_5_2.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            db.FormsRSW2014_1_Razd_3_4.RemoveRange(db.FormsRSW2014_1_Razd_3_4.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            db.FormsRSW2014_1_Razd_4.RemoveRange(db.FormsRSW2014_1_Razd_4.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            db.FormsRSW2014_1_Razd_5.RemoveRange(db.FormsRSW2014_1_Razd_5.Where(x => x.InsurerID == ins && x.Year == y && x.Quarter == q && x.CorrectionNum == c));
            // The form and all matching sections are removed by one SaveChanges, the sections
            // queued first.
            db.FormsRSW2014_1_1.Remove(f);
            db.SaveChanges();
        }

        public async void DelBtn_Click()
        {
            if (Table1_Selected == null) { NoSelection(); return; }
            // Stops unless the YesNo box returns true.
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить форму РСВ-1 за выбранный период?", "YesNo")) return;
            try
            {
                // Table1_Selected is read after the await; the reload with no ID then selects the
                // last row.
                DeleteForm(Table1_Selected.ID);
                Table1_upd();
            }
            catch (Exception ex)
            {
                // A failed delete is reported but not logged, and the table is not reloaded.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok");
            }
        }

        public void CopyBtn_Click()
        {
            if (Table1_Selected == null) { NoSelection(); return; }
            using var db = new pu6Entities();
            // The selected form goes to the copy dialog through RSW2014_Stat.RSWdata. The callback
            // reselects whatever ID RSWdata holds when it runs, else the last row.
            RSW2014_Stat.RSWdata = db.FormsRSW2014_1_1.AsNoTracking().FirstOrDefault(x => x.ID == Table1_Selected.ID);
            _dialogService.ShowDialog_RSW2014_Copy(_mainWindow, () => Table1_upd(RSW2014_Stat.RSWdata?.ID ?? 0));
        }

        public void FillBtn_Click()
        {
            if (Options.InsID == 0) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран страхователь", "Ok"); return; }
            // The callback selects the form whose ID RSW2014_Stat.RSWdata holds when it runs, else
            // the last row.
            _dialogService.ShowDialog_RSW2014_Filling(_mainWindow, () => Table1_upd(RSW2014_Stat.RSWdata?.ID ?? 0));
        }

        public void PrintBtn_Click()
        {
            if (Table1_Selected == null) { NoSelection(); return; }
            try
            {
                using var db = new pu6Entities();
                // First throws on a missing form or insurer; the catch logs the error and shows it
                // instead of opening the viewer.
                var data = db.FormsRSW2014_1_1.AsNoTracking().First(x => x.ID == Table1_Selected.ID);
                var ins = db.Insurer.AsNoTracking().First(x => x.ID == data.InsurerID);
                // The layout year for printing comes from YearType, e.g. 2014 for any 2014
                // quarter.
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, new PrintFormService().SaveRSW2014(data, ins, YearType(data.Year, data.Quarter)));
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка печати формы РСВ-1: " + ex.Message, "Ok");
            }
        }

        public void CreateXML_Click()
        {
            // The ticks are stored first, since ticking alone does not update the stored list.
            RememberStaff();
            var ticked = Table3.Where(x => x.Check).Select(x => x.ID).ToList();
            // The current employee ID (0 for none) and the ticked IDs go straight to the pack
            // dialog; an empty tick list is passed as null.
            _dialogService.ShowDialog_CreateXmlPack_RSW2014(_mainWindow, () => Table1_upd(Table1_Selected?.ID ?? 0), Table3_Selected?.ID ?? 0, ticked.Count > 0 ? ticked : null);
        }

        private void List2_5_Click()
        {
            if (Table1_Selected == null) { NoSelection(); return; }
            // The 2.5 list dialog reads its period from RSW2014_Stat; no refresh callback is
            // passed.
            RSW2014_Stat.Year = Table1_Selected.Year;
            RSW2014_Stat.Quarter = Table1_Selected.Quarter;
            RSW2014_Stat.CorrectionNum = Table1_Selected.CorrectionNum;
            _dialogService.ShowDialog_RSW2014_2_5_List(_mainWindow, null);
        }

        /// <summary>Opens section 6 of the selected form's period for one employee (indSvedID 0: a new record).</summary>
        private void OpenIndSved(long indSvedID, long staffID)
        {
            if (Table1_Selected == null) { NoSelection(); return; }
            // Any non-zero indSvedID means editing an existing record; 0 adds one.
            RSW2014_Stat.Action = indSvedID != 0 ? "edit" : "add";
            RSW2014_Stat.IndSvedID = indSvedID;
            RSW2014_Stat.StaffID = staffID;
            RSW2014_Stat.Year = Table1_Selected.Year;
            RSW2014_Stat.Quarter = Table1_Selected.Quarter;
            RSW2014_Stat.CorrectionNum = Table1_Selected.CorrectionNum;
            RSW2014_Stat.yearType = YearType(Table1_Selected.Year, Table1_Selected.Quarter);
            RSW2014_Stat.AutoCalc = false;
            // Table2_upd as the callback reloads the section 6 grid for the same period after the
            // dialog.
            _dialogService.ShowDialog_RSW2014_6(_mainWindow, Table2_upd);
        }

        public void EditBtn2_Click()
        {
            if (Table2_Selected == null) { NoSelection(); return; }
            OpenIndSved(Table2_Selected.ID, Table2_Selected.StaffID);
        }

        /// <summary>The selected employee's record of the selected period, or a new one.</summary>
        public void Edit3Btn_Click()
        {
            if (Table3_Selected == null) { NoSelection(); return; }
            // Only Table2, which holds the selected period's records, is searched. With no match,
            // ID 0 opens a new record for this employee; with several, the first in surname order
            // is taken.
            var existing = Table2.FirstOrDefault(x => x.StaffID == Table3_Selected.ID);
            OpenIndSved(existing?.ID ?? 0, Table3_Selected.ID);
        }

        public async void Del2Btn_Click()
        {
            if (Table2_Selected == null) { NoSelection(); return; }
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить индивидуальные сведения сотрудника?", "YesNo")) return;
            using (var db = new pu6Entities())
            {
                // Table2_Selected is read after the await; a record already gone is skipped
                // without error.
                var r = db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.ID == Table2_Selected.ID);
                if (r != null) { db.FormsRSW2014_1_Razd_6_1.Remove(r); db.SaveChanges(); }
            }
            // Only Table2 is reloaded; the form list and its sums are left as they are.
            Table2_upd();
        }
    }
}
