/*
 * Fills each section of an EFS-1 pack through its nested editor windows: OSS, DSV, DNP, insurance
 * periods and pay. It then checks what is saved, reloaded, written to XML and printed. Each test
 * makes a pack with EfsPackTests.NewPack and selects the section's tab on the pack window. It then
 * opens the section editor, whose own dialogs add the child rows. Employees are picked the same
 * way as in AddTdRecord: FormsOptions.StaffID is set, the staff window is closed and the
 * dispatcher jobs are run.
 */
using System;
using System.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsEFS.Oss;
using Xunit;

namespace PU.Tests.Efs
{
    [Collection("PU database")]
    public class EfsSectionTests
    {
        [AvaloniaFact]
        public void OssWithActivityAndExaminationsIsSavedAndReopened()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;                       // the OSS tab, where its buttons are
            EfsDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = EfsDb.Dialog<EFS_OSS_Edit>(list);
            var oss = ossWnd.vm;
            // Average headcount and the examinations' total; both are checked again after
            // reopening.
            oss.OSS.CountSr = 12;
            oss.RPO.CountAll = 12;
            // addOved opens the activity editor, owned by the OSS window.
            EfsDb.Run(oss.addOved);
            var ved = (OVED_EditViewModel)EfsDb.Dialog<OVED_Edit>(ossWnd).DataContext;
            ved.okwedDDL = "62.01";
            ved.okwedTextBox = "Разработка программного обеспечения";
            ved.depTextBox = "Основное";
            // The tariff works as a percentage of the amounts: 1000 at 0.2 gives 2, which is the
            // IsFromStart checked on reopening.
            ved.tarifSpinEditor = 0.2m;
            ved.FromStart = 1000m;
            EfsDb.Run(ved.saveBtn);
            // Saving the activity adds it to the OSS window's list.
            Assert.Single(oss.VedList);
            EfsDb.Run(oss.addIsv);
            var isv = (ISV_EditViewModel)EfsDb.Dialog<ISV_Edit>(ossWnd).DataContext;
            // The separate unit's number, INN and OKVED code. Its base and discount reach the XML
            // with two decimals.
            isv.regnumBox = "087-001-000001";
            isv.innTextBox = "7700000001";
            isv.okwedDDL = "62";
            isv.FromStartRab = 43250.50m;
            isv.discSpinEditor = 5m;
            EfsDb.Run(isv.saveBtn);
            // The section save stores the OSS record together with its activity and its unit.
            EfsDb.Run(oss.SaveBtn);

            Assert.Single(list.vm.OssGrid);
            list.vm.OssGrid_Selected = list.vm.OssGrid.Single();
            EfsDb.Run(list.vm.EFS_OSS_EditFrm);
            // Reopening goes through the grid selection, and the editor shows the stored counts
            // and activity.
            var again = EfsDb.Dialog<EFS_OSS_Edit>(list).vm;
            Assert.Equal(12, again.OSS.CountSr);
            Assert.Equal(12, again.RPO.CountAll);
            Assert.Equal("62.01", again.VedList.Single().OKWED);
            Assert.Equal(2m, again.VedList.Single().IsFromStart);
            // The reopened editor is closed unsaved before the XML is written.
            EfsDb.Dialog<EFS_OSS_Edit>(list).Close();

