/*
 * Covers SZV-6-4 forms through the headless UI. AddForm adds one for the seeded employee, with
 * TypeInfoList[type] as its type, and saves it. The tests cover saving with a service period,
 * printing, and recalculating sums against the original form. They also cover writing 2013
 * corrections into the RSW-1 pack window and its XML. The recalculation test mixes UI saves with
 * rows written directly through pu6Entities, then clears the change tracker so results are read
 * from storage.
 */
using System;
using System.Linq;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.ViewModels.Staj;
using PU.Views.FormsSZV_6_4_2013;
using PU.Views.FormsSZV_6_4_2013.DopFunc;
using Xunit;

namespace PU.Tests.Rsw2Rw3Spw2Szv6
{
    [Collection("PU database")]
    public class Szv64Tests
    {
        /// <summary>Adds an SZV-6-4 form of the employee through the list's Add; type 0 is the original.</summary>
        private static SZV_6_4_EditViewModel AddForm(SZV_6_4_List list, short year, int type, decimal fee, bool save = true)
        {
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            var edit = Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_4_Edit>(list);
            var evm = (SZV_6_4_EditViewModel)edit.DataContext;
            evm.SZV_6_4.Year = year;
            evm.SZV_6_4.Quarter = 3;
            evm.SelectedTypeInfo = evm.TypeInfoList[type];
            // The corrected period 2013, quarter 3 is set only for non-original types when save is
            // true, so save: false yields a form whose Save is refused.
            if (type > 0 && save) { evm.SZV_6_4.YearKorr = 2013; evm.SZV_6_4.QuarterKorr = 3; }
            // The payments base is five times the fee; 1600 gives the 8000 checked after
            // reopening.
            evm.SZV_6_4.s_1_0 = fee * 5;
            evm.SZV_6_4.SumFeePFR_Strah = fee;
            Rsw2Rw3Spw2Szv6Db.Run(evm.SelectPlatCat);
            Rsw2Rw3Spw2Szv6Db.PickCategory(edit);
            Rsw2Rw3Spw2Szv6Db.Run(evm.Save);
            return evm;
        }

        [AvaloniaFact]
        public void FormWithServicePeriodIsSavedShownAgainAndPrinted()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_4_List>("SZV_6_4_List");
            AddForm(list, 2013, 0, 1600m);
            Assert.Single(list.vm.Table2);

