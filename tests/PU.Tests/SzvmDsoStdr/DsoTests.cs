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
    [Collection("PU database")]
    public class DsoTests
    {
        [AvaloniaFact]
        public void FormWithDsolRecordIsSavedWrittenToXmlAndPrinted()
        {
            PartFDb.Create();
            var list = PartFDb.Menu<DSO_List>("DSO_List", out var main);
            var vm = list.vm;

            PartFDb.Run(vm.DSO_Edit_Open);
            var edit = PartFDb.Dialog<DSO_Edit>(list);
            var evm = (DSO_EditViewModel)edit.DataContext;
            Assert.Equal("Петров", evm.ConfirmLastName);
            evm.year = 2023;
            PartFDb.Run(evm.SaveBtn);
            Assert.Equal("ИСХД", vm.Files.Single().Type);

            PartFDb.Run(vm.Add_Open);
            var editStaff = PartFDb.Dialog<SZV_DSO_EditStaff>(list);
            var svm = editStaff.vm;
            PartFDb.Run(svm.StaffFrm);
            PartFDb.PickStaff(editStaff, "Сидорова");
            svm.Sum1 = 1234.5m;
            PartFDb.Run(svm.AddBtn_Table1);
            var dsol = PartFDb.Dialog<DSOLFrm>(editStaff);
            var lvm = (DSOLFrmViewModel)dsol.DataContext;
            lvm.datefrom = new DateTime(2023, 1, 1);
            lvm.dateto = new DateTime(2023, 3, 31);
            lvm.hours = 120;
            lvm.minutes = 30;
            PartFDb.Run(lvm.SaveToDB);
            Assert.Equal("120 ,30", svm.ItemTable1.Single().Total);
            PartFDb.Run(svm.SaveToDB);
            Assert.StartsWith("Сидорова", vm.Files2.Single().FIO);

            // reopened from the menu, the list shows the saved rows
            list = PartFDb.Menu<DSO_List>("DSO_List", out main);
            vm = list.vm;
            PartFDb.WaitFor(() => vm.Files2.Count == 1);

            PartFDb.Run(vm.Create_XML);
            var pack = PartFDb.Dialog<DSO_CreateXml>(list);
            var xvm = (DSO_CreateXmlPackPackViewModel)pack.DataContext;
            xvm.pathBrowser = PartFDb.Dir;
            PartFDb.Run(xvm.CreateXML);
            string xml = File.ReadAllText(Directory.GetFiles(PartFDb.Dir, "*.XML").Single());
            Assert.Contains("112-233-446 " + Utils.GetControlSumSSN("112-233-446").PadLeft(2, '0'), xml);
            Assert.Contains("1234.50", xml);

            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report", "DSO.pdf");
            if (File.Exists(pdf)) File.Delete(pdf);
            PartFDb.Run(vm.PrintDSO);
            PartFDb.WaitFor(() => list.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>().Any());
            string text = PartFDb.PdfText(pdf);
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
            PartFDb.Create();
            var list = PartFDb.Menu<DSO_List>("DSO_List", out var main);
            PartFDb.Run(list.vm.DSO_Open);
            PartFDb.Run(list.vm.DSO_Edit_Edit);
            PartFDb.Run(list.vm.Add_Open);
            Assert.Empty(list.OwnedWindows);
        }
    }
}