            // The XML is written from Table7. The ВЭД element's first child holds the code, and
            // the ИСВ base and discount come out as 43250.50 and 5.00.
            var doc = EfsDb.WriteXml(list, "Table7");
            var ossEl = doc.Descendants().Single(x => x.Name.LocalName == "ОСС");
            Assert.Equal("62.01", ossEl.Elements().Single(x => x.Name.LocalName == "ВЭД").Elements().First().Value);
            var isvEl = ossEl.Elements().Single(x => x.Name.LocalName == "ИСВ");
            Assert.Equal("43250.50", isvEl.Elements().Single(x => x.Name.LocalName == "База").Elements().First().Value);
            Assert.Equal("5.00", isvEl.Elements().Single(x => x.Name.LocalName == "Скидка").Value);
        }
        [AvaloniaFact]
        public void OssSeparateUnitDiscountSetBackToZeroIsWritten()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            EfsDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = EfsDb.Dialog<EFS_OSS_Edit>(list);
            // Only the headcount and one separate unit are filled, with no activity.
            ossWnd.vm.OSS.CountSr = 12;
            EfsDb.Run(ossWnd.vm.addIsv);
            var isv = (ISV_EditViewModel)EfsDb.Dialog<ISV_Edit>(ossWnd).DataContext;
            isv.regnumBox = "087-001-000001";
            isv.innTextBox = "7700000001";
            isv.okwedDDL = "62";
            isv.discSpinEditor = 5m;
            EfsDb.Run(isv.saveBtn);
            Assert.Single(ossWnd.vm.IsvList);
            EfsDb.Run(ossWnd.vm.SaveBtn);

            list.vm.OssGrid_Selected = list.vm.OssGrid.Single();
            EfsDb.Run(list.vm.EFS_OSS_EditFrm);
            ossWnd = EfsDb.Dialog<EFS_OSS_Edit>(list);
            // Reopening the unit goes through SelectedIsv and editIsv.
            ossWnd.vm.SelectedIsv = ossWnd.vm.IsvList.Single();
            EfsDb.Run(ossWnd.vm.editIsv);
            isv = (ISV_EditViewModel)EfsDb.Dialog<ISV_Edit>(ossWnd).DataContext;
            // The reopened unit editor shows the stored discount of 5.
            Assert.Equal(5m, isv.discSpinEditor);
            isv.discSpinEditor = 0m;                           // the discount is taken back
            EfsDb.Run(isv.saveBtn);
            EfsDb.Run(ossWnd.vm.SaveBtn);

