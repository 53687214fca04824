/*
 * Drives the RSW-1 additional-function windows end to end: each test builds a fresh database
 * through Rsw1Db, seeds section 6 records, opens a window through the main menu helper, picks
 * periods and a staff range, presses the start button, then checks the message text, the result
 * grid and the stored rows. Period, Start and AllStaff find controls by name, so they depend on
 * each window's control names. Dispatcher jobs are run after each UI step so that handlers and the
 * dialogs they open finish before the asserts. The class sits in the "PU database" xUnit
 * collection, so it does not run in parallel with other classes of that collection; Rsw1Db keeps
 * its state in static fields and an environment variable.
 */
using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Views.FormsRSW1_2014;
using PU.Views.FormsRSW1_2014.DopFunc;
using PU.Views.FormsRSW1_2014.DopFunc.GridResults;
using Xunit;

namespace PU.Tests.Rsw1
{
    /// <summary>The RSW-1 additional functions, each opened from the main menu and started with «Начать».</summary>
    [Collection("PU database")]
    public class Rsw1DopFuncTests
    {
        private static void Period(Window w, string year, string quarter, int quarterIndex)
        {
            w.FindControl<ComboBox>(year).SelectedItem = "2014";
            // The year is set and the queued jobs are run before the quarter index is chosen, so
            // the quarter is picked from the list as it stands after the year change.
            Dispatcher.UIThread.RunJobs();
            w.FindControl<ComboBox>(quarter).SelectedIndex = quarterIndex;   // 2014: 0 → code 3, 1 → code 6
        }

