/*
 * Exercises the СЗВ-М list: creating and editing a form, adding an employee, writing the XML pack
 * in two formats, printing, and filling and copying staff into a new form. Each step runs a
 * command through SzvmDsoStdrDb.Run, takes the window it opened with SzvmDsoStdrDb.Dialog, and
 * checks the list's rows, whose fields are strings. The list is reopened from the menu before the
 * XML step, so its counts come from stored rows. Options.ecpcheck is static and is set back to
 * false right after the one run that needs it.
 */
using System;
using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsSZVM_2016;
using Xunit;

namespace PU.Tests.SzvmDsoStdr
{
    /// <summary>
    /// Kept in the "PU database" collection, so xUnit does not run it alongside the other classes
    /// that share the data.
    /// </summary>
    [Collection("PU database")]
    public class SzvmTests
    {
        [AvaloniaFact]
        public void FormAndStaffAreSavedWrittenToXmlAndPrinted()
        {
            SzvmDsoStdrDb.Create();
            var list = SzvmDsoStdrDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out var main);
            var vm = list.vm;

            SzvmDsoStdrDb.Run(vm.Add_Btn);
            var edit = SzvmDsoStdrDb.Dialog<SZV_M_2016_Edit>(list);
            var evm = (SZV_M_2016_EditViewModel)edit.DataContext;
            evm.Year = 2022;
            evm.Month = 5;
            // TypeInfo 0 in the editor shows as ИСХД in the list row.
            evm.TypeInfo = 0;
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            // MONTH is a string in the list row, so month 5 is checked as "5".
            Assert.Equal("5", vm.M_List.Single().MONTH);
            Assert.Equal("ИСХД", vm.M_List.Single().TypeInfo);

            vm.SelectedM_List = vm.M_List.Single();
            SzvmDsoStdrDb.Run(vm.Edit_Btn);
            evm = (SZV_M_2016_EditViewModel)SzvmDsoStdrDb.Dialog<SZV_M_2016_Edit>(list).DataContext;
            // Editing loads the saved month back into the editor. Saving 6 changes that same row,
            // since Single below finds only one.
            Assert.Equal(5, evm.Month);
            evm.Month = 6;
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            Assert.Equal("6", vm.M_List.Single().MONTH);

            // Add_Btn_A adds to the form chosen in SelectedM_List just above.
            SzvmDsoStdrDb.Run(vm.Add_Btn_A);
            var editStaff = SzvmDsoStdrDb.Dialog<SZV_M_2016_EditStaff>(list);
            var svm = (SZV_M_2016_EditStaffViewModel)editStaff.DataContext;
            SzvmDsoStdrDb.Run(svm.Add_Btn);
            SzvmDsoStdrDb.PickStaff(editStaff, "Иванов");
            SzvmDsoStdrDb.Run(svm.SaveBtn);
            Assert.StartsWith("Иванов", vm.M_List2.Single().FIO);

            // reopened from the menu, the list shows the saved rows
            list = SzvmDsoStdrDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out main);
            vm = list.vm;
            // The Count column reads "1" for the one employee added before reopening.
            Assert.Equal("1", vm.M_List.Single().Count);

            vm.SelectedM_List = vm.M_List.Single();
            SzvmDsoStdrDb.Run(vm.CreateXML);
            var pack = SzvmDsoStdrDb.Dialog<SZV_M_CreateXmlPack>(list);
            var xvm = (SZV_M_2016_CreateXmlPackViewModel)pack.DataContext;
            xvm.pathBrowser = SzvmDsoStdrDb.Dir;
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            string xml = File.ReadAllText(Directory.GetFiles(SzvmDsoStdrDb.Dir, "*СЗВ-М*.XML").Single());
            // The older format carries the form type 1 and the number with a space and a two-digit
            // control sum, so a sum of 7 would appear as "07".
            Assert.Contains("<ТипФормы>1</ТипФормы>", xml);
            Assert.Contains("112-233-445 " + Utils.GetControlSumSSN("112-233-445").PadLeft(2, '0'), xml);
            Options.ecpcheck = true;                       // the 2023 format: СФР_ file with the ЭДСФР root
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            Options.ecpcheck = false;
            // The second run adds a file whose name starts with СФР_, and only that file is read
            // here.
            Assert.Contains("ЭДСФР", File.ReadAllText(Directory.GetFiles(SzvmDsoStdrDb.Dir, "СФР_*СЗВ-М*.XML").Single()));

            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report", "СЗВ-М_087-001-234567.pdf");
            // A stale PDF is removed, so the text read below comes from this print.
            if (File.Exists(pdf)) File.Delete(pdf);
            SzvmDsoStdrDb.Run(vm.Print);
            SzvmDsoStdrDb.WaitFor(() => list.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>().Any());
            string text = SzvmDsoStdrDb.PdfText(pdf);
            Assert.Contains("ООО Ромашка", text);
            Assert.Contains("Исходная", text);
        }

        [AvaloniaFact]
        public void FilledStaffAreCopiedIntoTheNewForm()
        {
            SzvmDsoStdrDb.Create();
            using (var db = new pu6Entities())
            {
                // Seeds a December 2021 form directly, giving the list one row to select and to
                // copy from.
                db.FormsSZV_M_2016.Add(new FormsSZV_M_2016 { InsurerID = Options.InsID, YEAR = 2021, MONTH = 12, TypeInfoID = 1, DateFilling = new DateTime(2022, 1, 10) });
                db.SaveChanges();
            }
            var list = SzvmDsoStdrDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out var main);
            var vm = list.vm;
            vm.SelectedM_List = vm.M_List.Single();

            SzvmDsoStdrDb.Run(vm.Add_Btn_A_Fill);
            var fill = SzvmDsoStdrDb.Dialog<SZV_M_2016_FillStaff>(list);
            var fvm = (SZV_M_2016_FillStaffViewModel)fill.DataContext;
            // Two employees are offered for filling.
            Assert.Equal(2, fvm.staffALLcnt);
            // Every row is ticked, so both employees are copied into the form.
            foreach (var row in fvm.Grid) row.CheckIT = true;
            SzvmDsoStdrDb.Run(fvm.SaveBtn);
            Assert.Equal(2, vm.M_List2.Count);
            // The first copied row is a man, so Sex shows "М".
            Assert.Equal("М", vm.M_List2.First().Sex);       // Sex 0 is a man

            SzvmDsoStdrDb.Run(vm.Edit_Btn);                        // an edit first must not empty the copy
            SzvmDsoStdrDb.Run(((SZV_M_2016_EditViewModel)SzvmDsoStdrDb.Dialog<SZV_M_2016_Edit>(list).DataContext).SaveBtn);
            SzvmDsoStdrDb.Run(vm.Copy_Btn);
            var copy = SzvmDsoStdrDb.Dialog<SZV_M_2016_Copy>(list);
            var cvm = (SZV_M_2016_CopyViewModel)copy.DataContext;
            // The copy dialog names the source form's month, December.
            Assert.Equal("Декабрь", cvm.CurrentMonth);
            cvm.Year = 2022;
            cvm.Month = 1;
            SzvmDsoStdrDb.Run(cvm.SaveBtn);

            // The copy becomes a January 2022 form holding both staff rows, while the December
            // 2021 source still holds its two.
            var copied = vm.M_List.Single(x => x.YEAR == "2022");
            Assert.Equal("1", copied.MONTH);
            Assert.Equal("2", copied.Count);
            Assert.Equal("2", vm.M_List.Single(x => x.YEAR == "2021").Count);
        }
    }
}
