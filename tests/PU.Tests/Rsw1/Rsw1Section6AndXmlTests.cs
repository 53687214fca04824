/*
 * Drives the RSW-1 2014 screens headlessly from start to finish. Each test rebuilds the database
 * with Rsw1Db.Create and seeds rows directly through pu6Entities. It then opens the list from the
 * menu and walks its dialogs: Rsw1Db.Run invokes a command and Rsw1Db.Dialog fetches the window it
 * opened, owned by the given parent. Assertions check the view models first and then the stored
 * rows, read through a fresh context after the UI has saved. ListWithForm inserts the form and
 * selects it, so a test must seed its individual data before calling it. All tests share the "PU
 * database" collection, so xUnit runs them one at a time against the same store.
 */
using System.IO;
using System.Linq;
using System.Text;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.ViewModels.FormsRSW1_2014;
using PU.Views.FormsRSW1_2014;
using PU.Views.FormsRSW1_2014.Razd_6;
using Xunit;

namespace PU.Tests.Rsw1
{
    [Collection("PU database")]
    public class Rsw1Section6AndXmlTests
    {
        /// <summary>A 2014 first-quarter form in the list, selected.</summary>
        private static RSW2014_List ListWithForm(out RSW2014_ListViewModel vm)
        {
            // The form row is written and its context disposed before the menu opens, so the list
            // loads it from storage: year 2014, Quarter 3, correction 0, under the current insurer
            // Options.InsID.
            using (var db = new pu6Entities())
            {
                db.FormsRSW2014_1_1.Add(new FormsRSW2014_1_1 { InsurerID = Options.InsID, Year = 2014, Quarter = 3, CorrectionNum = 0, ConfirmType = 1 });
                db.SaveChanges();
            }
            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            vm = list.vm;
            // Single() throws unless this is the only form, which holds because every test starts
            // from a freshly created database.
            vm.Table1_Selected = vm.Table1.Single();
            return list;
        }

