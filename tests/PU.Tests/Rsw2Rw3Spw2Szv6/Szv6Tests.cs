/*
 * Drives the SZV-6 list and edit windows headlessly against the database made by
 * Rsw2Rw3Spw2Szv6Db.Create. Each test adds one form through the edit dialog and saves it, then
 * checks a reopened dialog, a printed PDF, the stored row or an XML pack. Create always comes
 * first. Run fires a command, and Dialog then fetches the window that command opened over its
 * owner, so the calls must keep that order.
 */
using System;
using System.Linq;
using Avalonia.Headless.XUnit;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsSZV_6_2010;
using Xunit;

namespace PU.Tests.Rsw2Rw3Spw2Szv6
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, never in parallel, because they
    /// share one database.
    /// </summary>
    [Collection("PU database")]
    public class Szv6Tests
    {
        [AvaloniaFact]
        public void FormIsSavedShownAgainAndPrinted()
        {
            // The Single checks below need exactly one SZV-6 form in the database, so the test
            // relies on Create leaving none behind from earlier tests.
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_List>("SZV_6_List");
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            var edit = Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_Edit>(list);
            var evm = (SZV_6_EditViewModel)edit.DataContext;
            evm.SelectedYear = "2012";
            evm.SelectedQuarter = evm.QuarterList.First();
            // The payer category is chosen through its own dialog, which PickCategory answers
            // inside the edit window, before any amount is entered.
            Rsw2Rw3Spw2Szv6Db.Run(evm.SelectPlatCat);
            Rsw2Rw3Spw2Szv6Db.PickCategory(edit);
            evm.S10 = 10000m;
            evm.SumFeePFR_Strah = 1600m;
            Rsw2Rw3Spw2Szv6Db.Run(evm.Save);
            // With the fee entered, Save asks nothing, and the dialog closing is the sign that the
            // form was stored.
            Assert.False(edit.IsVisible);
            Assert.Single(list.vm.Table2);

            list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_List>("SZV_6_List");
            var vm = list.vm;
            vm.Table2_Selected = vm.Table2.Single();
            vm.EditBtn2_Click();
            // A new edit dialog is opened from the saved row, so the values checked next come from
            // what Save stored, not from the first view model.
            evm = (SZV_6_EditViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_Edit>(list).DataContext;
            Assert.Equal("2012", evm.SelectedYear);
            Assert.Equal(10000m, evm.S10);
            Assert.Equal(1600m, evm.SumFeePFR_Strah);

            Rsw2Rw3Spw2Szv6Db.Run(vm.PrintBtn);
            string text = Rsw2Rw3Spw2Szv6Db.PdfText(list, "SZV_6_7701234567_2012");
            Assert.Contains("ИВАНОВ", text.ToUpper());
            // Spaces are removed so a printed group separator, as in 1 600, still matches the
            // entered fee.
            Assert.Contains("1600", text.Replace(" ", ""));
        }

        [AvaloniaFact]
        public void CancellingFormSavedAsIsKeepsNoPayouts()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_List>("SZV_6_List");
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            var edit = Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_Edit>(list);
            var evm = (SZV_6_EditViewModel)edit.DataContext;
            evm.SelectedYear = "2014";
            evm.SelectedQuarter = evm.QuarterList.First(x => x.Value == 3);
            evm.S10 = 10000m;
            evm.SelectedTypeInfo = evm.TypeInfoList[2];
            evm.SelectedKorrYear = "2012";
            evm.SelectedKorrQuarter = evm.KorrQuarterList.Last();
            Rsw2Rw3Spw2Szv6Db.Run(evm.SelectPlatCat);
            Rsw2Rw3Spw2Szv6Db.PickCategory(edit);
            Rsw2Rw3Spw2Szv6Db.Run(evm.Save);
            // With no fee entered, Save raises a question box over the edit window, which Message
            // reads; the dialog still closes afterwards, so the form is saved as it is.
            Assert.Equal("Не внесены страховые взносы\r\nСохранить \"как есть\"?", Rsw2Rw3Spw2Szv6Db.Message(edit));
            Assert.False(edit.IsVisible);
            using var db = new pu6Entities();
            // S10 was set to 10000 above, yet for this form type the stored s_1_0 must be zero; a
            // null column counts as zero here.
            Assert.Equal(0m, db.FormsSZV_6.Single().s_1_0 ?? 0m);
        }

        [AvaloniaFact]
        public void CorrectionOf2012IsWrittenToXmlWithTheRsw1Packs()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SZV_6_List>("SZV_6_List");
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            var edit = Rsw2Rw3Spw2Szv6Db.Dialog<SZV_6_Edit>(list);
            var evm = (SZV_6_EditViewModel)edit.DataContext;
            evm.SelectedYear = "2014";
            evm.SelectedQuarter = evm.QuarterList.First(x => x.Value == 3);
            evm.SelectedTypeInfo = evm.TypeInfoList[1];
            evm.SelectedKorrYear = "2012";
            evm.SelectedKorrQuarter = evm.KorrQuarterList.Last();
            Rsw2Rw3Spw2Szv6Db.Run(evm.SelectPlatCat);
            Rsw2Rw3Spw2Szv6Db.PickCategory(edit);
            evm.SumFeePFR_Strah = 700m;
            Rsw2Rw3Spw2Szv6Db.Run(evm.Save);
            Assert.False(edit.IsVisible);

            // two service periods through the form's «Стаж» make it an SZV-6-1 form
            list.vm.Table2_Selected = list.vm.Table2.Single();
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.StajBtn);
            Rsw2Rw3Spw2Szv6Db.AddPeriod(list, 1, new DateTime(2012, 10, 1), new DateTime(2012, 11, 30));
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.StajBtn);
            // AddPeriod runs once per opening of the Staj dialog; the window returned by the
            // second call must list exactly one entry in LgotList.
            Assert.Single(Rsw2Rw3Spw2Szv6Db.AddPeriod(list, 2, new DateTime(2012, 12, 1), new DateTime(2012, 12, 31)).vm.LgotList);

            Rsw2Rw3Spw2Szv6Db.Run(list.vm.CreateXML);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.FormsRSW1_2014.CreateXmlPack_RSW2014>(list);
            var pvm = (PU.ViewModels.FormsRSW1_2014.CreateXmlPack_RSW2014ViewModel)pack.DataContext;
            pvm.Year_Sel = pvm.Year_Items.First(x => x.Drop == "2014");
            pvm.Quarter_Sel = pvm.Quarter_Items.First(x => x.ID == 3);
            pvm.switchStaffListDDL_Ind = 0;
            pvm.TypeInfoDDL_Ind = 1;
            pvm.includeRSW2014_1 = false;
            // Only the correction row matching the form's correction year and quarter is ticked,
            // so the pack carries that correction.
            var korr = pvm.KorrPerGrid.First(x => x.Year == 2012 && x.Kvartal == evm.SelectedKorrQuarter.Value);
            korr.CheckBox = true;
            Rsw2Rw3Spw2Szv6Db.Run(pvm.startBtn);
            // The packs are built off the UI thread; the loop runs queued UI jobs every 50 ms for
            // at most 300 turns, about 15 seconds, until the start button is enabled again.
            for (int i = 0; i < 300 && !pvm.IsStartEnabled; i++) { Avalonia.Threading.Dispatcher.UIThread.RunJobs(); System.Threading.Thread.Sleep(50); }
            Assert.Equal("Пачки сформированы", Rsw2Rw3Spw2Szv6Db.Message(pack));
            Rsw2Rw3Spw2Szv6Db.Run(pvm.viewPacksBtn);
            var kvm = (PU.ViewModels.rsw2014packsViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<PU.Views.FormsRSW1_2014.rsw2014packs>(pack).DataContext;
            // SaveTicked writes the ticked packs into the test folder and returns their paths;
            // Single demands that exactly one file was written.
            var doc = System.Xml.Linq.XDocument.Load(kvm.SaveTicked(Rsw2Rw3Spw2Szv6Db.Dir).Single());
            string xml = doc.ToString();
            Assert.Contains("ИВАНОВ", xml);
            Assert.Contains("<Год>2012</Год>", xml);
            Assert.Contains("700.00", xml);
            Assert.Contains("<ВидФормы>СЗВ-6-1</ВидФормы>", xml);
            // There is one СтажевыйПериод element per period added above, and each must report one
            // privilege component.
            Assert.Equal(2, doc.Descendants().Count(x => x.Name.LocalName == "СтажевыйПериод"));
            Assert.Equal(2, doc.Descendants().Count(x => x.Name.LocalName == "КоличествоЛьготныхСоставляющих" && x.Value == "1"));
        }
    }
}
