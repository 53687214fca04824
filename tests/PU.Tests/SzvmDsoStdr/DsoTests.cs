/*
 * Drives the ДСО screens end to end through the headless UI. The list's command opens the form
 * editor, and saving it puts one ИСХД file in the list. The staff editor then adds an employee
 * with one ДСОЛ period. The list, reopened from the menu, writes the XML pack to SzvmDsoStdrDb.Dir
 * and prints a PDF whose text is read back. Every command goes through SzvmDsoStdrDb.Run, and each
 * window it opens is taken with SzvmDsoStdrDb.Dialog from its owner before its view model is set.
 */
using System;
using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsSZV_DSO_2023;
using Xunit;

namespace PU.Tests.SzvmDsoStdr
{
    /// <summary>
    /// Shares the "PU database" collection with the other test classes, so xUnit runs them one
    /// after another rather than in parallel against the same data.
    /// </summary>
    [Collection("PU database")]
    public class DsoTests
    {
        [AvaloniaFact]
        public void FormWithDsolRecordIsSavedWrittenToXmlAndPrinted()
        {
            SzvmDsoStdrDb.Create();
            // The main window comes back through the out parameter, but the test only works with
            // the list view.
            var list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out var main);
            var vm = list.vm;

            SzvmDsoStdrDb.Run(vm.DSO_Edit_Open);
            var edit = SzvmDsoStdrDb.Dialog<DSO_Edit>(list);
            var evm = (DSO_EditViewModel)edit.DataContext;
            Assert.Equal("Петров", evm.ConfirmLastName);
            evm.year = 2023;
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            Assert.Equal("ИСХД", vm.Files.Single().Type);

            SzvmDsoStdrDb.Run(vm.Add_Open);
            var editStaff = SzvmDsoStdrDb.Dialog<SZV_DSO_EditStaff>(list);
            var svm = editStaff.vm;
            SzvmDsoStdrDb.Run(svm.StaffFrm);
            SzvmDsoStdrDb.PickStaff(editStaff, "Сидорова");
            svm.Sum1 = 1234.5m;
            SzvmDsoStdrDb.Run(svm.AddBtn_Table1);
            var dsol = SzvmDsoStdrDb.Dialog<DSOLFrm>(editStaff);
            var lvm = (DSOLFrmViewModel)dsol.DataContext;
            lvm.datefrom = new DateTime(2023, 1, 1);
            lvm.dateto = new DateTime(2023, 3, 31);
            lvm.hours = 120;
            lvm.minutes = 30;
            SzvmDsoStdrDb.Run(lvm.SaveToDB);
            // The period of 120 hours and 30 minutes shows in the staff table's total as "120
            // ,30".
            Assert.Equal("120 ,30", svm.ItemTable1.Single().Total);
            SzvmDsoStdrDb.Run(svm.SaveToDB);
            Assert.StartsWith("Сидорова", vm.Files2.Single().FIO);

            // reopened from the menu, the list shows the saved rows
            list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out main);
            vm = list.vm;
            // Waits until the reopened list holds the saved employee row before the XML command
            // relies on it.
            SzvmDsoStdrDb.WaitFor(() => vm.Files2.Count == 1);

            SzvmDsoStdrDb.Run(vm.Create_XML);
            var pack = SzvmDsoStdrDb.Dialog<DSO_CreateXml>(list);
            var xvm = (DSO_CreateXmlPackPackViewModel)pack.DataContext;
            xvm.pathBrowser = SzvmDsoStdrDb.Dir;
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            string xml = File.ReadAllText(Directory.GetFiles(SzvmDsoStdrDb.Dir, "*.XML").Single());
            // The XML must carry the employee's number, a space, then its control sum padded to
            // two digits, so a sum of 5 would appear as "05".
            Assert.Contains("112-233-446 " + Utils.GetControlSumSSN("112-233-446").PadLeft(2, '0'), xml);
            // The 1234.5 entered in the staff editor is written with two decimals.
            Assert.Contains("1234.50", xml);

            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report", "DSO.pdf");
            // Any PDF left from an earlier run is deleted first, so the text read below can only
            // come from this print.
            if (File.Exists(pdf)) File.Delete(pdf);
            SzvmDsoStdrDb.Run(vm.PrintDSO);
            SzvmDsoStdrDb.WaitFor(() => list.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>().Any());
            string text = SzvmDsoStdrDb.PdfText(pdf);
            Assert.Contains("Сидорова", text);
            Assert.Contains("1234.50", text);
        }

        /// <summary>
        /// On an empty list nothing is chosen yet: opening, changing or adding opens nothing and
        /// does not crash.
        /// </summary>
        [AvaloniaFact]
        public void EmptyListButtonsOpenNothing()
        {
            SzvmDsoStdrDb.Create();
            var list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out var main);
            SzvmDsoStdrDb.Run(list.vm.DSO_Open);
            SzvmDsoStdrDb.Run(list.vm.DSO_Edit_Edit);
            SzvmDsoStdrDb.Run(list.vm.Add_Open);
            // None of the three commands may leave a window owned by the list.
            Assert.Empty(list.OwnedWindows);
        }
    }
}