        [AvaloniaFact]
        public void IndividualDataWithSubsectionsAreSavedAndShownAgain()
        {
            Rsw1Db.Create();
            // This MROT row gives 2014 a limit base of 624000, which the 6.4 editor shows further
            // down.
            using (var db0 = new pu6Entities()) { db0.MROT.Add(new MROT { Year = 2014, NalogBase = 624000m }); db0.SaveChanges(); }
            // The returned record's ID is kept to find its 6.4 row in storage at the end.
            var ind = Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            var list = ListWithForm(out var vm);
            Assert.Equal("Иванов Иван Иванович", vm.Table2.Single().FIO);

            // the other employee: a new record from the staff table
            vm.Table3_Selected = vm.Table3.First(x => x.FIO.StartsWith("Сидорова"));
            // With a staff row selected in Table3, Edit3Btn opens a section 6 window for an
            // employee who has no record yet.
            Rsw1Db.Run(vm.Edit3Btn);
            var w6 = Rsw1Db.Dialog<RSW2014_6>(list);
            var vm6 = (RSW2014_6ViewModel)w6.DataContext;
            Assert.StartsWith("Сидорова", vm6.StaffName);
            Rsw1Db.Run(vm6.Add6_7Btn);
            var vm67 = (RSW2014_6_7_EditViewModel)Rsw1Db.Dialog<RSW2014_6_7_Edit>(w6).DataContext;
            vm67.s_1_0 = 50m;
            vm67.s_0_0 = 50m;
            Rsw1Db.Run(vm67.SaveBtn);
            // Sum_1 is formatted under the current culture, so a comma separator is normalised
            // before comparing.
            Assert.Equal("50.00", vm6.Table6_7.Single().Sum_1.Replace(",", "."));
            Rsw1Db.Run(vm6.Add6_6Btn);
            var vm66 = (RSW2014_6_6_EditViewModel)Rsw1Db.Dialog<RSW2014_6_6_Edit>(w6).DataContext;
            // The year is chosen by its index in YearsList, so the test does not depend on how the
            // list is ordered.
            vm66.YearSelInd = vm66.YearsList.IndexOf("2013");
            vm66.PeriodSelInd = 0;
            vm66.SumFeePFR_D = 12.5m;
            Rsw1Db.Run(vm66.SaveBtn);
            Assert.Single(vm6.Table6_6);
            // The main contribution is set on the view model just before saving; the database
            // check at the end expects 132.
            vm6.SumFeePFR = 132m;
            Rsw1Db.Run(vm6.SaveBtn);
            // Table2 now holds the new Sidorova record alongside the seeded Ivanov one.
            Assert.Equal(2, vm.Table2.Count);

            // the first employee's record: its 6.4 row is changed in the 6.4 editor
            vm.Table2_Selected = vm.Table2.First(x => x.FIO.StartsWith("Иванов"));
            Rsw1Db.Run(vm.Edit2Btn);
            w6 = Rsw1Db.Dialog<RSW2014_6>(list);
            vm6 = (RSW2014_6ViewModel)w6.DataContext;
            Assert.Equal("НР", vm6.Table6_4.Single().PlatCategory);
            // The only 6.4 row must be selected by index before Edit6_4Btn, which edits the
            // selected row.
            vm6.Table6_4Index = 0;
            Rsw1Db.Run(vm6.Edit6_4Btn);
            var w64 = Rsw1Db.Dialog<RSW2014_6_4_Edit>(w6);
            var vm64 = (RSW2014_6_4_EditViewModel)w64.DataContext;
            Assert.Contains("624000", vm64.PredBaseText);       // the limit base of the record's year
            // The header is located by grid column 2 and the colhead class; Single fails if the
            // layout gains or loses such a cell.
            Assert.Equal("База не свыше предельной", w64.GetLogicalDescendants().OfType<TextBlock>().Single(x => Grid.GetColumn(x) == 2 && x.Classes.Contains("colhead")).Text);
            vm64.s_1_0 = 1000m;
            Rsw1Db.Run(vm64.SaveBtn);
            // Only s_1_0 was changed to 1000, yet the row's Base reads 1500 and SumGPD 0.
            // decimal.Parse uses the current culture, so formatting does not affect the
            // comparison.
            Assert.Equal((1500m, 0m), (decimal.Parse(vm6.Table6_4.Single().Base), decimal.Parse(vm6.Table6_4.Single().SumGPD)));
            Rsw1Db.Run(vm6.SaveBtn);

            // A new context reads what the two SaveBtn runs stored, independent of the objects the
            // windows still hold.
            using var db = new pu6Entities();
            Assert.Equal(1000m, db.FormsRSW2014_1_Razd_6_4.Single(x => x.FormsRSW2014_1_Razd_6_1_ID == ind.ID).s_1_0);
            var sid = db.FormsRSW2014_1_Razd_6_1.Single(x => x.Staff.LastName == "Сидорова");
            Assert.Equal(132m, sid.SumFeePFR);
            Assert.Equal(50m, db.FormsRSW2014_1_Razd_6_7.Single(x => x.FormsRSW2014_1_Razd_6_1_ID == sid.ID).s_1_0);
            Assert.Equal(12.5m, db.FormsRSW2014_1_Razd_6_6.Single(x => x.FormsRSW2014_1_Razd_6_1_ID == sid.ID).SumFeePFR_D);
        }

