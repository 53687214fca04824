/*
 * Covers RSW-2 farm forms for 2014 and 2015 through the headless UI, using the Rsw2Rw3Spw2Szv6Db
 * helpers to open menus, run commands and read dialogs. NewForm opens a year's list by menu key
 * and adds a form; the same list view serves both years. AddMember fills one section 2.2 row
 * through its editor and returns the editor's view model, so callers can check SaveClicked or read
 * the refusal left on screen. Saved forms are reopened, printed to PDF and exported to XML, which
 * is then parsed and checked.
 */
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using PU.Models;
using PU.ViewModels.FormsRSW2_2014;
using PU.Views.FormsRSW2_2014;
using Xunit;

namespace PU.Tests.Rsw2Rw3Spw2Szv6
{
    [Collection("PU database")]
    public class Rsw2Tests
    {
        /// <summary>Opens the list of the year from the menu and a new form in it.</summary>
        private static RSW2_2014_Edit NewForm(string menu, out RSW2_2014_List list)
        {
            // The menu key selects the year, so the same view type opens the 2014 or the 2015
            // list.
            list = Rsw2Rw3Spw2Szv6Db.Menu<RSW2_2014_List>(menu);
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            return Rsw2Rw3Spw2Szv6Db.Dialog<RSW2_2014_Edit>(list);
        }

        /// <summary>Adds a section 2.2 row (a member of the farm) through its editor.</summary>
        private static RSW2_2014_2_EditViewModel AddMember(RSW2_2014_Edit edit, string snils)
        {
            Rsw2Rw3Spw2Szv6Db.Run(edit.vm.AddBtn2);
            var vm2 = Rsw2Rw3Spw2Szv6Db.Dialog<RSW2_2014_2_Edit>(edit).vm;
            vm2.SNILS = snils;
            vm2.formData.LastName = "Петров";
            vm2.formData.FirstName = "Пётр";
            vm2.formData.SumOPS = 5000m;
            // The editor is returned even when saving is refused, with its message box still open
            // over the editor window.
            Rsw2Rw3Spw2Szv6Db.Run(vm2.SaveBtn);
            return vm2;
        }

        [AvaloniaFact]
        public void FormIsSavedShownAgainPrintedAndWrittenToXml()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var edit = NewForm("RSW2_2014_List", out var list);
            Assert.Equal((short)2014, edit.vm.formData.Year);
            edit.vm.formData.s_110_0 = 5000m;
            edit.vm.formData.CountEmployers = 1;
            AddMember(edit, "112-233-445 95");
            // The formatted SNILS is stored as its nine digits only, without dashes or the two
            // check digits.
            Assert.Equal("112233445", edit.vm.Table2.Single().InsuranceNumber);
            Rsw2Rw3Spw2Szv6Db.Run(edit.vm.SaveBtn);
            Assert.True(edit.vm.SaveClicked);

            list = Rsw2Rw3Spw2Szv6Db.Menu<RSW2_2014_List>("RSW2_2014_List");
            var vm = list.vm;
            vm.Table1_Selected = vm.Table1.Single();
            // EditBtn_Click is called directly instead of through a command; it needs
            // Table1_Selected set first.
            vm.EditBtn_Click();
            var evm = Rsw2Rw3Spw2Szv6Db.Dialog<RSW2_2014_Edit>(list).vm;
            Assert.Equal("Петров", evm.Table2.Single().LastName);

            Rsw2Rw3Spw2Szv6Db.Run(vm.printBtn);
            Assert.Contains("Петров", Rsw2Rw3Spw2Szv6Db.PdfText(list, "RSW2_7701234567_2014"));