            var doc = EfsDb.WriteXml(list, "Table7");
            var isvEl = doc.Descendants().Single(x => x.Name.LocalName == "ИСВ");
            // A discount set back to zero is still written, as 0.00, rather than left out.
            Assert.Equal("0.00", isvEl.Elements().Single(x => x.Name.LocalName == "Скидка").Value);
        }
        [AvaloniaFact]
        public void OssActivityContributionFollowsEveryMonthAmount()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            EfsDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = EfsDb.Dialog<EFS_OSS_Edit>(list);
            EfsDb.Run(ossWnd.vm.addOved);
            var ved = (OVED_EditViewModel)EfsDb.Dialog<OVED_Edit>(ossWnd).DataContext;
            ved.okwedDDL = "62.01";
            ved.okwedTextBox = "Разработка программного обеспечения";
            ved.depTextBox = "Основное";
            ved.tarifSpinEditor = 0.2m;
            ved.FromStart = 1000m;
            ved.First = 500m;                              // typed after the tariff and the year's amount
            EfsDb.Run(ved.saveBtn);
            // 500 at the 0.2 tariff gives 1, so IsFirst follows the month amount even when that
            // amount is typed last.
            Assert.Equal(1m, ossWnd.vm.VedList.Single().IsFirst);
        }

        [AvaloniaFact]
        public void OssActivityTakesOkvedCodeOfTheNewDatabase()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            EfsDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = EfsDb.Dialog<EFS_OSS_Edit>(list);
            EfsDb.Run(ossWnd.vm.addOved);
            var vedWnd = EfsDb.Dialog<OVED_Edit>(ossWnd);
            var ved = (OVED_EditViewModel)vedWnd.DataContext;
            // okwedBtn opens the OKVED picker over the activity editor.
            EfsDb.Run(ved.okwedBtn);
            var pick = EfsDb.Dialog<PU.Views.Dictionaries.Diction3>(vedWnd);
            // Code 62 comes from the dictionary rows the created database holds.
            pick.vm.SelectedNodes = pick.vm.Dic3.Single(x => x.Code == "62");
            EfsDb.Run(pick.vm.SlcBtn);
            // Picking fills the activity name with the dictionary text for 62.
            Assert.StartsWith("Разработка компьютерного программного обеспечения", ved.okwedTextBox);
            ved.depTextBox = "Основное";
            EfsDb.Run(ved.saveBtn);
            // The activity keeps the picked code, 62.
            Assert.Equal("62", ossWnd.vm.VedList.Single().OKWED);
        }

        [AvaloniaFact]
        public void DsvPaymentWithEmployeeIsSavedAndListed()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            // Tab 4 holds the DSV buttons, as tab 5 does for OSS.
            list.vm.SelectedTab = 4;
            EfsDb.Run(list.vm.EFS_DSW_EditFrm);
            var dswWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dsw.EFS_DSW_Edit>(list);
            var dsw = dswWnd.vm;
            // The payment order number and dates; the pack grid lists the payment by this number.
            dsw.NumberOfTicket = "77";
            dsw.DatePoruch = new DateTime(2024, 4, 10);
            dsw.DateIspoln = new DateTime(2024, 4, 11);
            EfsDb.Run(dsw.Add_Btn);
            var staffWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dsw.DSW_Edit>(dswWnd);
            var staff = (DSW_EditViewModel)staffWnd.DataContext;
            // Add_Btn opens the staff picker over the DSV employee editor.
            EfsDb.Run(staff.Add_Btn);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            EfsDb.Dialog<PU.Views.StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            // This amount is stored as the employee's SUMFEEPFR_EMPLOYERS.
            staff.SumSotr = 1500m;
            EfsDb.Run(staff.SaveBtn);
            Assert.Single(dsw.DSW_Staff);
            EfsDb.Run(dsw.SaveBtn);

            var row = list.vm.DswGrid.Single();
            Assert.Equal("77", row.Number);
            Assert.Equal(1500m, new pu6Entities().FormsDSW_2023_Staff.Single().SUMFEEPFR_EMPLOYERS);
            list.vm.SelectedDswGrid = row;
            EfsDb.Run(list.vm.EFS_DSW_EditFrmEdit);          // «Изменить» lays the saved employees out
            var again = EfsDb.Dialog<PU.Views.FormsEFS.Dsw.EFS_DSW_Edit>(list);
            // RowsShown counts the rows actually laid out in Table1, so a reopened form that
            // loaded nothing would fail here.
            Assert.Equal(1, EfsDb.RowsShown(again, "Table1"));
            EfsDb.Run(again.vm.SaveBtn);                     // and saves it again
            // A successful save closes the editor.
            Assert.False(again.IsVisible);

            var doc = EfsDb.WriteXml(list, "Table6");
            var dsv = doc.Descendants().Single(x => x.Name.LocalName == "ДСВ");
            // The written ДСВ element names the picked employee.
            Assert.Equal("Иванов", dsv.Descendants().Single(x => x.Name.LocalName == "Фамилия").Value);
        }
        [AvaloniaFact]
        public void DnpWithBasisAndWorkCodeIsSavedAndListed()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            // Tab 3 holds the DNP buttons.
            list.vm.SelectedTab = 3;
            EfsDb.Run(list.vm.EFS_DNP_EditFrm);
            var dnpWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list);
            var dnp = dnpWnd.vm;
            EfsDb.Run(dnp.SaveBtn);                          // no type of record: refused
            Assert.Empty(new pu6Entities().FormsDNP_2023);
            dnp.TypeInfo = 1;
            // Totals of 3 and 2 are typed, yet the stored staff count becomes 2, the RabShtat of
            // the one basis below, not 3.
            dnp.allSpin = 3;
            dnp.faktSpin = 2;
            EfsDb.Run(dnp.Add_Btn);
            // OsnFrm is the basis dialog, owned by the DNP editor.
            var osnWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OsnFrm>(dnpWnd);
            var osn = osnWnd.vm;
            osn.StrukturaText = "Цех 1";
            osn.ProfText = "Сварщик";
            osn.XarakRabFakt = "Сварка";
            osn.NameRab = "Штатное расписание";
            osn.RabShtat = 2;
            osn.RabFakt = 1;
            // Each work code is added through its own OUTFrm dialog over the basis.
            EfsDb.Run(osn.Add_Btn);
            var outVm = (OUTFrmViewModel)EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
            outVm.OsobUslTrudaCode = "27-2";
            EfsDb.Run(outVm.SaveBtn);
            // The saved code shows in the basis grid, and after the basis save the basis shows in
            // the DNP list.
            Assert.Single(osn.GridTable);
            EfsDb.Run(osn.SaveBtn);
            Assert.Single(dnp.EFS_DNP);
            EfsDb.Run(dnp.SaveBtn);

            Assert.Single(list.vm.DnpGrid);
            Assert.Equal(2m, new pu6Entities().FormsDNP_2023.Single().StaffCountShtat);   // totals follow the bases
            var saved = new pu6Entities().FormsDNP_2023_OUT.Single();
            Assert.Equal("27-2", saved.OsobUslTrudaCode);

            list.vm.DnpGrid_Selected = list.vm.DnpGrid.Single();
            EfsDb.Run(list.vm.EFS_DNP_Edit_Edit_Frm);        // «Изменить» lays the saved professions out
            Assert.Equal(1, EfsDb.RowsShown(EfsDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list), "Table1"));
        }
        [AvaloniaFact]
        public void DnpWorkCodeEditedAfterAnotherWasDeletedKeepsTheRest()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 3;
            EfsDb.Run(list.vm.EFS_DNP_EditFrm);
            var dnpWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list);
            dnpWnd.vm.TypeInfo = 1;
            dnpWnd.vm.allSpin = 3;
            dnpWnd.vm.faktSpin = 2;
            EfsDb.Run(dnpWnd.vm.Add_Btn);
            var osnWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OsnFrm>(dnpWnd);
            var osn = osnWnd.vm;
            osn.StrukturaText = "Цех 1";
            osn.ProfText = "Сварщик";
            osn.XarakRabFakt = "Сварка";
            osn.NameRab = "Штатное расписание";
            osn.RabShtat = 2;
            osn.RabFakt = 1;
            // Two codes, 27-1 and 27-2, are stored under the one basis.
            foreach (var code in new[] { "27-1", "27-2" })
            {
                EfsDb.Run(osn.Add_Btn);
                var outVm = (OUTFrmViewModel)EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
                outVm.OsobUslTrudaCode = code;
                EfsDb.Run(outVm.SaveBtn);
            }
            EfsDb.Run(osn.SaveBtn);
            EfsDb.Run(dnpWnd.vm.SaveBtn);

            list.vm.DnpGrid_Selected = list.vm.DnpGrid.Single();
            EfsDb.Run(list.vm.EFS_DNP_Edit_Edit_Frm);
            dnpWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list);
            // Reopens the first basis of the saved record.
            dnpWnd.vm.EFS_DNP_Index = 0;
            EfsDb.Run(dnpWnd.vm.Edit_Btn);
            osnWnd = EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OsnFrm>(dnpWnd);
            osn = osnWnd.vm;
            osn.SelectedGridIndex = 0;
            EfsDb.Run(osn.Del_Btn);                          // 27-1 goes
            EfsDb.Run(osn.Add_Btn);                          // 27-3 comes in its place
            var added = (OUTFrmViewModel)EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
            added.OsobUslTrudaCode = "27-3";
            EfsDb.Run(added.SaveBtn);
            // After the delete, 27-2 sits at index 0 and 27-3 at index 1, so index 1 is the newly
            // added row.
            osn.SelectedGridIndex = 1;
            EfsDb.Run(osn.Edit_Btn);                         // and the new code is changed
            var edited = (OUTFrmViewModel)EfsDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
            edited.OsobUslTrudaCode = "27-4";
            EfsDb.Run(edited.SaveBtn);
            EfsDb.Run(osn.SaveBtn);
            EfsDb.Run(dnpWnd.vm.SaveBtn);

            var codes = new pu6Entities().FormsDNP_2023_OUT.Select(x => x.OsobUslTrudaCode).OrderBy(x => x).ToList();
            // Deleting 27-1 and changing 27-3 to 27-4 leaves 27-2 and 27-4. The codes are sorted
            // so that the order of the rows does not matter.
            Assert.Equal(new[] { "27-2", "27-4" }, codes);
        }
        [AvaloniaFact]
        public void InsurancePeriodWithPreferentialDataIsSavedAndListed()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            // Tab 1 holds the insurance-period buttons.
            list.vm.SelectedTab = 1;
            EfsDb.Run(list.vm.EFS_STAJ_EditFrm);
            var stajWnd = EfsDb.Dialog<PU.Views.FormsEFS.Staj.EFS_STAJ_Edit>(list);
            var staj = stajWnd.vm;
            // SelectCrew opens the staff picker, and once it closes the editor shows the
            // employee's surname.
            EfsDb.Run(staj.SelectCrew);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            EfsDb.Dialog<PU.Views.StaffFrm>(stajWnd).Close();
            Dispatcher.UIThread.RunJobs();
            Assert.Equal("Иванов", staj.LastName);
            staj.TypeInfo = 0;
            staj.Year = "2024";
            // AddStajDate opens the period dialog, and its dates become a StajOsn row.
            EfsDb.Run(staj.AddStajDate);
            var osn = (PU.ViewModels.FormsEFS.Staj.StajOsnFrmViewModel)EfsDb.Dialog<PU.Views.FormsEFS.Staj.StajOsnFrm>(stajWnd).DataContext;
            osn.DateStart = new DateTime(2024, 1, 1);
            osn.DateEnd = new DateTime(2024, 6, 30);
            EfsDb.Run(osn.SaveBtn);
            staj.SelectedAddStaj = staj.AddStaj.Single();
            // dopAdd adds preferential data to the selected period, and workplace number 12 is
            // stored on its StajLgot row.
            EfsDb.Run(staj.dopAdd);
            var lgot = (PU.ViewModels.FormsEFS.Staj.StajLgotFrmViewModel)EfsDb.Dialog<PU.Views.FormsEFS.Staj.StajLgotFrm>(stajWnd).DataContext;
            lgot.placeTextBox = "12";
            EfsDb.Run(lgot.SaveBtn);
            // The period grid holds one row before the employee's record is saved.
            Assert.Single(staj.StajGrid_Col);
            EfsDb.Run(staj.Save_Btn);

            var db = new pu6Entities();
            Assert.Equal(new DateTime(2024, 6, 30), db.FormsSZV_STAJ_2023_StajOsn.Single().DateEnd);
            Assert.Equal("12", db.FormsSZV_STAJ_2023_StajLgot.Single().WorkplaceNumber);
            Assert.Single(list.vm.StajGrid_Col);
        }
        [AvaloniaFact]
        public void SzpGosPeriodWithEmployeeIsSavedAndPayRecordNeedsItsFields()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            // Tab 2 holds the pay buttons; type, year and month describe the period.
            list.vm.SelectedTab = 2;
            EfsDb.Run(list.vm.EFS_ZP_EditFrm);
            var zpWnd = EfsDb.Dialog<PU.Views.FormsEFS.ZP.EFS_ZP_Edit>(list);
            var zp = zpWnd.vm;
            zp.typeDDL = 1;
            zp.Year = 2024;
            zp.Month = 3;
            EfsDb.Run(zp.staffAdd);
            var staffWnd = EfsDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Staff_Edit>(zpWnd);
            var staff = (ZP_Staff_EditViewModel)staffWnd.DataContext;
            // staffFrmFrm opens the staff picker over the employee editor.
            EfsDb.Run(staff.staffFrmFrm);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            EfsDb.Dialog<PU.Views.StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            EfsDb.Run(staff.SaveBtn);
            Assert.Single(zp.ZP_Staff);

            zp.SelectedZP_Staff_Item = zp.ZP_Staff.Single();
            EfsDb.Run(zp.zpAdd);
            var payWnd = EfsDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Edit>(zpWnd);
            EfsDb.Run(payWnd.vm.SaveBtn);                    // department, post, category, group, level, payments missing
            // The refused pay window stays open and marks the structure and payments fields red.
            Assert.True(payWnd.IsVisible);
            Assert.Equal("Red", payWnd.vm.StryktyraColor);
            Assert.Equal("Red", payWnd.vm.ViplatiGridColor);
            // The window is closed without a pay record, and the period still saves with the
            // employee alone.
            payWnd.Close();

            EfsDb.Run(zp.SaveBtn);
            var db = new pu6Entities();
            // Month 3 and the picked employee are stored in FormsZP_Razd_1 and its staff table.
            Assert.Equal(3, db.FormsZP_Razd_1.Single().Month);
            Assert.Equal(FormsOptions.StaffID, db.FormsZP_Razd_1_Staff.Single().StaffID);
            Assert.Single(list.vm.ZpGrid);
        }
        [AvaloniaFact]
        public void SzpCopiedEmployeeKeepsExcludeFlag()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 2;
            EfsDb.Run(list.vm.EFS_ZP_EditFrm);
            var zpWnd = EfsDb.Dialog<PU.Views.FormsEFS.ZP.EFS_ZP_Edit>(list);
            var zp = zpWnd.vm;
            zp.typeDDL = 1;
            zp.Year = 2024;
            zp.Month = 3;
            EfsDb.Run(zp.staffAdd);
            var staffWnd = EfsDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Staff_Edit>(zpWnd);
            var staff = (ZP_Staff_EditViewModel)staffWnd.DataContext;
            EfsDb.Run(staff.staffFrmFrm);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            EfsDb.Dialog<PU.Views.StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            // The exclude flag is set before the employee is saved.
            staff.checkExclude = true;
            EfsDb.Run(staff.SaveBtn);

            // staffCopy opens another employee editor over the period, and the copy carries the
            // saved flag.
            EfsDb.Run(zp.staffCopy);
            var copy = (ZP_Staff_EditViewModel)EfsDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Staff_Edit>(zpWnd).DataContext;
            Assert.True(copy.checkExclude);
        }
        [AvaloniaFact]
        public void OssIsPrintedOnlyWithExaminationResults()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            EfsDb.Run(list.vm.EFS_OSS_AddFrm);
            var oss = EfsDb.Dialog<EFS_OSS_Edit>(list).vm;
            // Only the base since the start of the year is filled, and RPO stays empty.
            oss.OSS.RSBazaFromStart = 5000m;
            EfsDb.Run(oss.SaveBtn);
            string pdf = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "report.pdf");
            if (System.IO.File.Exists(pdf)) System.IO.File.Delete(pdf);
            EfsDb.Run(list.vm.PrintEFS);
            // Without RPO.CountAll the print writes no report, and WaitFor returns false once the
            // limit passed to it, 3, runs out.
            Assert.False(EfsDb.WaitFor(() => System.IO.File.Exists(pdf), 3));

            list.vm.OssGrid_Selected = list.vm.OssGrid.Single();
            EfsDb.Run(list.vm.EFS_OSS_EditFrm);
            oss = EfsDb.Dialog<EFS_OSS_Edit>(list).vm;
            // Filling the examination count is the only change before the second print.
            oss.RPO.CountAll = 12;
            EfsDb.Run(oss.SaveBtn);
            EfsDb.Run(list.vm.PrintEFS);
            Assert.True(EfsDb.WaitFor(() => System.IO.File.Exists(pdf) && new System.IO.FileInfo(pdf).Length > 0));
            // The report shows the base as 5000.00.
            Assert.Contains("5000.00", EfsDb.PdfText(pdf));
        }
    }
}
