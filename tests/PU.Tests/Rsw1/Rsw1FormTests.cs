/*
 * Works the RSW-1 form list and editor end to end: adding a form with its sections, opening it
 * again, copying it to another period, printing it, and the section editors' refusals. AddForm is
 * the shared setup. It opens the list from the menu, fills the editor for 2014 with a 2.1 row and
 * a section 5 row, saves and answers any cross-check message, then returns the list with its view
 * model. Section editors report back through the form view model's tables. The duplicate test
 * instead drives the editors alone through the RSW2014_Stat statics.
 */
using System.IO;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.ViewModels.FormsRSW1_2014;
using PU.Views.FormsRSW1_2014;
using PU.Views.FormsRSW1_2014.Razd_2;
using PU.Views.FormsRSW1_2014.Razd_5;
using Xunit;

namespace PU.Tests.Rsw1
{
    /// <summary>
    /// Joins the PU database collection, so xUnit never runs these tests in parallel with the other
    /// tests of that collection.
    /// </summary>
    [Collection("PU database")]
    public class Rsw1FormTests
    {
        /// <summary>Adds a form from the list with a 2.1 row and a section 5 row, saves it and opens it again.</summary>
        private static RSW2014_List AddForm(out RSW2014_ListViewModel vm)
        {
            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            vm = list.vm;
            Rsw1Db.Run(vm.AddBtn);
            var edit = Rsw1Db.Dialog<RSW2014_Edit>(list);
            var evm = (RSW2014_EditViewModel)edit.DataContext;
            // The year is chosen by its text. Period index 0 later shows up as quarter 3 in the
            // printed file name.
            evm.YearSelInd = evm.YearsList.IndexOf("2014");
            evm.PeriodSelInd = 0;
            evm.ConfirmTypeSelInd = 0;

            Rsw1Db.Run(evm.Add2_1Btn);
            var vm21 = (RSW2014_2_1_EditViewModel)Rsw1Db.Dialog<RSW2014_2_1_Edit>(edit).DataContext;
            // Tariff choice 0 stores code 01, as asserted after the save.
            vm21.TariffCodeSelInd = 0;
            vm21.Row.s_200_0 = 1000m;
            vm21.Row.s_205_0 = 220m;
            Rsw1Db.Run(vm21.SaveBtn);
            Assert.Equal("01", evm.Table2_1.Single().TariffCode);

            Rsw1Db.Run(evm.Add5Btn);
            var vm5 = (RSW2014_5_EditViewModel)Rsw1Db.Dialog<RSW2014_5_Edit>(edit).DataContext;
            vm5.Insurance = "112-233-446 00";
            // Leaving the insurance number field looks the person up and fills in the name, here
            // Сидорова.
            vm5.InsuranceLeave();
            Assert.Equal("Сидорова", vm5.LastName);
            vm5.SumPay = 500m;
            Rsw1Db.Run(vm5.SaveBtn);
            Assert.Single(evm.Table5);

            Rsw1Db.Run(evm.SaveBtn);
            if (edit.IsVisible) Rsw1Db.Message(edit);      // "save as is" when the form's cross-checks complain
            return list;
        }

        [AvaloniaFact]
        public void FormWithSectionsIsSavedAndShownAgain()
        {
            Rsw1Db.Create();
            AddForm(out var vm);
            Assert.Equal(2014, vm.Table1.Single().Year);

            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            vm = list.vm;
            vm.Table1_Selected = vm.Table1.Single();
            Rsw1Db.Run(vm.EditBtn);
            var evm = (RSW2014_EditViewModel)Rsw1Db.Dialog<RSW2014_Edit>(list).DataContext;
            Assert.Equal("01", evm.Table2_1.Single().TariffCode);
            // SumPay is formatted text. The decimal comma and the group separators, including
            // no-break spaces, are normalised so the check does not depend on culture.
            Assert.Equal("500.00", evm.Table5.Single().SumPay.Replace(",", ".").Replace(" ", "").Replace("\u00a0", ""));
        }