        /// <summary>
        /// Clicks the given button, or the window's startBtn when none is passed, by raising the
        /// routed click event; the following RunJobs lets the handler's queued work and any dialog
        /// it opens finish before the caller looks for them.
        /// </summary>
        private static void Start(Window w, Button start = null)
        {
            (start ?? w.FindControl<Button>("startBtn")).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>
        /// Selects index 2 in the named combo box; the windows keep their range selector under
        /// different names, hence the parameter.
        /// </summary>
        private static void AllStaff(Window w, string name) => w.FindControl<ComboBox>(name).SelectedIndex = 2;

        [AvaloniaFact]
        public void TotalsAndContributionsAreRecalculated()
        {
            Rsw1Db.Create();
            Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            var q6 = Rsw1Db.AddIndSved("Иванов", 6, 10m, 20m, 30m);

            // Ivanov has 600 in the code-3 quarter and 60 in the code-6 quarter; recalculating
            // totals for code 6 makes the later row's s_0_0 the sum of both, 600 + 60 = 660, and
            // one record is reported.
            var w = Rsw1Db.Menu<PereschetItogSum>("RSW2014_PereschetItogSum", out var main);
            AllStaff(w, "copyRangeDDL");
            Period(w, "Year", "Quarter", 1);
            Start(w);
            Assert.Equal("Пересчитано записей: 1", Rsw1Db.Message(w));
            using (var db = new pu6Entities())
                Assert.Equal(660m, db.FormsRSW2014_1_Razd_6_4.Single(x => x.FormsRSW2014_1_Razd_6_1_ID == q6.ID).s_0_0);

            // Contributions are then recalculated for the range code 3 to code 3, so only the
            // first quarter's base of 600 is charged; the grid shows one row, and the same sum is
            // written to that record's SumFeePFR.
            var w2 = Rsw1Db.Menu<PereschetNachVznos>("RSW2014_PereschetNachVznos", out main);
            AllStaff(w2, "copyRangeDDL");
            Period(w2, "Year", "Quarter", 0);
            Period(w2, "Year2", "Quarter2", 0);
            Start(w2);
            var grid = Rsw1Db.Dialog<NachVznosy>(w2);
            var row = grid.GetLogicalDescendants().OfType<DataGrid>().First().ItemsSource.Cast<RSW2014_DopFunc.SumRow>().Single();
            Assert.Equal(132m, row.SumFeePFR);               // 600 × (16 % + 6 %)
            using (var db = new pu6Entities())
                Assert.Equal(132m, db.FormsRSW2014_1_Razd_6_1.Single(x => x.Quarter == 3).SumFeePFR);
        }

        [AvaloniaFact]
        public void AdditionallyChargedSumsAreWrittenToSection66()
        {
            Rsw1Db.Create();
            var q3 = Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            var q6 = Rsw1Db.AddIndSved("Иванов", 6, 10m, 20m, 30m);
            var korr = Rsw1Db.AddIndSved("Иванов", 6, 100m, 200m, 400m, typeInfo: 2);
            using (var db = new pu6Entities())
            {
                // Seeds the first quarter with 132 already charged (600 × 22 %) and a corrective
                // record (TypeInfo 2), filed in the code-6 quarter for 2014 code 3, with a base of
                // 700 and 154 charged.
                db.FormsRSW2014_1_Razd_6_1.Find(q3.ID).SumFeePFR = 132m;
                var k = db.FormsRSW2014_1_Razd_6_1.Find(korr.ID);
                k.SumFeePFR = 154m; k.YearKorr = 2014; k.QuarterKorr = 3;
                db.SaveChanges();
            }
            // Runs for the code-6 reporting quarter against corrected period code 3; the single
            // 6.6 row hangs on the code-6 record and holds the extra charge, 154 − 132 = 22, with
            // the corrected quarter 3.
            var w = Rsw1Db.Menu<RaschDonachSum>("RSW2014_RaschDonachSum", out _);
            AllStaff(w, "copyRangeDDL2");
            Period(w, "Year", "Quarter", 1);
            Period(w, "Year2", "Quarter2", 0);
            Start(w);
            Assert.Equal("Записано строк раздела 6.6: 1", Rsw1Db.Message(w));
            using (var db = new pu6Entities())
            {
                var r66 = db.FormsRSW2014_1_Razd_6_6.Single();
                Assert.Equal(q6.ID, r66.FormsRSW2014_1_Razd_6_1_ID);
                Assert.Equal(22m, r66.SumFeePFR_D);
                Assert.Equal((byte?)3, r66.AccountPeriodQuarter);
            }
        }

        [AvaloniaFact]
        public void ServicePeriodsAreCheckedCopiedAndShown()
        {
            Rsw1Db.Create();
            var q3 = Rsw1Db.AddIndSved("Иванов", 3, 1m, 1m, 1m);
            var q6 = Rsw1Db.AddIndSved("Иванов", 6, 1m, 1m, 1m);
            Rsw1Db.AddIndSved("Сидорова", 6, 1m, 1m, 1m);
            RSW2014_Stat.Action = "edit"; RSW2014_Stat.IndSvedID = q3.ID;     // the first quarter's record: its 6.8 periods
            // The service-period window is reached through the section 6 window's StajBtn command;
            // the first-quarter record gets one period, 1 January to 31 March 2014, and the two
            // code-6 records get none.
            var w6 = new PU.Views.FormsRSW1_2014.Razd_6.RSW2014_6();
            w6.Show();
            Rsw1Db.Run(((PU.ViewModels.FormsRSW1_2014.RSW2014_6ViewModel)w6.DataContext).StajBtn);
            PU.Tests.Rsw2Rw3Spw2Szv6.Rsw2Rw3Spw2Szv6Db.AddPeriod(w6, 1, new DateTime(2014, 1, 1), new DateTime(2014, 3, 31)).Close();

            // With no periods on either code-6 record, the check for that quarter names both
            // employees in its message.
            var check = Rsw1Db.Menu<ProverkaNalStaj>("RSW2014_ProverkaNalStaj", out _);
            Period(check, "Year", "Quarter", 1);
            Start(check);
            string text = Rsw1Db.Message(check);
            Assert.Contains("Иванов Иван Иванович", text);
            Assert.Contains("Сидорова Анна Иванович", text);

            // The copy window's combo boxes are found by position: the first gets index 2, the
            // third the year 2014, and the fourth quarter index 1.
            var copy = Rsw1Db.Menu<CopyStaj>("RSW2014_CopyStaj", out _);
            var combos = copy.GetLogicalDescendants().OfType<ComboBox>().ToList();
            combos[0].SelectedIndex = 2;
            combos[2].SelectedItem = "2014";
            Dispatcher.UIThread.RunJobs();
            combos[3].SelectedIndex = 1;
            copy.GetLogicalDescendants().OfType<RadioButton>().ElementAt(1).IsChecked = true;   // from the previous reporting period
            Start(copy, copy.GetLogicalDescendants().OfType<Button>().First(x => x.Content as string == "Начать"));
            Assert.Equal("Записи о стаже скопированы в формы: 1", Rsw1Db.Message(copy));
            // Only Ivanov had a period in the previous quarter, so one form receives it: its
            // StajOsn row keeps the end date of 31 March and brings one StajLgot row with it.
            using (var db = new pu6Entities())
            {
                var s6 = db.StajOsn.Single(x => x.FormsRSW2014_1_Razd_6_1_ID == q6.ID);
                Assert.Equal(new DateTime(2014, 3, 31), s6.DateEnd);
                Assert.Single(db.StajLgot.Where(x => x.StajOsnID == s6.ID));
            }

            // Viewing periods for the code-6 quarter then lists just the one employee who has a
            // copied period.
            var view = Rsw1Db.Menu<ProsmotrStaj>("RSW2014_ProsmotrStaj", out _);
            AllStaff(view, "copyRangeDDL");
            Period(view, "Year", "Quarter", 1);
            Start(view);
            var grid = Rsw1Db.Dialog<ProsmotrStajGrid>(view);
            var row = grid.GetLogicalDescendants().OfType<DataGrid>().First().ItemsSource.Cast<RSW2014_DopFunc.StajRow>().Single();
            Assert.Equal("Иванов Иван Иванович", row.FIO);
        }

        [AvaloniaFact]
        public void PaymentsAreListedWithEarlierOnesOnRequest()
        {
            Rsw1Db.Create();
            // Ivanov has only a code-3 record (600) and Sidorova only a code-6 record (60), so the
            // plain list for code 6 holds Sidorova's 60 alone.
            Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            Rsw1Db.AddIndSved("Сидорова", 6, 10m, 20m, 30m);
            var w = Rsw1Db.Menu<ProsmotrVyplat>("RSW2014_ProsmotrVyplat", out _);
            AllStaff(w, "copyRangeDDL");
            Period(w, "Year", "Quarter", 1);
            Period(w, "Year2", "Quarter2", 0);                  // the second group names no period of this list
            Start(w);
            var rows = Rsw1Db.Dialog<NachVznosy>(w).GetLogicalDescendants().OfType<DataGrid>().First().ItemsSource.Cast<RSW2014_DopFunc.SumRow>().ToList();
            Assert.Equal(60m, rows.Single().Base);

            // With the window's first check box ticked, the second run adds the earlier record,
            // listing Ivanov's 600 before Sidorova's 60.
            w.GetLogicalDescendants().OfType<CheckBox>().First().IsChecked = true;
            Start(w);
            rows = Rsw1Db.Dialog<NachVznosy>(w).GetLogicalDescendants().OfType<DataGrid>().First().ItemsSource.Cast<RSW2014_DopFunc.SumRow>().ToList();
            Assert.Equal(new[] { 600m, 60m }, rows.Select(x => x.Base));
        }

        [AvaloniaFact]
        public void IndividualDataAreCopiedToAnotherPeriodAndDeleted()
        {
            Rsw1Db.Create();
            Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            Rsw1Db.AddIndSved("Сидорова", 3, 10m, 20m, 30m);
            // Copies both code-3 records (Year2/Quarter2, index 0) into the code-6 quarter
            // (Year3/Quarter3, index 1).
            var copy = Rsw1Db.Menu<RSW2014_6_Copy>("RSW2014_6_Copy", out _);
            Period(copy, "Year2", "Quarter2", 0);
            Period(copy, "Year3", "Quarter3", 1);
            // The click is raised without running the dispatcher; WaitFor then pumps jobs every 50
            // ms for up to 300 rounds, about 15 seconds, until a message box appears over the copy
            // window.
            copy.FindControl<Button>("startBtn").RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            var wait = copy.OwnedWindows.OfType<RSW2014_6_Copy_Wait>().Single();      // shown while the copy runs
            Rsw1Db.WaitFor(() => copy.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any());
            Assert.Equal("Скопировано записей: 2", Rsw1Db.Message(copy));
            // The wait window's counter is read from the three text blocks that follow the
            // "Обработано записей " label: 2 of 2 processed.
            Assert.Equal(new[] { "2", "из", "2" }, wait.GetLogicalDescendants().OfType<TextBlock>().Select(x => x.Text)
                .SkipWhile(x => x != "Обработано записей ").Skip(1).Take(3));
            using (var db = new pu6Entities())
                Assert.Equal(2, db.FormsRSW2014_1_Razd_6_4.Count(x => x.FormsRSW2014_1_Razd_6_1.Quarter == 6));
            Start(copy);                                    // a second run finds the records there already
            Rsw1Db.WaitFor(() => copy.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any());
            Assert.Equal("Скопировано записей: 0", Rsw1Db.Message(copy));

            // Deleting the code-3 records removes both of them and their 6.4 rows, which leaves
            // only the two copies in quarter 6.
            var del = Rsw1Db.Menu<DeleteIndSved>("RSW2014_DeleteIndSved", out _);
            Period(del, "Year", "Quarter", 0);
            Start(del);
            Rsw1Db.Message(del);                           // «Удалить …?» — yes
            Assert.Equal("Удалено записей: 2", Rsw1Db.Message(del));
            using (var db = new pu6Entities())
            {
                Assert.Equal(new byte[] { 6, 6 }, db.FormsRSW2014_1_Razd_6_1.Select(x => x.Quarter).ToArray());
                Assert.Equal(2, db.FormsRSW2014_1_Razd_6_4.Count());
            }
        }
    }
}