            // service period and its special condition, through the form's service-period list
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.StajBtn);
            var staj = Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_4_StajList>(list);
            // OsnAdd opens the editor for a main service period, here 1 Jul–30 Sep 2013.
            Rsw2Rw3Spw2Szv6Db.Run(staj.vm.OsnAdd);
            var osn = Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.Staj.StajOsn>(staj);
            var ovm = (StajOsnViewModel)osn.DataContext;
            ovm.Number = 1;
            ovm.DateStart = new DateTime(2013, 7, 1);
            ovm.DateEnd = new DateTime(2013, 9, 30);
            Rsw2Rw3Spw2Szv6Db.Run(ovm.SaveBtn);
            Avalonia.Headless.HeadlessWindowExtensions.CaptureRenderedFrame(staj);        // the grid shows the new period (its БЕЗР cell is empty)
            Assert.Equal(new DateTime(2013, 9, 30), staj.vm.OsnList.Single().DateEnd);
            // LgotAdd attaches a special condition to that period; its place text is the only
            // field set.
            Rsw2Rw3Spw2Szv6Db.Run(staj.vm.LgotAdd);
            var lvm = (StajLgotViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.Staj.StajLgot>(staj).DataContext;
            lvm.placeTextBox = "Цех 1";
            Rsw2Rw3Spw2Szv6Db.Run(lvm.SaveBtn);
            Assert.Single(staj.vm.LgotList);

            list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_4_List>("SZV_6_4_List");
            var vm = list.vm;
            vm.Table2_Selected = vm.Table2.Single();
            vm.EditBtn2_Click();
            var evm = (SZV_6_4_EditViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_4_Edit>(list).DataContext;
            Assert.Equal(8000m, evm.SZV_6_4.s_1_0);
            Assert.Contains("НР", evm.PlatCatButtonText);
            using (var db = new pu6Entities())
                Assert.Single(db.StajLgot.Where(x => x.StajOsnID == db.StajOsn.Single(o => o.FormsSZV_6_4_ID == evm.SZV_6_4.ID).ID));

            Rsw2Rw3Spw2Szv6Db.Run(vm.PrintBtn);
            string text = Rsw2Rw3Spw2Szv6Db.PdfText(list, "SZV_6_4_7701234567_2013_3");
            // Spaces are removed so a grouped number such as "1 600" still matches.
            Assert.Contains("1600", text.Replace(" ", ""));
            Assert.Contains("Иванов", text);
            // Slashes are turned into dots so either date style matches.
            Assert.Contains("30.09.2013", text.Replace("/", "."));
        }

        [AvaloniaFact]
        public void RecalculationGivesTheDifferenceToTheOriginalForm()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_4_List>("SZV_6_4_List");
            AddForm(list, 2013, 0, 1000m);
            AddForm(list, 2014, 1, 1500m);
            // This third form has type index 2 but no corrected period, so it is refused and the
            // table keeps two rows.
            var bad = AddForm(list, 2014, 2, 0m, save: false);
            Assert.Equal("Не указан корректируемый период.", Rsw2Rw3Spw2Szv6Db.Message(Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_4_Edit>(list)));
            Assert.Equal(2, list.vm.Table2.Count);

            Rsw2Rw3Spw2Szv6Db.Run(list.vm.RaschDonachSumBtn);
            var win = Rsw2Rw3Spw2Szv6Db.Dialog<RaschDonachSumSZV64>(list);
            win.vm.SelectedCurrentYear = 2014;
            win.vm.SelectedKorrYear = 2013;
            // With current year 2014 and corrected year 2013, the one processed form is the
            // correcting form with TypeInfoID 2. It gets 1500 − 1000 = 500 as its difference.
            Rsw2Rw3Spw2Szv6Db.Run(win.vm.StartCommand);
            Assert.Equal("Расчет завершен. Обработано форм: 1", Rsw2Rw3Spw2Szv6Db.Message(win));
            using var db = new pu6Entities();
            Assert.Equal(500m, db.FormsSZV_6_4.Single(x => x.TypeInfoID == 2).SumFeePFR_Strah_D);

            // a cancelling form takes back the whole original sum; forms already worked out are kept when asked
            db.FormsSZV_6_4.Add(new FormsSZV_6_4 { InsurerID = Options.InsID, StaffID = Rsw2Rw3Spw2Szv6Db.Staff.ID, TypeInfoID = 3, PlatCategoryID = Rsw2Rw3Spw2Szv6Db.CatID, Year = 2014, Quarter = 3, YearKorr = 2013, QuarterKorr = 3, SumFeePFR_Strah = 1500m, DateFilling = DateTime.Today });
            // Raising this form's sum to 2000 would change its difference. It still keeps 500,
            // because SkipIfAlreadySet leaves forms that already have a value.
            db.FormsSZV_6_4.Single(x => x.TypeInfoID == 2).SumFeePFR_Strah = 2000m;
            db.SaveChanges();
            win.vm.SkipIfAlreadySet = true;
            Assert.Equal(1, win.vm.Calc());
            // Clearing the tracker makes the next queries load the values Calc stored instead of
            // the entities this context already holds.
            db.ChangeTracker.Clear();
            // The cancelling form's difference is minus the original 1000, not based on its own
            // 1500.
            Assert.Equal(-1000m, db.FormsSZV_6_4.Single(x => x.TypeInfoID == 3).SumFeePFR_Strah_D);
            Assert.Equal(500m, db.FormsSZV_6_4.Single(x => x.TypeInfoID == 2).SumFeePFR_Strah_D);
        }