        [AvaloniaFact]
        public void NewIndividualDataTakeTheEmployeeAndPayerCategoryFromTheDictionaries()
        {
            Rsw1Db.Create();
            var list = ListWithForm(out var vm);
            // Add2Btn starts a record with no employee; one is chosen through the staff dictionary
            // window.
            Rsw1Db.Run(vm.Add2Btn);
            var w6 = Rsw1Db.Dialog<RSW2014_6>(list);
            var vm6 = (RSW2014_6ViewModel)w6.DataContext;
            Rsw1Db.Run(vm6.SelectStaffBtn);
            var staffFrm = Rsw1Db.Dialog<PU.Views.StaffFrm>(w6);
            staffFrm.vm.SelectedFile = staffFrm.vm.StaffGrid.First(x => x.FIO.StartsWith("Сидорова"));
            Rsw1Db.Run(staffFrm.vm.SelectBtnClick);
            Assert.StartsWith("Сидорова", vm6.StaffName);

            Rsw1Db.Run(vm6.Add6_4Btn);
            var w64 = Rsw1Db.Dialog<RSW2014_6_4_Edit>(w6);
            var vm64 = (RSW2014_6_4_EditViewModel)w64.DataContext;
            Rsw1Db.Run(vm64.SelectCategoryBtn);
            var cat = Rsw1Db.Dialog<PU.Views.Dictionaries.PlatCategoryFrm>(w64);
            // The period choice is set before the grid is searched for the НР row.
            cat.vm.ComboxItem = 3;   // «Расчетный период с 2010 года»
            cat.vm.SelectedItemGrid = cat.vm.ItemsGrid.First(x => x.Code == "НР");
            Rsw1Db.Run(cat.vm.SaveBtn);
            vm64.s_1_0 = 700m;
            Rsw1Db.Run(vm64.SaveBtn);
            Assert.Equal("НР", vm6.Table6_4.Single().PlatCategory);
            Rsw1Db.Run(vm6.SaveBtn);

            Assert.StartsWith("Сидорова", vm.Table2.Single().FIO);
            using var db = new pu6Entities();
            // Single() over the whole table works because this test creates the only 6.4 row.
            Assert.Equal(700m, db.FormsRSW2014_1_Razd_6_4.Single().s_1_0);
        }

        [AvaloniaFact]
        public void IndividualDataRulesRefuseMissingStaffDuplicatesAndMissingCorrectedPeriod()
        {
            Rsw1Db.Create();
            Rsw1Db.AddIndSved("Иванов", 3, 1m, 1m, 1m);
            var list = ListWithForm(out var vm);
            Rsw1Db.Run(vm.Add2Btn);
            var vm6 = (RSW2014_6ViewModel)Rsw1Db.Dialog<RSW2014_6>(list).DataContext;
            // Save() returns an error text, or null on success; here no employee has been chosen
            // yet.
            Assert.Equal("Не выбран сотрудник", vm6.Save());

            vm.Table3_Selected = vm.Table3.First(x => x.FIO.StartsWith("Иванов"));
            // The window is built directly rather than through a list command, so these static
            // fields are its only input: an add, no existing record, and Ivanov, who already has
            // one.
            RSW2014_Stat.Action = "add"; RSW2014_Stat.IndSvedID = 0; RSW2014_Stat.StaffID = vm.Table3_Selected.ID;
            var w = new RSW2014_6();
            vm6 = (RSW2014_6ViewModel)w.DataContext;
            Assert.StartsWith("Дублирование записи", vm6.Save());
            // Switching to type index 1 replaces the duplicate refusal with a demand for the
            // corrected period. Once YearKorr and the quarter are set, Save succeeds for the same
            // employee.
            vm6.TypeInfoSelInd = 1;
            Assert.StartsWith("Для корректирующих", vm6.Save());
            vm6.YearKorr = 2014; vm6.QuarterKorrSelInd = 1;
            Assert.Null(vm6.Save());
        }