        [AvaloniaFact]
        public void FormIsCopiedWithItsSectionsToAnotherPeriod()
        {
            Rsw1Db.Create();
            var list = AddForm(out var vm);
            vm.Table1_Selected = vm.Table1.Single();
            Rsw1Db.Run(vm.CopyBtn);
            var cvm = (RSW2014_CopyViewModel)Rsw1Db.Dialog<RSW2014_Copy>(list).DataContext;
            Assert.Equal("2014", cvm.SourceYear);
            // The target is quarter index 1, code 6. The copy brings its 2.1 row and its section 5
            // row, the latter now in quarter 6.
            cvm.QuarterSelInd = 1;
            Rsw1Db.Run(cvm.CopyBtn);
            Assert.Equal(2, vm.Table1.Count);
            using var db = new pu6Entities();
            Assert.Equal(2, db.FormsRSW2014_1_Razd_2_1.Count());
            Assert.Equal(6, db.FormsRSW2014_1_Razd_5.Select(x => x.Quarter).Max());

            // the same period again is refused
            Rsw1Db.Run(vm.CopyBtn);
            var copy = Rsw1Db.Dialog<RSW2014_Copy>(list);
            cvm = (RSW2014_CopyViewModel)copy.DataContext;
            cvm.QuarterSelInd = 1;
            // Copy() is called directly to read its refusal, because a form for quarter 6 with
            // this correction number now exists.
            Assert.Equal("Форма РСВ-1 за указанный период с таким номером корректировки уже существует", cvm.Copy());
        }

        [AvaloniaFact]
        public void FormIsPrintedToPdf()
        {
            Rsw1Db.Create();
            var list = AddForm(out var vm);
            vm.Table1_Selected = vm.Table1.Single();
            Rsw1Db.Run(vm.PrintBtn);
            string pdf = Rsw1Db.Dialog<PU.Views.Viewers.PDFViewer>(list).path;      // shown in the program's viewer
            // The name begins with the report kind, the number 7701234567 that also appears in the
            // text, the year and quarter code 3.
            Assert.StartsWith("RSW2014_7701234567_2014_3", Path.GetFileName(pdf));
            using var doc = UglyToad.PdfPig.PdfDocument.Open(pdf);
            string text = string.Join("\n", doc.GetPages().Select(p => p.Text));
            Assert.Contains("7701234567", text);
            Assert.Contains("РСВ-1", text);
        }

        [AvaloniaFact]
        public void Section1LinesAreTypedAndComputedOnesOnManualInput()
        {
            Rsw1Db.Create();
            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            Rsw1Db.Run(list.vm.AddBtn);
            var edit = Rsw1Db.Dialog<RSW2014_Edit>(list);
            var tab = edit.GetLogicalDescendants().OfType<TabItem>().Single(x => x.Header as string == "Раздел 1");
            var boxes = tab.GetLogicalDescendants().OfType<NumericUpDown>().ToList();
            Assert.All(boxes.Where(x => Grid.GetRow(x) == 1 || (Grid.GetRow(x) >= 12 && Grid.GetRow(x) <= 15)), x => Assert.True(x.IsEnabled));   // 100, 140-143
            boxes.First(x => Grid.GetRow(x) == 13).Value = 100m;
            Assert.Equal(100m, ((RSW2014_EditViewModel)edit.DataContext).s_144_0);
            // Row 2 is computed and stays read-only until manual input is checked.
            var l110 = boxes.First(x => Grid.GetRow(x) == 2);
            Assert.False(l110.IsEnabled);
            tab.GetLogicalDescendants().OfType<CheckBox>().Single().IsChecked = true;   // manual input
            Assert.True(l110.IsEnabled);
        }