        [AvaloniaFact]
        public void CorrectionOf2013IsWrittenToXmlWithTheRsw1Packs()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_4_List>("SZV_6_4_List");
            AddForm(list, 2014, 1, 1500m);
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.CreateXML);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.FormsRSW1_2014.CreateXmlPack_RSW2014>(list);
            var pvm = (PU.ViewModels.FormsRSW1_2014.CreateXmlPack_RSW2014ViewModel)pack.DataContext;
            pvm.Year_Sel = pvm.Year_Items.First(x => x.Drop == "2014");
            pvm.Quarter_Sel = pvm.Quarter_Items.First(x => x.ID == 3);
            pvm.switchStaffListDDL_Ind = 0;
            // Type index 1 with RSW-1 excluded selects correcting forms only; the 2013 quarter-3
            // row of KorrPerGrid must be ticked for them to be included.
            pvm.TypeInfoDDL_Ind = 1;
            pvm.includeRSW2014_1 = false;
            pvm.KorrPerGrid.First(x => x.Year == 2013 && x.Kvartal == 3).CheckBox = true;
            Rsw2Rw3Spw2Szv6Db.Run(pvm.startBtn);
            // Packs are formed asynchronously; this loop pumps the dispatcher every 50 ms, up to
            // 300 times (about 15 s), until starting is enabled again.
            for (int i = 0; i < 300 && !pvm.IsStartEnabled; i++) { Avalonia.Threading.Dispatcher.UIThread.RunJobs(); System.Threading.Thread.Sleep(50); }
            string msgs = "";
            while (pack.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any()) msgs += Rsw2Rw3Spw2Szv6Db.Message(pack) + "\n";
            Assert.Equal("Пачки сформированы\n", msgs);
            Rsw2Rw3Spw2Szv6Db.Run(pvm.viewPacksBtn);
            var kvm = (PU.ViewModels.rsw2014packsViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.FormsRSW1_2014.rsw2014packs>(pack).DataContext;
            // Only one pack is formed, and it is of the SZV-6-4 type.
            Assert.Equal("СЗВ-6-4", kvm.packsGrid.Single().type);
            var doc = System.Xml.Linq.XDocument.Load(kvm.SaveTicked(Rsw2Rw3Spw2Szv6Db.Dir).Single());
            System.Xml.Linq.XNamespace ns = "http://schema.pfr.ru";
            var sv = doc.Descendants(ns + "СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ").Single();
            Assert.Equal("ИВАНОВ", sv.Descendants(ns + "Фамилия").Single().Value);
            Assert.Equal("2013", doc.Descendants(ns + "КорректируемыйОтчетныйПериод").First().Element(ns + "Год").Value);
            // The corrected contribution of 1500 is written with two decimals.
            Assert.Equal("1500.00", doc.Descendants(ns + "СуммаВзносовНаСтраховую").First().Element(ns + "Начислено").Value);
        }

        [AvaloniaFact]
        public void EmployeeWithNoMiddleNameIsWrittenToXml()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            // The employee's middle name is cleared in storage before the form is added.
            using (var db = new pu6Entities()) { db.Staff.Single().MiddleName = null; db.SaveChanges(); }
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_4_List>("SZV_6_4_List");
            AddForm(list, 2014, 1, 1500m);
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.CreateXML);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.FormsRSW1_2014.CreateXmlPack_RSW2014>(list);
            var pvm = (PU.ViewModels.FormsRSW1_2014.CreateXmlPack_RSW2014ViewModel)pack.DataContext;
            pvm.Year_Sel = pvm.Year_Items.First(x => x.Drop == "2014");
            pvm.Quarter_Sel = pvm.Quarter_Items.First(x => x.ID == 3);
            pvm.switchStaffListDDL_Ind = 0;
            pvm.TypeInfoDDL_Ind = 1;
            pvm.includeRSW2014_1 = false;
            pvm.KorrPerGrid.First(x => x.Year == 2013 && x.Kvartal == 3).CheckBox = true;
            Rsw2Rw3Spw2Szv6Db.Run(pvm.startBtn);
            for (int i = 0; i < 300 && !pvm.IsStartEnabled; i++) { Avalonia.Threading.Dispatcher.UIThread.RunJobs(); System.Threading.Thread.Sleep(50); }
            string msgs = "";
            while (pack.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any()) msgs += Rsw2Rw3Spw2Szv6Db.Message(pack) + "\n";
            Assert.Equal("Пачки сформированы\n", msgs);
            Rsw2Rw3Spw2Szv6Db.Run(pvm.viewPacksBtn);
            var kvm = (PU.ViewModels.rsw2014packsViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.FormsRSW1_2014.rsw2014packs>(pack).DataContext;
            var doc = System.Xml.Linq.XDocument.Load(kvm.SaveTicked(Rsw2Rw3Spw2Szv6Db.Dir).Single());
            System.Xml.Linq.XNamespace ns = "http://schema.pfr.ru";
            var fio = doc.Descendants(ns + "ФИО").Single();
            // A missing middle name is still written as an empty Отчество element alongside the
            // uppercased surname and first name.
            Assert.Equal(("ИВАНОВ", "ИВАН", ""), (fio.Element(ns + "Фамилия").Value, fio.Element(ns + "Имя").Value, fio.Element(ns + "Отчество").Value));
        }
    }
}
