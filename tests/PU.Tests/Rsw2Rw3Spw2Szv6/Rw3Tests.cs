/*
 * Covers RW-3 2015 forms: AddForm adds a form for 2015 with one section 3 row through the list and
 * its editors and saves it. One test reopens that form, prints it and exports it, then checks the
 * XML. The other shows that a second form for the same year, period and correction number is
 * refused, while a different correction number is accepted.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using PU.Models;
using PU.ViewModels.FormsRW3_2015;
using PU.Views.FormsRW3_2015;
using Xunit;

namespace PU.Tests.Rsw2Rw3Spw2Szv6
{
    [Collection("PU database")]
    public class Rw3Tests
    {
        /// <summary>Adds an RW-3 form for 2015, 6 months, with a section 3 row, through the list's Add.</summary>
        private static RW3_2015_List AddForm(byte corr = 0)
        {
            var list = Rsw2Rw3Spw2Szv6Db.Menu<RW3_2015_List>("RW3_2015_List");
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            var edit = Rsw2Rw3Spw2Szv6Db.Dialog<RW3_2015_Edit>(list);
            var evm = edit.vm;
            evm.formData.Year = 2015;
            // Quarter index 1 is stored as period 6, as the reopened form and the XML period code
            // both show.
            evm.QuarterIndex = 1;
            evm.formData.CorrectionNum = corr;
            evm.formData.CodeTar = 1;
            // The figure 1234.56 appears in the list's Sum column and is checked there by its
            // digits alone.
            evm.formData.s_100_0 = 1234.56m;
            evm.formData.s_200_1 = 100m;
            Rsw2Rw3Spw2Szv6Db.Run(evm.Add3Btn);
            var vm3 = Rsw2Rw3Spw2Szv6Db.Dialog<RW3_2015_3_Edit>(edit).vm;
            vm3.SelectedCodeBaseIndex = 1;
            vm3.Year = 2014;
            vm3.Month = 5;
            vm3.SumFee = 77.5m;
            Rsw2Rw3Spw2Szv6Db.Run(vm3.SaveBtn);
            // The section 3 row must be in the editor's table before SaveBtn, or nothing is stored
            // with the form.
            Assert.Single(evm.Table3);
            Rsw2Rw3Spw2Szv6Db.Run(evm.SaveBtn);
            return list;
        }

        [AvaloniaFact]
        public void FormIsSavedShownAgainPrintedAndWrittenToXml()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            AddForm();

            var list = Rsw2Rw3Spw2Szv6Db.Menu<RW3_2015_List>("RW3_2015_List");
            var vm = list.vm;
            // Only digits are compared, so group and decimal separators of any culture still give
            // "123456".
            Assert.Equal("123456", new string(vm.Table1.Single().Sum.Where(char.IsDigit).ToArray()));
            vm.Table1_Selected = vm.Table1.Single();
            vm.EditBtn();
            var evm = Rsw2Rw3Spw2Szv6Db.Dialog<RW3_2015_Edit>(list).vm;
            Assert.Equal((byte)6, evm.formData.Quarter);
            Assert.Equal(77.5m, evm.Table3.Single().SumFee);

            Rsw2Rw3Spw2Szv6Db.Run(vm.PrintBtn);
            string text = Rsw2Rw3Spw2Szv6Db.PdfText(list, "RW3_2015_7701234567_2015_6");
            Assert.Contains("7701234567", text);

            Rsw2Rw3Spw2Szv6Db.Run(vm.ExportBtn);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<CreateXmlPack_RW3_2015>(list);
            var pvm = (CreateXmlPack_RW3_2015ViewModel)pack.DataContext;
            pvm.pathBrowser = Rsw2Rw3Spw2Szv6Db.Dir;
            Rsw2Rw3Spw2Szv6Db.Run(pvm.SaveBtn);
            Assert.StartsWith("Файл сохранен", Rsw2Rw3Spw2Szv6Db.Message(pack));
            var doc = XDocument.Load(pvm.pathBrowserXML);
            XNamespace ns = "http://пф.рф/ВС/РВ-3/2015-01-01";
            var rw3 = doc.Root.Element(ns + "РВ-3");
            // Non-digit separators in the registration number are dropped before comparing.
            Assert.Equal("087001234567", new string(rw3.Element(ns + "РегНомерПФР").Value.Where(char.IsDigit).ToArray()));
            Assert.Equal("6", rw3.Element(ns + "КодОтчетногоПериода").Value);
            // SumFee 77.5 is written with two decimals.
            Assert.Equal("77.50", rw3.Descendants(ns + "СуммаВзносов").Single().Value);
        }

        [AvaloniaFact]
        public void SecondFormOfTheSamePeriodAndCorrectionIsRefused()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            AddForm();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<RW3_2015_List>("RW3_2015_List");
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            var edit = Rsw2Rw3Spw2Szv6Db.Dialog<RW3_2015_Edit>(list);
            edit.vm.formData.Year = 2015;
            edit.vm.QuarterIndex = 1;
            // This form repeats 2015, period 6 and correction 0, which is refused with the form
            // left unsaved.
            Rsw2Rw3Spw2Szv6Db.Run(edit.vm.SaveBtn);
            Assert.Contains("уже существует", Rsw2Rw3Spw2Szv6Db.Message(edit));
            Assert.False(edit.vm.SaveClicked);
            edit.vm.formData.CorrectionNum = 1;
            // With correction number 1 the same period is accepted; the second form has no section
            // 3 rows, so only the first form's row exists.
            Rsw2Rw3Spw2Szv6Db.Run(edit.vm.SaveBtn);
            using var db = new pu6Entities();
            Assert.Equal(2, db.FormsRW3_2015.Count());
            Assert.Single(db.FormsRW3_2015_Razd_3);
        }
    }
}