        [AvaloniaFact]
        public void PacksAreFormedStoredAndWrittenAsXml()
        {
            Rsw1Db.Create();
            Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            Rsw1Db.AddIndSved("Сидорова", 3, 10m, 20m, 30m);
            var list = ListWithForm(out var vm);
            vm.Table2_Selected = vm.Table2.First(x => x.FIO.StartsWith("Иванов"));   // a 6.8 period from the record's window
            Rsw1Db.Run(vm.Edit2Btn);
            var w6 = Rsw1Db.Dialog<RSW2014_6>(list);
            // StajBtn opens the record's service-period list; the shared RSW-2 helper adds period
            // 1 covering 1 Feb–31 Mar 2014 and closes its window.
            Rsw1Db.Run(((RSW2014_6ViewModel)w6.DataContext).StajBtn);
            PU.Tests.Rsw2Rw3Spw2Szv6.Rsw2Rw3Spw2Szv6Db.AddPeriod(w6, 1, new System.DateTime(2014, 2, 1), new System.DateTime(2014, 3, 31)).Close();
            // The section 6 window is closed before the pack dialog is opened from the list.
            w6.Close();
            Rsw1Db.Run(vm.CreateXML);
            var pack = Rsw1Db.Dialog<CreateXmlPack_RSW2014>(list);
            var pvm = (CreateXmlPack_RSW2014ViewModel)pack.DataContext;
            pvm.Year_Sel = pvm.Year_Items.First(x => x.Drop == "2014");
            pvm.Quarter_Sel = pvm.Quarter_Items.First(x => x.ID == 3);
            pvm.switchStaffListDDL_Ind = 0;
            pvm.TypeInfoDDL_Ind = 0;
            pvm.includeRSW2014_1 = true;
            pvm.createRazd_2_5 = true;
            // updateRSWListBtn loads the forms matching the chosen year and quarter; exactly one
            // is expected.
            Rsw1Db.Run(pvm.updateRSWListBtn);
            pvm.SelectedRSWForm = pvm.RSWFormsGrid.Single();
            Rsw1Db.Run(pvm.startBtn);
            // startBtn forms the packs asynchronously; WaitFor returns once the start button is
            // enabled again.
            Rsw1Db.WaitFor(() => pvm.IsStartEnabled);
            string msgs = "";
            while (pack.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any()) msgs += Rsw1Db.Message(pack) + "\n";
            Assert.Equal("Пачки сформированы\n", msgs);

            Rsw1Db.Run(pvm.viewPacksBtn);
            var packs = Rsw1Db.Dialog<rsw2014packs>(pack);
            var kvm = (rsw2014packsViewModel)packs.DataContext;
            kvm.SelectedTable = kvm.packsGrid.Single(x => x.type == "ПФР");
            Assert.Equal(2, kvm.SelectedTable.cntStaff);
            Assert.Equal(2, kvm.staffGrid.Count);
            // SaveTicked writes the selected pack into Rsw1Db.Dir and returns the written paths.
            var files = kvm.SaveTicked(Rsw1Db.Dir);
            // On .NET the 1251 code page exists only after this provider is registered; the pack
            // file is read in that encoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string xml = File.ReadAllText(files.Single(), Encoding.GetEncoding(1251));
            Assert.Contains("ФайлПФР", xml);
            Assert.Contains("СИДОРОВА", xml.ToUpper());
            Assert.Contains("112-233-445", xml);
            // The expected date uses ToShortDateString, so the check follows whatever culture the
            // test runs under.
            Assert.Contains("<ДатаНачалаПериода>" + new System.DateTime(2014, 2, 1).ToShortDateString() + "</ДатаНачалаПериода>", xml);

            // section 2.5 of the form lists the pack
            Rsw1Db.Run(vm.List2_5Btn);
            var l25 = (RSW2014_2_5_ListViewModel)Rsw1Db.Dialog<PU.Views.FormsRSW1_2014.Razd_2.RSW2014_2_5_List>(list).DataContext;
            // Col_4 of the one 2.5 row equals the two employees counted in the pack.
            Assert.Equal(2, l25.Table1.Single().Col_4);
        }