            Rsw2Rw3Spw2Szv6Db.Run(vm.CreateXML);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<CreateXmlPack_RSW2_2014>(list);
            pack.vm.pathBrowser = Rsw2Rw3Spw2Szv6Db.Dir;
            Rsw2Rw3Spw2Szv6Db.Run(pack.vm.SaveBtn);
            Assert.StartsWith("Файл сохранен", Rsw2Rw3Spw2Szv6Db.Message(pack));
            // The 2014 format has no XML namespace, so plain element names reach the form under
            // the pack element.
            var rsw = XDocument.Load(pack.vm.pathBrowserXML).Root.Element("ПачкаВходящихДокументов").Element("РСВ2_2014");
            Assert.Equal("2014", rsw.Element("КалендарныйГод").Value);
            // Money is written with a dot and two decimals, so 5000 becomes "5000.00".
            Assert.Equal("5000.00", rsw.Element("Раздел2_2").Element("ЧленКФХ").Element("СуммаВзносовНаОПС").Value);
        }

        [AvaloniaFact]
        public void MemberRowWithWrongSnilsOrTakenNumberIsRefusedAndAutoCalcUsesTheMrot()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            using (var db = new pu6Entities()) { db.MROT.Add(new MROT { Year = 2015, Mrot = 5965m }); db.SaveChanges(); }
            var edit = NewForm("RSW2_2015_List", out var list);
            Assert.Equal((short)2015, edit.vm.formData.Year);

            // The check digits 00 do not match the number; 95 does, as the following rows show.
            var bad = AddMember(edit, "112-233-445 00");
            Assert.Contains("Страховой номер указан неверно", Rsw2Rw3Spw2Szv6Db.Message(Rsw2Rw3Spw2Szv6Db.Dialog<RSW2_2014_2_Edit>(edit)));
            Assert.False(bad.SaveClicked);
            // The refused row never reached the form's table.
            Assert.Empty(edit.vm.Table2);

            edit.vm.AutoCalc = true;
            var good = AddMember(edit, "112-233-445 95");
            Assert.True(good.SaveClicked);
            // With AutoCalc on, the typed 5000 is replaced by MROT × 26 % × 12: 5965 × 0.26 =
            // 1550.90, × 12 = 18610.80.
            Assert.Equal(System.Math.Round(5965m * 0.26m * 12, 2), edit.vm.Table2.Single().SumOPS);

            Rsw2Rw3Spw2Szv6Db.Run(edit.vm.AddBtn2);
            var dup = Rsw2Rw3Spw2Szv6Db.Dialog<RSW2_2014_2_Edit>(edit);
            dup.vm.SNILS = "112-233-445 95";
            dup.vm.formData.LastName = "Петров";
            // The new row reuses record number 1, already held by the saved member, so it is
            // refused even though its SNILS is valid.
            dup.vm.formData.NumRec = 1;
            Rsw2Rw3Spw2Szv6Db.Run(dup.vm.SaveBtn);
            Assert.Contains("Запись с номером 1 уже есть", Rsw2Rw3Spw2Szv6Db.Message(dup));

            // a 2015 form is written as an ЭДПФР document
            dup.Close();
            Rsw2Rw3Spw2Szv6Db.Run(edit.vm.SaveBtn);
            list = Rsw2Rw3Spw2Szv6Db.Menu<RSW2_2014_List>("RSW2_2015_List");
            list.vm.Table1_Selected = list.vm.Table1.Single();
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.CreateXML);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<CreateXmlPack_RSW2_2014>(list);
            // For a 2015 form the pack dialog hides the 2014 format option.
            Assert.False(pack.vm.Format2014Visible);
            pack.vm.pathBrowser = Rsw2Rw3Spw2Szv6Db.Dir;
            Rsw2Rw3Spw2Szv6Db.Run(pack.vm.SaveBtn);
            Rsw2Rw3Spw2Szv6Db.Message(pack);
            XNamespace ns = "http://пф.рф/ВС/РСВ-2/2015-01-01";
            // The 2015 document is namespaced, and the SNILS keeps its formatted form with dashes
            // and check digits.
            var rsw = XDocument.Load(pack.vm.pathBrowserXML).Root.Element(ns + "РСВ-2");
            Assert.Equal("112-233-445 95", rsw.Descendants(ns + "СтраховойНомер").Single().Value);
        }
    }
}
