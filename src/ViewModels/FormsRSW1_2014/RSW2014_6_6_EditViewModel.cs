/*
 * Backs an edit dialog for one record that holds an accounting year, a quarter and three fee sums.
 * The record and the parent report's staff ID, year and quarter come from the static RSW2014_Stat
 * holder. The year list is built from the Options period lists; choosing a year rebuilds the
 * period list and switches which sum fields are enabled. Calc_Click fills the sums from stored
 * correction rows through the database context, and SaveBtn_Click rounds the values, writes the
 * record back to RSW2014_Stat and closes the dialog through CloseAction.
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

namespace PU.ViewModels.FormsRSW1_2014
{
    public class RSW2014_6_6_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public Action CloseAction { get; set; }

        /// <summary>
        /// The context is created with the view model and is queried only by Calc_Click.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();

        public string action { get; set; }
        public FormsRSW2014_1_Razd_6_6 formData { get; set; }

        /// <summary>
        /// While true, periodsList_upd fills the period list but skips choosing a default period,
        /// so LoadFields can restore a saved quarter instead.
        /// </summary>
        private bool _loading = false;

        /// <summary>
        /// RaschPer holds every known period. periodsOfYear is the subset for the selected year, in
        /// the same order as PeriodsList, so PeriodSelInd indexes both lists.
        /// </summary>
        private List<RaschetPeriodContainer> RaschPer = new List<RaschetPeriodContainer>();
        private List<RaschetPeriodContainer> periodsOfYear = new List<RaschetPeriodContainer>();

        /// <summary>
        /// The parent report's year and quarter act as the Year/Quarter filter in every Calc_Click
        /// query.
        /// </summary>
        private long staffId = 0;
        private short parentY = 0;
        private byte parentQ = 0;

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CalcBtn { get; }

        private ObservableCollection<string> _YearsList = new ObservableCollection<string>();
        public ObservableCollection<string> YearsList
        {
            get { return _YearsList; }
            set
            {
                _YearsList = value;
                OnPropertyChanged("YearsList");
            }
        }

        private int _YearSelInd = -1;
        public int YearSelInd
        {
            get { return _YearSelInd; }
            set
            {
                _YearSelInd = value;
                OnPropertyChanged("YearSelInd");
                // Any change of year replaces PeriodsList and may set PeriodSelInd as a side
                // effect.
                periodsList_upd();
                ApplyYearEnabled();
            }
        }

        private ObservableCollection<string> _PeriodsList = new ObservableCollection<string>();
        public ObservableCollection<string> PeriodsList
        {
            get { return _PeriodsList; }
            set
            {
                _PeriodsList = value;
                OnPropertyChanged("PeriodsList");
            }
        }

        private int _PeriodSelInd = -1;
        public int PeriodSelInd
        {
            get { return _PeriodSelInd; }
            set
            {
                _PeriodSelInd = value;
                OnPropertyChanged("PeriodSelInd");
            }
        }

        private decimal? _SumFeePFR_D;
        public decimal? SumFeePFR_D
        {
            get { return _SumFeePFR_D; }
            set
            {
                _SumFeePFR_D = value;
                OnPropertyChanged("SumFeePFR_D");
            }
        }

        private decimal? _SumFeePFR_StrahD;
        public decimal? SumFeePFR_StrahD
        {
            get { return _SumFeePFR_StrahD; }
            set
            {
                _SumFeePFR_StrahD = value;
                OnPropertyChanged("SumFeePFR_StrahD");
            }
        }

        private decimal? _SumFeePFR_NakopD;
        public decimal? SumFeePFR_NakopD
        {
            get { return _SumFeePFR_NakopD; }
            set
            {
                _SumFeePFR_NakopD = value;
                OnPropertyChanged("SumFeePFR_NakopD");
            }
        }

        /// <summary>
        /// Set only by ApplyYearEnabled, and always to the opposite of StrahNakopEnabled.
        /// </summary>
        private bool _OPSEnabled = true;
        public bool OPSEnabled
        {
            get { return _OPSEnabled; }
            set
            {
                _OPSEnabled = value;
                OnPropertyChanged("OPSEnabled");
            }
        }

        private bool _StrahNakopEnabled = false;
        public bool StrahNakopEnabled
        {
            get { return _StrahNakopEnabled; }
            set
            {
                _StrahNakopEnabled = value;
                OnPropertyChanged("StrahNakopEnabled");
            }
        }

        public RSW2014_6_6_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                this.action = RSW2014_Stat.Action;
                // With no stored record, an empty one is edited, which LoadFields then treats as a
                // new entry.
                this.formData = RSW2014_Stat.Razd_6_6 ?? new FormsRSW2014_1_Razd_6_6();
                staffId = RSW2014_Stat.PeriodStaffID;
                parentY = RSW2014_Stat.Year;
                parentQ = RSW2014_Stat.Quarter;

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CalcBtn = ReactiveCommand.Create(Calc_Click);

                // Must run before LoadFields, which looks up year strings in YearsList.
                yearsList_upd();
                LoadFields();
            }
            catch (Exception ex)
            {
                log.LogError($"{this.GetType().Name}_{System.Reflection.MethodBase.GetCurrentMethod().Name}_{ex.Message}");
            }
        }

        private void yearsList_upd()
        {
            RaschPer = new List<RaschetPeriodContainer>();
            if (Options.RaschetPeriodInternal2010_2013 != null)
                RaschPer.AddRange(Options.RaschetPeriodInternal2010_2013);
            if (Options.RaschetPeriodInternal != null)
                RaschPer.AddRange(Options.RaschetPeriodInternal);
            // Distinct keeps the first occurrence, so a year found in both lists appears once, at
            // the position of its first entry.
            YearsList = new ObservableCollection<string>(RaschPer.Select(x => x.Year.ToString()).Distinct());
        }

        private short selectedYear()
        {
            // Gives 0 when no valid year is selected or the text does not parse.
            short result = 0;
            if (YearSelInd >= 0 && YearSelInd < YearsList.Count)
                Int16.TryParse(YearsList[YearSelInd], out result);
            return result;
        }

        private void ApplyYearEnabled()
        {
            // A year of 0, meaning no selection, counts as before 2014 and enables the two split
            // sums.
            bool is2014plus = selectedYear() >= 2014;
            OPSEnabled = is2014plus;
            StrahNakopEnabled = !is2014plus;
        }

        private void periodsList_upd()
        {
            if (YearSelInd < 0 || YearSelInd >= YearsList.Count)
            {
                periodsOfYear = new List<RaschetPeriodContainer>();
                PeriodsList = new ObservableCollection<string>();
                return;
            }
            short selYear = selectedYear();
            periodsOfYear = RaschPer.Where(x => x.Year == selYear).ToList();
            PeriodsList = new ObservableCollection<string>(
                periodsOfYear.Select(x => x.Kvartal.ToString() + " - " + x.Name));

            if (_loading) return;

            DateTime dt = DateTime.Now.Date;
            // The default is the period of the selected year whose date range contains today. A
            // non-zero Kvartal is preferred over Kvartal 0; if none matches, the first period is
            // used.
            var rp = RaschPer.FirstOrDefault(x => x.DateBegin <= dt && x.DateEnd >= dt && x.Year == selYear && x.Kvartal != 0)
                   ?? RaschPer.FirstOrDefault(x => x.DateBegin <= dt && x.DateEnd >= dt && x.Year == selYear && x.Kvartal == 0);
            if (rp != null)
                PeriodSelInd = periodsOfYear.FindIndex(x => x.Kvartal == rp.Kvartal);
            else if (periodsOfYear.Count > 0)
                PeriodSelInd = 0;
        }

        private void LoadFields()
        {
            _loading = true;
            // If the saved year is not in YearsList, IndexOf gives -1 and periodsList_upd clears
            // both period lists.
            if (action == "edit" && formData.AccountPeriodYear != null)
            {
                // This setter runs periodsList_upd while _loading is true, which fills
                // periodsOfYear without picking a default, so the saved quarter can be matched
                // next. An unmatched quarter gives -1.
                YearSelInd = YearsList.IndexOf(formData.AccountPeriodYear.Value.ToString());
                if (formData.AccountPeriodQuarter != null)
                    PeriodSelInd = periodsOfYear.FindIndex(x => x.Kvartal == formData.AccountPeriodQuarter.Value);
                SumFeePFR_D = formData.SumFeePFR_D ?? 0;
                SumFeePFR_StrahD = formData.SumFeePFR_StrahD ?? 0;
                SumFeePFR_NakopD = formData.SumFeePFR_NakopD ?? 0;
                ApplyYearEnabled();
                _loading = false;
            }
            else
            {
                string curYear = DateTime.Now.Year.ToString();
                // For example, with years 2010 to 2015 and a current year of 2024, the last entry,
                // "2015", is selected.
                YearSelInd = YearsList.Contains(curYear) ? YearsList.IndexOf(curYear) : (YearsList.Count > 0 ? YearsList.Count - 1 : -1);
                SumFeePFR_D = 0;
                SumFeePFR_StrahD = 0;
                SumFeePFR_NakopD = 0;
                // The flag is cleared before this second call because the call made by the
                // YearSelInd setter ran while loading and picked no default period.
                _loading = false;
                periodsList_upd();
            }
        }

        private void Calc_Click()
        {
            decimal e = 0;
            decimal o = 0;
            // yk is the year being corrected and decides which table is queried. Years before 2010
            // change nothing.
            short yk = selectedYear();
            // With no valid period selected, all fields are left unchanged.
            if (PeriodSelInd < 0 || PeriodSelInd >= periodsOfYear.Count) return;
            byte qk = periodsOfYear[PeriodSelInd].Kvartal;
            short y = parentY;
            byte q = parentQ;
            if (yk >= 2014)
            {
                // Takes the first correcting row (TypeInfoID 2 or more) in the parent report for
                // this staff member that targets yk/qk. It then finds the original row (TypeInfoID
                // 1) filed in that target period and stores the difference. For example, 1500
                // corrected minus 1200 original gives 300. If either row or sum is missing,
                // SumFeePFR_D keeps its value.
                var is_korr = db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.Year == y && x.Quarter == q
                    && x.YearKorr == yk && x.QuarterKorr == qk && x.TypeInfoID >= 2 && x.StaffID == staffId);
                if (is_korr != null)
                {
                    var is_orig = db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.Year == is_korr.YearKorr.Value
                        && x.Quarter == is_korr.QuarterKorr.Value && x.TypeInfoID == 1 && x.StaffID == staffId);
                    if (is_orig != null && is_korr.SumFeePFR != null && is_orig.SumFeePFR != null)
                        SumFeePFR_D = is_korr.SumFeePFR.Value - is_orig.SumFeePFR.Value;
                }
            }
            else if (yk >= 2010 && yk <= 2012)
            {
                // Adds up every matching row, with null sums counted as 0. When nothing matches,
                // both fields are set to 0 rather than left alone.
                foreach (var n in db.FormsSZV_6.Where(x => x.Year == y && x.Quarter == q
                    && x.YearKorr == yk && x.QuarterKorr == qk && x.TypeInfoID >= 2 && x.StaffID == staffId))
                {
                    e += n.SumFeePFR_Strah_D.GetValueOrDefault();
                    o += n.SumFeePFR_Nakop_D.GetValueOrDefault();
                }
                SumFeePFR_StrahD = e;
                SumFeePFR_NakopD = o;
            }
            else if (yk == 2013)
            {
                // Same summing as the 2010–2012 branch, but read from FormsSZV_6_4 for 2013.
                foreach (var p in db.FormsSZV_6_4.Where(x => x.Year == y && x.Quarter == q
                    && x.YearKorr == yk && x.QuarterKorr == qk && x.TypeInfoID >= 2 && x.StaffID == staffId))
                {
                    e += p.SumFeePFR_Strah_D.GetValueOrDefault();
                    o += p.SumFeePFR_Nakop_D.GetValueOrDefault();
                }
                SumFeePFR_StrahD = e;
                SumFeePFR_NakopD = o;
            }
        }

        /// <summary>
        /// A null value becomes 0, and midpoints round away from zero: 2.345 gives 2.35 and -2.345
        /// gives -2.35.
        /// </summary>
        private decimal Round2(decimal? v) => Math.Round(v ?? 0, 2, MidpointRounding.AwayFromZero);

        private void ApplyFields()
        {
            formData.AccountPeriodYear = selectedYear();
            // The quarter is stored as null when no valid period is selected.
            formData.AccountPeriodQuarter = PeriodSelInd >= 0 && PeriodSelInd < periodsOfYear.Count
                ? (byte?)periodsOfYear[PeriodSelInd].Kvartal : (byte?)null;
            formData.SumFeePFR_D = Round2(SumFeePFR_D);
            formData.SumFeePFR_StrahD = Round2(SumFeePFR_StrahD);
            formData.SumFeePFR_NakopD = Round2(SumFeePFR_NakopD);
        }

        public void SaveBtn_Click()
        {
            try
            {
                // Only negative indexes are rejected here; an out-of-range period index still
                // saves a null quarter through ApplyFields.
                if (YearSelInd < 0 || PeriodSelInd < 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран календарный год или отчетный период", "Ok");
                    return;
                }
                ApplyFields();
                // The caller reads the result from RSW2014_Stat after the dialog closes. Saved is
                // set only on this path, and exceptions are logged without closing the dialog.
                RSW2014_Stat.Razd_6_6 = formData;
                RSW2014_Stat.Saved = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError($"{this.GetType().Name}_{System.Reflection.MethodBase.GetCurrentMethod().Name}_{ex.Message}");
            }
        }
    }
}
