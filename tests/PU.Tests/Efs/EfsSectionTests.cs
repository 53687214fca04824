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
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;                       // the OSS tab, where its buttons are
            PartEDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = PartEDb.Dialog<EFS_OSS_Edit>(list);
            var oss = ossWnd.vm;
            oss.OSS.CountSr = 12;
            oss.RPO.CountAll = 12;
            PartEDb.Run(oss.addOved);
            var ved = (OVED_EditViewModel)PartEDb.Dialog<OVED_Edit>(ossWnd).DataContext;
            ved.okwedDDL = "62.01";
            ved.okwedTextBox = "Разработка программного обеспечения";
            ved.depTextBox = "Основное";
            ved.tarifSpinEditor = 0.2m;
            ved.FromStart = 1000m;
            PartEDb.Run(ved.saveBtn);
            Assert.Single(oss.VedList);
            PartEDb.Run(oss.addIsv);
            var isv = (ISV_EditViewModel)PartEDb.Dialog<ISV_Edit>(ossWnd).DataContext;
            isv.regnumBox = "087-001-000001";
            isv.innTextBox = "7700000001";
            isv.okwedDDL = "62";
            isv.FromStartRab = 43250.50m;
            isv.discSpinEditor = 5m;
            PartEDb.Run(isv.saveBtn);
            PartEDb.Run(oss.SaveBtn);

            Assert.Single(list.vm.OssGrid);
            list.vm.OssGrid_Selected = list.vm.OssGrid.Single();
            PartEDb.Run(list.vm.EFS_OSS_EditFrm);
            var again = PartEDb.Dialog<EFS_OSS_Edit>(list).vm;
            Assert.Equal(12, again.OSS.CountSr);
            Assert.Equal(12, again.RPO.CountAll);
            Assert.Equal("62.01", again.VedList.Single().OKWED);
            Assert.Equal(2m, again.VedList.Single().IsFromStart);
            PartEDb.Dialog<EFS_OSS_Edit>(list).Close();

            var doc = PartEDb.WriteXml(list, "Table7");
            var ossEl = doc.Descendants().Single(x => x.Name.LocalName == "ОСС");
            Assert.Equal("62.01", ossEl.Elements().Single(x => x.Name.LocalName == "ВЭД").Elements().First().Value);
            var isvEl = ossEl.Elements().Single(x => x.Name.LocalName == "ИСВ");
            Assert.Equal("43250.50", isvEl.Elements().Single(x => x.Name.LocalName == "База").Elements().First().Value);
            Assert.Equal("5.00", isvEl.Elements().Single(x => x.Name.LocalName == "Скидка").Value);
        }
        [AvaloniaFact]
        public void OssSeparateUnitDiscountSetBackToZeroIsWritten()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            PartEDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = PartEDb.Dialog<EFS_OSS_Edit>(list);
            ossWnd.vm.OSS.CountSr = 12;
            PartEDb.Run(ossWnd.vm.addIsv);
            var isv = (ISV_EditViewModel)PartEDb.Dialog<ISV_Edit>(ossWnd).DataContext;
            isv.regnumBox = "087-001-000001";
            isv.innTextBox = "7700000001";
            isv.okwedDDL = "62";
            isv.discSpinEditor = 5m;
            PartEDb.Run(isv.saveBtn);
            Assert.Single(ossWnd.vm.IsvList);
            PartEDb.Run(ossWnd.vm.SaveBtn);

            list.vm.OssGrid_Selected = list.vm.OssGrid.Single();
            PartEDb.Run(list.vm.EFS_OSS_EditFrm);
            ossWnd = PartEDb.Dialog<EFS_OSS_Edit>(list);
            ossWnd.vm.SelectedIsv = ossWnd.vm.IsvList.Single();
            PartEDb.Run(ossWnd.vm.editIsv);
            isv = (ISV_EditViewModel)PartEDb.Dialog<ISV_Edit>(ossWnd).DataContext;
            Assert.Equal(5m, isv.discSpinEditor);
            isv.discSpinEditor = 0m;                           // the discount is taken back
            PartEDb.Run(isv.saveBtn);
            PartEDb.Run(ossWnd.vm.SaveBtn);

            var doc = PartEDb.WriteXml(list, "Table7");
            var isvEl = doc.Descendants().Single(x => x.Name.LocalName == "ИСВ");
            Assert.Equal("0.00", isvEl.Elements().Single(x => x.Name.LocalName == "Скидка").Value);
        }
        [AvaloniaFact]
        public void OssActivityContributionFollowsEveryMonthAmount()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            PartEDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = PartEDb.Dialog<EFS_OSS_Edit>(list);
            PartEDb.Run(ossWnd.vm.addOved);
            var ved = (OVED_EditViewModel)PartEDb.Dialog<OVED_Edit>(ossWnd).DataContext;
            ved.okwedDDL = "62.01";
            ved.okwedTextBox = "Разработка программного обеспечения";
            ved.depTextBox = "Основное";
            ved.tarifSpinEditor = 0.2m;
            ved.FromStart = 1000m;
            ved.First = 500m;                              // typed after the tariff and the year's amount
            PartEDb.Run(ved.saveBtn);
            Assert.Equal(1m, ossWnd.vm.VedList.Single().IsFirst);
        }

        [AvaloniaFact]
        public void OssActivityTakesOkvedCodeOfTheNewDatabase()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            PartEDb.Run(list.vm.EFS_OSS_AddFrm);
            var ossWnd = PartEDb.Dialog<EFS_OSS_Edit>(list);
            PartEDb.Run(ossWnd.vm.addOved);
            var vedWnd = PartEDb.Dialog<OVED_Edit>(ossWnd);
            var ved = (OVED_EditViewModel)vedWnd.DataContext;
            PartEDb.Run(ved.okwedBtn);
            var pick = PartEDb.Dialog<PU.Views.Dictionaries.Diction3>(vedWnd);
            pick.vm.SelectedNodes = pick.vm.Dic3.Single(x => x.Code == "62");
            PartEDb.Run(pick.vm.SlcBtn);
            Assert.StartsWith("Разработка компьютерного программного обеспечения", ved.okwedTextBox);
            ved.depTextBox = "Основное";
            PartEDb.Run(ved.saveBtn);
            Assert.Equal("62", ossWnd.vm.VedList.Single().OKWED);
        }

        [AvaloniaFact]
        public void DsvPaymentWithEmployeeIsSavedAndListed()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 4;
            PartEDb.Run(list.vm.EFS_DSW_EditFrm);
            var dswWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dsw.EFS_DSW_Edit>(list);
            var dsw = dswWnd.vm;
            dsw.NumberOfTicket = "77";
            dsw.DatePoruch = new DateTime(2024, 4, 10);
            dsw.DateIspoln = new DateTime(2024, 4, 11);
            PartEDb.Run(dsw.Add_Btn);
            var staffWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dsw.DSW_Edit>(dswWnd);
            var staff = (DSW_EditViewModel)staffWnd.DataContext;
            PartEDb.Run(staff.Add_Btn);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            PartEDb.Dialog<PU.Views.StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            staff.SumSotr = 1500m;
            PartEDb.Run(staff.SaveBtn);
            Assert.Single(dsw.DSW_Staff);
            PartEDb.Run(dsw.SaveBtn);

            var row = list.vm.DswGrid.Single();
            Assert.Equal("77", row.Number);
            Assert.Equal(1500m, new pu6Entities().FormsDSW_2023_Staff.Single().SUMFEEPFR_EMPLOYERS);
            list.vm.SelectedDswGrid = row;
            PartEDb.Run(list.vm.EFS_DSW_EditFrmEdit);          // «Изменить» lays the saved employees out
            var again = PartEDb.Dialog<PU.Views.FormsEFS.Dsw.EFS_DSW_Edit>(list);
            Assert.Equal(1, PartEDb.RowsShown(again, "Table1"));
            PartEDb.Run(again.vm.SaveBtn);                     // and saves it again
            Assert.False(again.IsVisible);

            var doc = PartEDb.WriteXml(list, "Table6");
            var dsv = doc.Descendants().Single(x => x.Name.LocalName == "ДСВ");
            Assert.Equal("Иванов", dsv.Descendants().Single(x => x.Name.LocalName == "Фамилия").Value);
        }
        [AvaloniaFact]
        public void DnpWithBasisAndWorkCodeIsSavedAndListed()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 3;
            PartEDb.Run(list.vm.EFS_DNP_EditFrm);
            var dnpWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list);
            var dnp = dnpWnd.vm;
            PartEDb.Run(dnp.SaveBtn);                          // no type of record: refused
            Assert.Empty(new pu6Entities().FormsDNP_2023);
            dnp.TypeInfo = 1;
            dnp.allSpin = 3;
            dnp.faktSpin = 2;
            PartEDb.Run(dnp.Add_Btn);
            var osnWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OsnFrm>(dnpWnd);
            var osn = osnWnd.vm;
            osn.StrukturaText = "Цех 1";
            osn.ProfText = "Сварщик";
            osn.XarakRabFakt = "Сварка";
            osn.NameRab = "Штатное расписание";
            osn.RabShtat = 2;
            osn.RabFakt = 1;
            PartEDb.Run(osn.Add_Btn);
            var outVm = (OUTFrmViewModel)PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
            outVm.OsobUslTrudaCode = "27-2";
            PartEDb.Run(outVm.SaveBtn);
            Assert.Single(osn.GridTable);
            PartEDb.Run(osn.SaveBtn);
            Assert.Single(dnp.EFS_DNP);
            PartEDb.Run(dnp.SaveBtn);

            Assert.Single(list.vm.DnpGrid);
            Assert.Equal(2m, new pu6Entities().FormsDNP_2023.Single().StaffCountShtat);   // totals follow the bases
            var saved = new pu6Entities().FormsDNP_2023_OUT.Single();
            Assert.Equal("27-2", saved.OsobUslTrudaCode);

            list.vm.DnpGrid_Selected = list.vm.DnpGrid.Single();
            PartEDb.Run(list.vm.EFS_DNP_Edit_Edit_Frm);        // «Изменить» lays the saved professions out
            Assert.Equal(1, PartEDb.RowsShown(PartEDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list), "Table1"));
        }
        [AvaloniaFact]
        public void DnpWorkCodeEditedAfterAnotherWasDeletedKeepsTheRest()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 3;
            PartEDb.Run(list.vm.EFS_DNP_EditFrm);
            var dnpWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list);
            dnpWnd.vm.TypeInfo = 1;
            dnpWnd.vm.allSpin = 3;
            dnpWnd.vm.faktSpin = 2;
            PartEDb.Run(dnpWnd.vm.Add_Btn);
            var osnWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OsnFrm>(dnpWnd);
            var osn = osnWnd.vm;
            osn.StrukturaText = "Цех 1";
            osn.ProfText = "Сварщик";
            osn.XarakRabFakt = "Сварка";
            osn.NameRab = "Штатное расписание";
            osn.RabShtat = 2;
            osn.RabFakt = 1;
            foreach (var code in new[] { "27-1", "27-2" })
            {
                PartEDb.Run(osn.Add_Btn);
                var outVm = (OUTFrmViewModel)PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
                outVm.OsobUslTrudaCode = code;
                PartEDb.Run(outVm.SaveBtn);
            }
            PartEDb.Run(osn.SaveBtn);
            PartEDb.Run(dnpWnd.vm.SaveBtn);

            list.vm.DnpGrid_Selected = list.vm.DnpGrid.Single();
            PartEDb.Run(list.vm.EFS_DNP_Edit_Edit_Frm);
            dnpWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dnp.EFS_DNP_Edit>(list);
            dnpWnd.vm.EFS_DNP_Index = 0;
            PartEDb.Run(dnpWnd.vm.Edit_Btn);
            osnWnd = PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OsnFrm>(dnpWnd);
            osn = osnWnd.vm;
            osn.SelectedGridIndex = 0;
            PartEDb.Run(osn.Del_Btn);                          // 27-1 goes
            PartEDb.Run(osn.Add_Btn);                          // 27-3 comes in its place
            var added = (OUTFrmViewModel)PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
            added.OsobUslTrudaCode = "27-3";
            PartEDb.Run(added.SaveBtn);
            osn.SelectedGridIndex = 1;
            PartEDb.Run(osn.Edit_Btn);                         // and the new code is changed
            var edited = (OUTFrmViewModel)PartEDb.Dialog<PU.Views.FormsEFS.Dnp.OUTFrm>(osnWnd).DataContext;
            edited.OsobUslTrudaCode = "27-4";
            PartEDb.Run(edited.SaveBtn);
            PartEDb.Run(osn.SaveBtn);
            PartEDb.Run(dnpWnd.vm.SaveBtn);

            var codes = new pu6Entities().FormsDNP_2023_OUT.Select(x => x.OsobUslTrudaCode).OrderBy(x => x).ToList();
            Assert.Equal(new[] { "27-2", "27-4" }, codes);
        }
        [AvaloniaFact]
        public void InsurancePeriodWithPreferentialDataIsSavedAndListed()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 1;
            PartEDb.Run(list.vm.EFS_STAJ_EditFrm);
            var stajWnd = PartEDb.Dialog<PU.Views.FormsEFS.Staj.EFS_STAJ_Edit>(list);
            var staj = stajWnd.vm;
            PartEDb.Run(staj.SelectCrew);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            PartEDb.Dialog<PU.Views.StaffFrm>(stajWnd).Close();
            Dispatcher.UIThread.RunJobs();
            Assert.Equal("Иванов", staj.LastName);
            staj.TypeInfo = 0;
            staj.Year = "2024";
            PartEDb.Run(staj.AddStajDate);
            var osn = (PU.ViewModels.FormsEFS.Staj.StajOsnFrmViewModel)PartEDb.Dialog<PU.Views.FormsEFS.Staj.StajOsnFrm>(stajWnd).DataContext;
            osn.DateStart = new DateTime(2024, 1, 1);
            osn.DateEnd = new DateTime(2024, 6, 30);
            PartEDb.Run(osn.SaveBtn);
            staj.SelectedAddStaj = staj.AddStaj.Single();
            PartEDb.Run(staj.dopAdd);
            var lgot = (PU.ViewModels.FormsEFS.Staj.StajLgotFrmViewModel)PartEDb.Dialog<PU.Views.FormsEFS.Staj.StajLgotFrm>(stajWnd).DataContext;
            lgot.placeTextBox = "12";
            PartEDb.Run(lgot.SaveBtn);
            Assert.Single(staj.StajGrid_Col);
            PartEDb.Run(staj.Save_Btn);

            var db = new pu6Entities();
            Assert.Equal(new DateTime(2024, 6, 30), db.FormsSZV_STAJ_2023_StajOsn.Single().DateEnd);
            Assert.Equal("12", db.FormsSZV_STAJ_2023_StajLgot.Single().WorkplaceNumber);
            Assert.Single(list.vm.StajGrid_Col);
        }
        [AvaloniaFact]
        public void SzpGosPeriodWithEmployeeIsSavedAndPayRecordNeedsItsFields()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 2;
            PartEDb.Run(list.vm.EFS_ZP_EditFrm);
            var zpWnd = PartEDb.Dialog<PU.Views.FormsEFS.ZP.EFS_ZP_Edit>(list);
            var zp = zpWnd.vm;
            zp.typeDDL = 1;
            zp.Year = 2024;
            zp.Month = 3;
            PartEDb.Run(zp.staffAdd);
            var staffWnd = PartEDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Staff_Edit>(zpWnd);
            var staff = (ZP_Staff_EditViewModel)staffWnd.DataContext;
            PartEDb.Run(staff.staffFrmFrm);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            PartEDb.Dialog<PU.Views.StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            PartEDb.Run(staff.SaveBtn);
            Assert.Single(zp.ZP_Staff);

            zp.SelectedZP_Staff_Item = zp.ZP_Staff.Single();
            PartEDb.Run(zp.zpAdd);
            var payWnd = PartEDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Edit>(zpWnd);
            PartEDb.Run(payWnd.vm.SaveBtn);                    // department, post, category, group, level, payments missing
            Assert.True(payWnd.IsVisible);
            Assert.Equal("Red", payWnd.vm.StryktyraColor);
            Assert.Equal("Red", payWnd.vm.ViplatiGridColor);
            payWnd.Close();

            PartEDb.Run(zp.SaveBtn);
            var db = new pu6Entities();
            Assert.Equal(3, db.FormsZP_Razd_1.Single().Month);
            Assert.Equal(FormsOptions.StaffID, db.FormsZP_Razd_1_Staff.Single().StaffID);
            Assert.Single(list.vm.ZpGrid);
        }
        [AvaloniaFact]
        public void SzpCopiedEmployeeKeepsExcludeFlag()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 2;
            PartEDb.Run(list.vm.EFS_ZP_EditFrm);
            var zpWnd = PartEDb.Dialog<PU.Views.FormsEFS.ZP.EFS_ZP_Edit>(list);
            var zp = zpWnd.vm;
            zp.typeDDL = 1;
            zp.Year = 2024;
            zp.Month = 3;
            PartEDb.Run(zp.staffAdd);
            var staffWnd = PartEDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Staff_Edit>(zpWnd);
            var staff = (ZP_Staff_EditViewModel)staffWnd.DataContext;
            PartEDb.Run(staff.staffFrmFrm);
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            PartEDb.Dialog<PU.Views.StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            staff.checkExclude = true;
            PartEDb.Run(staff.SaveBtn);

            PartEDb.Run(zp.staffCopy);
            var copy = (ZP_Staff_EditViewModel)PartEDb.Dialog<PU.Views.FormsEFS.ZP.ZP_Staff_Edit>(zpWnd).DataContext;
            Assert.True(copy.checkExclude);
        }
        [AvaloniaFact]
        public void OssIsPrintedOnlyWithExaminationResults()
        {
            PartEDb.Create();
            var list = EfsPackTests.NewPack();
            list.vm.SelectedTab = 5;
            PartEDb.Run(list.vm.EFS_OSS_AddFrm);
            var oss = PartEDb.Dialog<EFS_OSS_Edit>(list).vm;
            oss.OSS.RSBazaFromStart = 5000m;
            PartEDb.Run(oss.SaveBtn);
            string pdf = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "report.pdf");
            if (System.IO.File.Exists(pdf)) System.IO.File.Delete(pdf);
            PartEDb.Run(list.vm.PrintEFS);
            Assert.False(PartEDb.WaitFor(() => System.IO.File.Exists(pdf), 3));

            list.vm.OssGrid_Selected = list.vm.OssGrid.Single();
            PartEDb.Run(list.vm.EFS_OSS_EditFrm);
            oss = PartEDb.Dialog<EFS_OSS_Edit>(list).vm;
            oss.RPO.CountAll = 12;
            PartEDb.Run(oss.SaveBtn);
            PartEDb.Run(list.vm.PrintEFS);
            Assert.True(PartEDb.WaitFor(() => System.IO.File.Exists(pdf) && new System.IO.FileInfo(pdf).Length > 0));
            Assert.Contains("5000.00", PartEDb.PdfText(pdf));
        }
    }
}