        [AvaloniaFact]
        public void FormAndSection21AreFilledFromIndividualData()
        {
            Rsw1Db.Create();
            Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            Rsw1Db.AddIndSved("Сидорова", 3, 10m, 20m, 30m);
            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            var vm = list.vm;
            // No form is inserted here; FillBtn creates the form from the two seeded records.
            Rsw1Db.Run(vm.FillBtn);
            var fvm = (RSW2014_FillingViewModel)Rsw1Db.Dialog<RSW2014_Filling>(list).DataContext;
            fvm.YearSelInd = fvm.YearsList.IndexOf("2014");
            fvm.QuarterSelInd = 0;
            Rsw1Db.Run(fvm.StartBtn);
            // The filling window stays open with a notice, which is dismissed before the list is
            // checked.
            Rsw1Db.Message(Rsw1Db.Dialog<RSW2014_Filling>(list));
            Assert.Equal(2014, vm.Table1.Single().Year);

            vm.Table1_Selected = vm.Table1.Single();
            Rsw1Db.Run(vm.EditBtn);
            var edit = Rsw1Db.Dialog<RSW2014_Edit>(list);
            var evm = (RSW2014_EditViewModel)edit.DataContext;
            var row = evm.Table2_1.Single();
            Assert.Equal("01", row.TariffCode);
            // 660 is the sum of the six seeded amounts: Ivanov's 600 plus Sidorova's 60. At 22 %,
            // that gives 145.20 formatted as N2.
            Assert.Equal((660m * 0.22m).ToString("N2"), row.OPSLessBase);

            // the 2.1 filling of the open form gives the same row
            Rsw1Db.Run(evm.Recalc2_1Btn);
            var f21 = (RSW2014_2_1_FillingViewModel)Rsw1Db.Dialog<PU.Views.FormsRSW1_2014.Razd_2.RSW2014_2_1_Filling>(edit).DataContext;
            Rsw1Db.Run(f21.StartBtn);
            Assert.Equal(row.OPSLessBase, evm.Table2_1.Single().OPSLessBase);
            using var db = new pu6Entities();
            var r21 = db.FormsRSW2014_1_Razd_2_1.Single();
            // 660 × 5.1 % = 33.66 is the OMS figure; payments and base are both 660 because
            // neither person exceeds the limit.
            Assert.Equal((660m, 660m, 33.66m), (r21.s_200_0, r21.s_204_0, r21.s_215_0));   // payments, base, OMS 5.1 %
            // This value equals the two seeded employees.
            Assert.Equal(2, r21.s_207_0);

            // with no individual data for the period nothing is filled
            fvm.QuarterSelInd = 1;
            // Fill() is called directly on the still-open view model; quarter index 1 has no
            // seeded records, so it returns a refusal.
            Assert.StartsWith("За выбранный период нет индивидуальных сведений", fvm.Fill());
        }

        [AvaloniaFact]
        public void Section21FilledAgainInTheOpenFormIsSavedOnce()
        {
            Rsw1Db.Create();
            Rsw1Db.AddIndSved("Иванов", 3, 100m, 200m, 300m);
            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            var vm = list.vm;
            Rsw1Db.Run(vm.FillBtn);
            var fvm = (RSW2014_FillingViewModel)Rsw1Db.Dialog<RSW2014_Filling>(list).DataContext;
            fvm.YearSelInd = fvm.YearsList.IndexOf("2014");
            fvm.QuarterSelInd = 0;
            Rsw1Db.Run(fvm.StartBtn);
            Rsw1Db.Message(Rsw1Db.Dialog<RSW2014_Filling>(list));

            vm.Table1_Selected = vm.Table1.Single();
            Rsw1Db.Run(vm.EditBtn);
            var edit = Rsw1Db.Dialog<RSW2014_Edit>(list);
            var evm = (RSW2014_EditViewModel)edit.DataContext;
            Rsw1Db.Run(evm.Recalc2_1Btn);
            Rsw1Db.Run(((RSW2014_2_1_FillingViewModel)Rsw1Db.Dialog<PU.Views.FormsRSW1_2014.Razd_2.RSW2014_2_1_Filling>(edit).DataContext).StartBtn);
            // The section is filled twice, once from the list and once in the open form. SaveBtn
            // must still leave one stored 2.1 row.
            Rsw1Db.Run(evm.SaveBtn);
            while (edit.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any()) Rsw1Db.Message(edit);

            using var db = new pu6Entities();
            // 600 is Ivanov's 100 + 200 + 300 alone; Single() fails if the refill stored a second
            // row.
            Assert.Equal(600m, db.FormsRSW2014_1_Razd_2_1.Single().s_200_0);
        }
    }
}
