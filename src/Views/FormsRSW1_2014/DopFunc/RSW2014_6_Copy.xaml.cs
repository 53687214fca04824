/*
 * A window that copies the current insurer's section 6 records from one reporting period into
 * another. The constructor loads the periods from 2014 onward and the types of data, then fills
 * the pickers. The Start button reads the selections, checks them, and runs the static Copy on a
 * worker thread. While Copy runs, a wait window shows its progress, which is posted back through
 * the UI dispatcher. Copy itself runs outside the window, so it can also be called without this
 * form.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PU.Views.FormsRSW1_2014.DopFunc
{

    public partial class RSW2014_6_Copy : Window
    {
        /// <summary>
        /// These are bound by name in InitializeComponent and stay null until it has run.
        /// </summary>
        internal ComboBox copyRangeDDL2;
        internal ComboBox copyRangeDDL3;
        internal ComboBox Year2;
        internal ComboBox Quarter2;
        internal ComboBox Year3;
        internal ComboBox Quarter3;
        internal ComboBox Quarter5;
        internal ComboBox Year4;
        internal ComboBox Quarter4;
        internal ComboBox Year6;
        internal ComboBox Quarter6;
        internal MaskedTextBox Quarter7;
        internal Button startBtn;

        /// <summary>
        /// Only years from 2014 onward are kept, ordered by year. Within a year the order of the
        /// source list is kept, and the quarter pickers' indexes map onto that order.
        /// </summary>
        private List<RaschetPeriodContainer> periods = new List<RaschetPeriodContainer>();
        /// <summary>
        /// Ordered by ID. The index of copyRangeDDL3 maps straight onto this list, while
        /// copyRangeDDL2 is shifted by one for its leading "all records" entry.
        /// </summary>
        private List<TypeInfo> typeInfos = new List<TypeInfo>();

        public RSW2014_6_Copy()
        {
            // This must come first, because every line below uses the controls it looks up.
            InitializeComponent(true);
            periods = Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year).ToList();
            using (var db = new pu6Entities())
                typeInfos = db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).ToList();
            var years = periods.Select(x => x.Year.ToString()).Distinct().ToList();
            // Each year picker is paired with its quarter picker. The handler is attached before
            // SelectedIndex is set, so choosing the latest year also fills its quarter list and
            // selects the first quarter. If no years exist, the index becomes -1 and the quarters
            // stay empty.
            foreach (var (y, q) in new[] { (Year2, Quarter2), (Year3, Quarter3), (Year4, Quarter4) })
            {
                y.ItemsSource = years;
                y.SelectionChanged += (s, e) => { q.ItemsSource = PeriodsOf(y).Select(x => x.Kvartal + " - " + x.Name).ToList(); q.SelectedIndex = 0; };
                y.SelectedIndex = years.Count - 1;
            }
            copyRangeDDL2.ItemsSource = new[] { "Все записи" }.Concat(typeInfos.Select(x => x.Name)).ToList();
            copyRangeDDL2.SelectedIndex = 0;
            copyRangeDDL3.ItemsSource = typeInfos.Select(x => x.Name).ToList();
            copyRangeDDL3.SelectedIndex = 0;
            // Offers correction numbers 0 to 9. The selected index itself is later passed as the
            // correction number.
            Quarter5.ItemsSource = Enumerable.Range(0, 10).Select(x => x.ToString()).ToList();
            Quarter5.SelectedIndex = 0;
            startBtn.Click += startBtn_Click;
        }

        /// <summary>
        /// Matches on the year text shown in the picker. With no selection the comparison fails and
        /// the list is empty.
        /// </summary>
        private List<RaschetPeriodContainer> PeriodsOf(ComboBox year) => periods.Where(x => x.Year.ToString() == year.SelectedItem as string).ToList();
        /// <summary>
        /// The quarter index is a position in PeriodsOf, in the same order as the items built for
        /// the quarter picker. An index of -1 or one past the end yields null.
        /// </summary>
        private RaschetPeriodContainer Selected(ComboBox year, ComboBox quarter) { var p = PeriodsOf(year); return quarter.SelectedIndex >= 0 && quarter.SelectedIndex < p.Count ? p[quarter.SelectedIndex] : null; }

        /// <summary>
        /// Copies the section 6 records of the current insurer from one period (those of one type
        /// of data, or all) into another period, with their sections 6.4, 6.6, 6.7 and service
        /// periods. The copies get the given type of data, correction number and, for corrective
        /// and cancelling data, the corrected period and registration number. An employee who
        /// already has such a record in the target period is skipped. Returns the records copied.
        /// </summary>
        public static int Copy(long insID, short fromYear, byte fromQuarter, long? fromTypeInfoID, short toYear, byte toQuarter, byte toCorr, long toTypeInfoID, short? yearKorr, byte? quarterKorr, string regNumKorr, Action<int, int> progress = null)
        {
            // One context serves the whole run, and each record is committed separately.
            using var db = new pu6Entities();
            // A null fromTypeInfoID selects records of every type.
            var src = db.FormsRSW2014_1_Razd_6_1.AsNoTracking().Where(x => x.InsurerID == insID && x.Year == fromYear && x.Quarter == fromQuarter && (fromTypeInfoID == null || x.TypeInfoID == fromTypeInfoID)).OrderBy(x => x.ID).ToList();
            int n = 0, i = 0;
            foreach (var r in src)
            {
                // Reported before the skip check, so i counts every source record, while n counts
                // only the copies made.
                progress?.Invoke(++i, src.Count);
                if (db.FormsRSW2014_1_Razd_6_1.Any(x => x.InsurerID == insID && x.StaffID == r.StaffID && x.Year == toYear && x.Quarter == toQuarter && x.CorrectionNum == toCorr
                    && x.TypeInfoID == toTypeInfoID && x.YearKorr == yearKorr && x.QuarterKorr == quarterKorr)) continue;
                // Only these fields come from the source. The amount is copied, and the filling
                // date is set to today.
                var c = new FormsRSW2014_1_Razd_6_1 { InsurerID = insID, StaffID = r.StaffID, Year = toYear, Quarter = toQuarter, CorrectionNum = toCorr, TypeInfoID = toTypeInfoID,
                    YearKorr = yearKorr, QuarterKorr = quarterKorr, RegNumKorr = regNumKorr, DateFilling = DateTime.Today, SumFeePFR = r.SumFeePFR };
                db.FormsRSW2014_1_Razd_6_1.Add(c);
                // Saved at once so the generated c.ID exists for the child rows below.
                db.SaveChanges();
                // Children are read untracked and their ID is reset to 0, so each one is inserted
                // as a new row pointing at the copy.
                foreach (var x in db.FormsRSW2014_1_Razd_6_4.AsNoTracking().Where(x => x.FormsRSW2014_1_Razd_6_1_ID == r.ID).ToList())
                { x.ID = 0; x.FormsRSW2014_1_Razd_6_1_ID = c.ID; db.FormsRSW2014_1_Razd_6_4.Add(x); }
                foreach (var x in db.FormsRSW2014_1_Razd_6_6.AsNoTracking().Where(x => x.FormsRSW2014_1_Razd_6_1_ID == r.ID).ToList())
                { x.ID = 0; x.FormsRSW2014_1_Razd_6_1_ID = c.ID; db.FormsRSW2014_1_Razd_6_6.Add(x); }
                foreach (var x in db.FormsRSW2014_1_Razd_6_7.AsNoTracking().Where(x => x.FormsRSW2014_1_Razd_6_1_ID == r.ID).ToList())
                { x.ID = 0; x.FormsRSW2014_1_Razd_6_1_ID = c.ID; db.FormsRSW2014_1_Razd_6_7.Add(x); }
                foreach (var s in db.StajOsn.AsNoTracking().Include(x => x.StajLgot).Where(x => x.FormsRSW2014_1_Razd_6_1_ID == r.ID).ToList())
                {
                    // The privileged periods are captured before the collection is replaced with
                    // an empty one. Otherwise they would be added together with the service period
                    // while still holding their old keys.
                    var lgot = s.StajLgot.ToList();
                    s.ID = 0; s.FormsRSW2014_1_Razd_6_1_ID = c.ID; s.StajLgot = new List<StajLgot>();
                    db.StajOsn.Add(s);
                    // Saved to obtain s.ID, which the privileged periods need as their parent key.
                    db.SaveChanges();
                    foreach (var l in lgot) { l.ID = 0; l.StajOsnID = s.ID; l.StajOsn = null; db.StajLgot.Add(l); }
                }
                // Commits the rows from sections 6.4, 6.6 and 6.7 and the privileged periods added
                // since the last save.
                db.SaveChanges();
                n++;
            }
            return n;
        }

        private async void startBtn_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new DialogService();
            var from = Selected(Year2, Quarter2);
            var to = Selected(Year3, Quarter3);
            if (from == null || to == null)
            {
                dialog.ShowDialog_MessageBox(this, "Внимание!", "Не выбран календарный год или отчетный период", "Ok");
                return;
            }
            // Math.Max turns a missing selection (-1) into the first type of data.
            long toType = typeInfos[Math.Max(0, copyRangeDDL3.SelectedIndex)].ID;
            // Any target type after the first is treated as corrective or cancelling data, which
            // requires a corrected period.
            var korr = copyRangeDDL3.SelectedIndex > 0 ? Selected(Year4, Quarter4) : null;
            if (copyRangeDDL3.SelectedIndex > 0 && korr == null)
            {
                dialog.ShowDialog_MessageBox(this, "Внимание!", "Для корректирующих и отменяющих сведений необходимо указать корректируемый период", "Ok");
                return;
            }
            // Subtracts one to skip the "all records" entry at index 0, which maps to null.
            long? fromType = copyRangeDDL2.SelectedIndex > 0 ? typeInfos[copyRangeDDL2.SelectedIndex - 1].ID : (long?)null;
            var wait = new RSW2014_6_Copy_Wait();
            wait.Show(this);
            try
            {
                // The registration number is passed only when a corrected period is set. Progress
                // is posted to the UI thread because the wait window's controls belong to it.
                int n = await System.Threading.Tasks.Task.Run(() => Copy(Options.InsID, from.Year, from.Kvartal, fromType, to.Year, to.Kvartal, (byte)Math.Max(0, Quarter5.SelectedIndex), toType,
                    korr?.Year, korr?.Kvartal, korr != null ? Quarter7.Text : null,
                    (i, count) => Avalonia.Threading.Dispatcher.UIThread.Post(() => { wait.radProgressBar1.Maximum = count; wait.radProgressBar1.Value = i; })));
                wait.Close();
                dialog.ShowDialog_MessageBox(this, "Копирование Индивидуальных сведений", "Скопировано записей: " + n, "Ok");
            }
            catch (Exception ex)
            {
                // The wait window is closed on both the success and the error path.
                wait.Close();
                new Logging().LogError(GetType().Name + "_startBtn_Click_" + ex.Message);
                dialog.ShowDialog_MessageBox(this, "Ошибка", "Ошибка копирования индивидуальных сведений: " + ex.Message, "Ok");
            }
        }

        /// <summary>
        /// When loadXaml is true, the markup is loaded first, then each named control is looked up
        /// and stored in its field.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            copyRangeDDL2 = this.FindControl<ComboBox>("copyRangeDDL2");
            copyRangeDDL3 = this.FindControl<ComboBox>("copyRangeDDL3");
            Year2 = this.FindControl<ComboBox>("Year2");
            Quarter2 = this.FindControl<ComboBox>("Quarter2");
            Year3 = this.FindControl<ComboBox>("Year3");
            Quarter3 = this.FindControl<ComboBox>("Quarter3");
            Quarter5 = this.FindControl<ComboBox>("Quarter5");
            Year4 = this.FindControl<ComboBox>("Year4");
            Quarter4 = this.FindControl<ComboBox>("Quarter4");
            Year6 = this.FindControl<ComboBox>("Year6");
            Quarter6 = this.FindControl<ComboBox>("Quarter6");
            Quarter7 = this.FindControl<MaskedTextBox>("Quarter7");
            startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