        [AvaloniaFact]
        public void Sections24_34_And4AreAddedThroughTheirEditors()
        {
            Rsw1Db.Create();
            var list = Rsw1Db.Menu<RSW2014_List>("RSW2014_List", out _);
            var vm = list.vm;
            Rsw1Db.Run(vm.AddBtn);
            var edit = Rsw1Db.Dialog<RSW2014_Edit>(list);
            var evm = (RSW2014_EditViewModel)edit.DataContext;
            evm.YearSelInd = evm.YearsList.IndexOf("2014");
            // Period index 1 is stored as quarter 6, as the last assertion shows.
            evm.PeriodSelInd = 1;

            Rsw1Db.Run(evm.Add2_4Btn);
            var vm24 = (RSW2014_2_4_EditViewModel)Rsw1Db.Dialog<RSW2014_2_4_Edit>(edit).DataContext;
            vm24.CodeBase = 1;
            vm24.s_240_0 = 300m;
            Rsw1Db.Run(vm24.SaveBtn);
            Assert.Single(evm.Table2_4);

            Rsw1Db.Run(evm.Add3_4Btn);
            var vm34 = (RSW2014_3_4_EditViewModel)Rsw1Db.Dialog<PU.Views.FormsRSW1_2014.Razd_3.RSW2014_3_4_Edit>(edit).DataContext;
            vm34.NumOrd = 1;
            vm34.OKWED = "62.01";
            vm34.NameOKWED = "Разработка программного обеспечения";
            Rsw1Db.Run(vm34.SaveBtn);
            Assert.Equal("62.01", evm.Table3_4.Single().OKWED);

            Rsw1Db.Run(evm.Add4Btn);
            var vm4 = (RSW2014_4_EditViewModel)Rsw1Db.Dialog<PU.Views.FormsRSW1_2014.Razd_4.RSW2014_4_Edit>(edit).DataContext;
            vm4.NumOrd = 1;
            vm4.YearPer = 2014;
            vm4.Strah2014 = 42m;
            Rsw1Db.Run(vm4.SaveBtn);
            Assert.Single(evm.Table4);

            Rsw1Db.Run(evm.SaveBtn);
            while (edit.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any()) Rsw1Db.Message(edit);
            using var db = new pu6Entities();
            Assert.Equal(300m, db.FormsRSW2014_1_Razd_2_4.Single().s_240_0);
            Assert.Equal("62.01", db.FormsRSW2014_1_Razd_3_4.Single().OKWED);
            Assert.Equal(42m, db.FormsRSW2014_1_Razd_4.Single().Strah2014);
            Assert.Equal((byte)6, db.FormsRSW2014_1_1.Single().Quarter);
        }

        [AvaloniaFact]
        public void SectionEditorsRefuseDuplicateKeys()
        {
            Rsw1Db.Create();
            // The list the editor checks against already holds a 2.1 row with TariffCodeID 1, and
            // tariff choice 0 must clash with it.
            RSW2014_Stat.RSW_2_1_List = new System.Collections.Generic.List<FormsRSW2014_1_Razd_2_1> { new FormsRSW2014_1_Razd_2_1 { TariffCodeID = 1 } };
            RSW2014_Stat.Razd_2_1 = new FormsRSW2014_1_Razd_2_1();
            var w21 = new RSW2014_2_1_Edit();
            w21.Show();
            var vm21 = (RSW2014_2_1_EditViewModel)w21.DataContext;
            vm21.TariffCodeSelInd = 0;
            // SaveBtn_Click is called directly. The refusal appears in a message box and Saved
            // stays false.
            vm21.SaveBtn_Click();
            Assert.Contains("уже есть", Rsw1Db.Message(w21));
            Assert.False(RSW2014_Stat.Saved);

            RSW2014_Stat.RSW_5_List = new System.Collections.Generic.List<FormsRSW2014_1_Razd_5> { new FormsRSW2014_1_Razd_5 { NumOrd = 1 } };
            // The edited row reuses number 1 from the list, so the number check fires even though
            // a last name is given.
            RSW2014_Stat.Razd_5 = new FormsRSW2014_1_Razd_5 { NumOrd = 1 };
            var w5 = new RSW2014_5_Edit();
            w5.Show();
            var vm5 = (RSW2014_5_EditViewModel)w5.DataContext;
            vm5.LastName = "Петров";
            vm5.SaveBtn_Click();
            Assert.Contains("порядковый номер", Rsw1Db.Message(w5));
            // With a free number, the save reaches the last-name check instead.
            vm5.NumOrd = 2;
            vm5.LastName = null;
            vm5.SaveBtn_Click();
            Assert.Equal("Не заполнена фамилия", Rsw1Db.Message(w5));
            Assert.False(RSW2014_Stat.Saved);
        }
    }
}
