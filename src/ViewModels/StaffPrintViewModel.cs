/*
 * Prints either a list of the current insurer's employees or a list of employees with
 * special-condition periods, chosen by action. The constructor fills the combo boxes from the
 * given staff IDs, the TypeInfo table and Options.RaschetPeriodInternal, and picks defaults. The
 * selection setters keep dependent choices in step, such as refilling the quarters when the year
 * changes. Start builds the rows through GetStaff, which applies the range and sorting, then hands
 * them with the insurer to PrintFormService and shows the result in the PDF viewer. The view model
 * owns one database context, released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Reporting;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    /// <summary>
    /// Backs StaffPrint (its layout is built in code, StaffPrint.xaml.cs). Action "staff" prints
    /// the list of the current insurer's employees; any other action prints the employees with
    /// special-condition service (RSW-1 section 6.1 periods and 6.7 rows) of the chosen period.
    /// The PDF is made by PrintFormService (StaffPrintReportBuilder) and shown in the PDF viewer.
    /// </summary>
    public class StaffPrintViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// One choice of a combo box: the value used in the query and the text shown.
        /// </summary>
        public class ListItem
        {
            public long Value { get; set; }
            public string Name { get; set; }
        }

        private Window _mainWindow;
        private IDialogService _dialogService;
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        /// <summary>
        /// 0 means no current employee, so the "current employee" range is not offered.
        /// </summary>
        private long currentStaffId;
        private List<long> staffList_checked;
        private List<long> staffList_current;
        public string action { get; set; }
        public string formParent { get; set; }

        public string WindowTitle { get; set; }
        public ObservableCollection<ListItem> PrintRangeItems { get; } = new();
        public ObservableCollection<ListItem> TypeInfos { get; } = new();
        public ObservableCollection<ListItem> Years { get; } = new();
        public ObservableCollection<ListItem> Quarters { get; } = new();
        public ObservableCollection<ListItem> KorrYears { get; } = new();
        public ObservableCollection<ListItem> KorrQuarters { get; } = new();
        public ObservableCollection<ListItem> SortingItems { get; } = new();
        public ReactiveCommand<Unit, Unit> StartCommand { get; }
        public ReactiveCommand<Unit, Unit> CloseCommand { get; }

        public StaffPrintViewModel(Window mainWindow, long currentStaffId, List<long> staffList_checked,
            List<long> staffList_current, string action, string formParent)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            this.currentStaffId = currentStaffId;
            // Null lists become empty so the Count checks and Contains queries below never meet
            // null.
            this.staffList_checked = staffList_checked ?? new List<long>();
            this.staffList_current = staffList_current ?? new List<long>();
            // An empty or null action selects the staff list, which WindowTitle, IsKorrEnabled and
            // Start all test against.
            this.action = string.IsNullOrEmpty(action) ? "staff" : action;
            this.formParent = formParent;
            WindowTitle = this.action == "staff" ? "Печать списка сотрудников" : "Печать списка льготников";

            // Values 0, 1 and 2 are what GetStaff switches on; 1 and 2 are offered only when there
            // is something to print for them.
            PrintRangeItems.Add(new ListItem { Value = 0, Name = "Все сотрудники страхователя" });
            if (this.staffList_checked.Count > 0)
                PrintRangeItems.Add(new ListItem { Value = 1, Name = "Отмеченные сотрудники" });
            if (currentStaffId != 0)
                PrintRangeItems.Add(new ListItem { Value = 2, Name = "Текущий сотрудник" });
            // Backing fields are set directly throughout the constructor, skipping the setters'
            // notifications and refills; the constructor fills the quarters itself instead.
            _SelectedPrintRange = PrintRangeItems.First();

            foreach (var t in db.TypeInfo.OrderBy(x => x.ID).ToList())
                TypeInfos.Add(new ListItem { Value = t.ID, Name = t.Name });
            _SelectedTypeInfo = TypeInfos.FirstOrDefault();

            var periods = Options.RaschetPeriodInternal;
            // Years run newest first, so the default selection is the latest year of the periods.
            foreach (var y in periods.Select(x => x.Year).Distinct().OrderByDescending(x => x))
            {
                Years.Add(new ListItem { Value = y, Name = y.ToString() });
                KorrYears.Add(new ListItem { Value = y, Name = y.ToString() });
            }
            _SelectedYear = Years.FirstOrDefault();
            _SelectedKorrYear = KorrYears.FirstOrDefault();
            FillQuarters(Quarters, _SelectedYear);
            // The last quarter in the sort order becomes the default.
            _SelectedQuarter = Quarters.LastOrDefault();
            FillQuarters(KorrQuarters, _SelectedKorrYear);
            _SelectedKorrQuarter = KorrQuarters.LastOrDefault();

            SortingItems.Add(new ListItem { Value = 0, Name = "По ФИО" });
            SortingItems.Add(new ListItem { Value = 1, Name = "По табельному номеру" });
            SortingItems.Add(new ListItem { Value = 2, Name = "По СНИЛС" });
            _SelectedSorting = SortingItems.First();

            StartCommand = ReactiveCommand.Create(Start);
            CloseCommand = ReactiveCommand.Create(() => _mainWindow?.Close());
        }

        private static void FillQuarters(ObservableCollection<ListItem> list, ListItem year)
        {
            list.Clear();
            if (year == null) return;
            // The sort key puts a Kvartal of 0 after quarters 1 to 4, as if it were 12; for
            // quarters 1, 2, 0 the order is 1, 2, 0.
            foreach (var q in Options.RaschetPeriodInternal.Where(x => x.Year == year.Value).OrderBy(x => x.Kvartal == 0 ? 12 : x.Kvartal))
                list.Add(new ListItem { Value = q.Kvartal, Name = q.Kvartal + " - " + q.Name });
        }

        #region выбор
        private bool _PrintCurrentList;
        public bool PrintCurrentList
        {
            get => _PrintCurrentList;
            // IsFiltersEnabled depends on this value, so its change is announced too.
            set { _PrintCurrentList = value; OnPropertyChanged(nameof(PrintCurrentList)); OnPropertyChanged(nameof(IsFiltersEnabled)); }
        }
        /// <summary>
        /// Fixed by the list passed to the constructor, so it needs no notification.
        /// </summary>
        public bool PrintCurrentListEnabled => staffList_current.Count > 0;
        /// <summary>
        /// The current list replaces the range; the period matters only for the special-condition list.
        /// </summary>
        public bool IsFiltersEnabled => !PrintCurrentList;
        /// <summary>
        /// Always false for the staff list; otherwise it follows the chosen type, and
        /// SelectedTypeInfo announces the change.
        /// </summary>
        public bool IsKorrEnabled => action != "staff" && SelectedTypeInfo != null && SelectedTypeInfo.Value != 1;

        private ListItem _SelectedPrintRange;
        public ListItem SelectedPrintRange { get => _SelectedPrintRange; set { _SelectedPrintRange = value; OnPropertyChanged(nameof(SelectedPrintRange)); } }
        private ListItem _SelectedTypeInfo;
        public ListItem SelectedTypeInfo
        {
            get => _SelectedTypeInfo;
            set { _SelectedTypeInfo = value; OnPropertyChanged(nameof(SelectedTypeInfo)); OnPropertyChanged(nameof(IsKorrEnabled)); }
        }
        private ListItem _SelectedYear;
        public ListItem SelectedYear
        {
            get => _SelectedYear;
            // A new year refills its quarters and moves the quarter choice to the last of them, or
            // null if the year has none.
            set { _SelectedYear = value; OnPropertyChanged(nameof(SelectedYear)); FillQuarters(Quarters, value); SelectedQuarter = Quarters.LastOrDefault(); }
        }
        private ListItem _SelectedQuarter;
        public ListItem SelectedQuarter { get => _SelectedQuarter; set { _SelectedQuarter = value; OnPropertyChanged(nameof(SelectedQuarter)); } }
        private ListItem _SelectedKorrYear;
        public ListItem SelectedKorrYear
        {
            get => _SelectedKorrYear;
            // Same refill for the corrected period's quarters.
            set { _SelectedKorrYear = value; OnPropertyChanged(nameof(SelectedKorrYear)); FillQuarters(KorrQuarters, value); SelectedKorrQuarter = KorrQuarters.LastOrDefault(); }
        }
        private ListItem _SelectedKorrQuarter;
        public ListItem SelectedKorrQuarter { get => _SelectedKorrQuarter; set { _SelectedKorrQuarter = value; OnPropertyChanged(nameof(SelectedKorrQuarter)); } }
        private ListItem _SelectedSorting;
        public ListItem SelectedSorting { get => _SelectedSorting; set { _SelectedSorting = value; OnPropertyChanged(nameof(SelectedSorting)); } }
        #endregion

        /// <summary>
        /// The employees to print, in the chosen order.
        /// </summary>
        public List<Staff> GetStaff()
        {
            // Always limited to the current insurer, so IDs from the given lists that belong to
            // another insurer are ignored.
            IQueryable<Staff> q = db.Staff.Where(x => x.InsurerID == Options.InsID);
            // The current list takes precedence over the range; ranges 1 and 2 filter further, and
            // any other value keeps all of the insurer's staff.
            if (PrintCurrentList)
                q = q.Where(x => staffList_current.Contains(x.ID));
            else if (SelectedPrintRange?.Value == 1)
                q = q.Where(x => staffList_checked.Contains(x.ID));
            else if (SelectedPrintRange?.Value == 2)
                q = q.Where(x => x.ID == currentStaffId);
            // Sorting is done in memory after loading.
            var list = q.ToList();
            switch (SelectedSorting?.Value)
            {
                // Employees without a number get long.MaxValue and so come last; equal numbers are
                // ordered by surname.
                case 1: return list.OrderBy(x => x.TabelNumber ?? long.MaxValue).ThenBy(x => x.LastName).ToList();
                // Compared as strings; employees without a СНИЛС come first under the default
                // string ordering.
                case 2: return list.OrderBy(x => x.InsuranceNumber).ToList();
                default: return list.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.MiddleName).ToList();
            }
        }

        public List<StaffObject> GetStaffList()
        {
            // Incremented inside the Select over the already sorted list, so numbers follow the
            // print order starting from 1.
            int num = 0;
            return GetStaff().Select(s => new StaffObject
            {
                ID = s.ID,
                Num = ++num,
                FIO = (s.LastName + " " + s.FirstName + " " + s.MiddleName).Trim(),
                SNILS = string.IsNullOrEmpty(s.InsuranceNumber) ? "" : Utils.ParseSNILS(s.InsuranceNumber, s.ControlNumber),
                TabelNumber = s.TabelNumber,
                Sex = s.Sex == null ? "" : s.Sex == 0 ? "М" : "Ж",
                DateBirth = s.DateBirth?.ToShortDateString() ?? ""
            }).ToList();
        }

        /// <summary>
        /// Employees that have section 6.1 of the chosen period (type, year, quarter, and for a
        /// correcting or cancelling type the corrected period), with their special-condition periods
        /// and section 6.7 rows. Employees without such periods or rows are left out.
        /// </summary>
        public List<StaffLgotObject> GetStaffLgotList()
        {
            var result = new List<StaffLgotObject>();
            // Without a full period choice the report is empty, and Start then shows the no-data
            // message.
            if (SelectedTypeInfo == null || SelectedYear == null || SelectedQuarter == null) return result;
            long typeInfo = SelectedTypeInfo.Value;
            short year = (short)SelectedYear.Value;
            byte quarter = (byte)SelectedQuarter.Value;
            // When the corrected period is off both values are null, and the == comparisons below
            // then match only rows whose YearKorr and QuarterKorr are null.
            short? yearKorr = IsKorrEnabled ? (short?)SelectedKorrYear?.Value : null;
            byte? quarterKorr = IsKorrEnabled ? (byte?)SelectedKorrQuarter?.Value : null;
            int num = 0;
            foreach (var s in GetStaff())
            {
                var razd61 = db.FormsRSW2014_1_Razd_6_1.Where(x => x.StaffID == s.ID && x.TypeInfoID == typeInfo
                    && x.Year == year && x.Quarter == quarter && x.YearKorr == yearKorr && x.QuarterKorr == quarterKorr).ToList();
                // Only periods with at least one special condition count; a missing DateBegin or
                // DateEnd becomes DateTime.MinValue.
                var staj = razd61.SelectMany(r => r.StajOsn).Where(so => so.StajLgot.Any())
                    .OrderBy(so => so.DateBegin).Select(so => new StajLgotPeriod
                    {
                        DateBegin = so.DateBegin ?? DateTime.MinValue,
                        DateEnd = so.DateEnd ?? DateTime.MinValue,
                        Lgot = string.Join("; ", so.StajLgot.Select(l => string.Join(" ", new[]
                        {
                            l.TerrUsl?.Code, l.OsobUslTruda?.Code, l.KodVred_2?.Code, l.IschislStrahStajOsn?.Code, l.UslDosrNazn?.Code
                        }.Where(c => !string.IsNullOrEmpty(c)))))
                    }).ToList();
                var ids = razd61.Select(r => r.ID).ToList();
                // ToList runs the query before the mapping, because the null-conditional ?. used
                // below cannot appear inside a query expression.
                var razd67 = db.FormsRSW2014_1_Razd_6_7.Where(x => ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID)).ToList()
                    .Select(r => new StaffLgotRazd67
                    {
                        Code = r.SpecOcenkaUslTruda?.Code,
                        s_0_0 = r.s_0_0, s_0_1 = r.s_0_1, s_1_0 = r.s_1_0, s_1_1 = r.s_1_1,
                        s_2_0 = r.s_2_0, s_2_1 = r.s_2_1, s_3_0 = r.s_3_0, s_3_1 = r.s_3_1
                    }).ToList();
                // Employees with neither periods nor 6.7 rows are skipped, and num advances only
                // for those added, so numbering stays consecutive.
                if (staj.Count == 0 && razd67.Count == 0) continue;
                result.Add(new StaffLgotObject
                {
                    Num = ++num,
                    FIO = (s.LastName + " " + s.FirstName + " " + s.MiddleName).Trim(),
                    SNILS = string.IsNullOrEmpty(s.InsuranceNumber) ? "" : Utils.ParseSNILS(s.InsuranceNumber, s.ControlNumber),
                    stajOsn = staj,
                    razd67 = razd67
                });
            }
            return result;
        }

        private void Start()
        {
            try
            {
                // The insurer row goes to the report as it is found, and may be null if
                // Options.InsID matches nothing.
                var ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
                var service = new PrintFormService();
                if (action == "staff")
                {
                    var list = GetStaffList();
                    // An empty result is reported instead of showing an empty PDF.
                    if (list.Count == 0) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для печати!", "Ok"); return; }
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, service.SaveStaffList(list, ins));
                }
                else
                {
                    var list = GetStaffLgotList();
                    if (list.Count == 0) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для печати!", "Ok"); return; }
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, service.SaveStaffLgot(list, ins));
                }
            }
            catch (Exception ex)
            {
                // Any failure in querying or building the PDF is logged and shown to the user; the
                // window stays open.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При формировании отчета произошла ошибка! " + ex.Message, "Ok");
            }
        }

        public void Dispose()
        {
            db?.Dispose();
            // Nulling the field makes a second Dispose a no-op through the ?. above.
            db = null;
        }
    }
}
