/*
 * Drives the DSO form through headless windows, as a user would, and checks the saved rows, the
 * XML pack and the printed PDF. Each test starts with SzvmDsoStdrDb.Create, opens the list from
 * the main-window menu, then runs commands and takes the newest dialog over each owner. Order
 * matters: a header form must be saved before employee entries can be added. The tests share the
 * static database path and options with every other test.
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
    /// Sharing this collection name keeps these tests from running alongside the others that reset
    /// the same static database settings.
    /// </summary>
    [Collection("PU database")]
    public class DsoTests
    {
        [AvaloniaFact]
        public void FormWithDsolRecordIsSavedWrittenToXmlAndPrinted()
        {
            // Creates a new temp folder and database holding one insurer and the two employees,
            // Иванов and Сидорова.
            SzvmDsoStdrDb.Create();
            var list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out var main);
            var vm = list.vm;

            // The expected "Петров" is the surname in the boss name that Create stores for the
            // insurer.
            SzvmDsoStdrDb.Run(vm.DSO_Edit_Open);
            var edit = SzvmDsoStdrDb.Dialog<DSO_Edit>(list);
            var evm = (DSO_EditViewModel)edit.DataContext;
            Assert.Equal("Петров", evm.ConfirmLastName);
            evm.year = 2023;
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            // Single also fails if saving left no file or more than one file in the list.
            Assert.Equal("ИСХД", vm.Files.Single().Type);

            // Adding an entry only works once a header form exists; the last test shows nothing
            // opens on an empty list.
            SzvmDsoStdrDb.Run(vm.Add_Open);
            var editStaff = SzvmDsoStdrDb.Dialog<SZV_DSO_EditStaff>(list);
            var svm = editStaff.vm;
            SzvmDsoStdrDb.Run(svm.StaffFrm);
            SzvmDsoStdrDb.PickStaff(editStaff, "Сидорова");
            // The XML and the PDF are later checked for "1234.50", so the sum is written with two
            // decimals.
            svm.Sum1 = 1234.5m;
            SzvmDsoStdrDb.Run(svm.AddBtn_Table1);
            var dsol = SzvmDsoStdrDb.Dialog<DSOLFrm>(editStaff);
            var lvm = (DSOLFrmViewModel)dsol.DataContext;
            lvm.datefrom = new DateTime(2023, 1, 1);
            lvm.dateto = new DateTime(2023, 3, 31);
            lvm.hours = 120;
            lvm.minutes = 30;
            SzvmDsoStdrDb.Run(lvm.SaveToDB);
            // Hours 120 and minutes 30 are shown in the table as "120 ,30", in exactly this
            // format.
            Assert.Equal("120 ,30", svm.ItemTable1.Single().Total);
            SzvmDsoStdrDb.Run(svm.SaveToDB);
            Assert.StartsWith("Сидорова", vm.Files2.Single().FIO);

            // reopened from the menu, the list shows the saved rows
            list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out main);
            vm = list.vm;
            // The reopened list fills through UI jobs, so WaitFor pumps them until the saved entry
            // appears.
            SzvmDsoStdrDb.WaitFor(() => vm.Files2.Count == 1);

            SzvmDsoStdrDb.Run(vm.Create_XML);
            var pack = SzvmDsoStdrDb.Dialog<DSO_CreateXml>(list);
            var xvm = (DSO_CreateXmlPackPackViewModel)pack.DataContext;
            // Exporting into the test folder makes the "*.XML" search below find exactly this
            // pack, since only one XML is written there.
            xvm.pathBrowser = SzvmDsoStdrDb.Dir;
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            string xml = File.ReadAllText(Directory.GetFiles(SzvmDsoStdrDb.Dir, "*.XML").Single());
            // The SNILS is written with a space and a two-digit control sum, so a control sum of 5
            // becomes "05".
            Assert.Contains("112-233-446 " + Utils.GetControlSumSSN("112-233-446").PadLeft(2, '0'), xml);
            Assert.Contains("1234.50", xml);

            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report", "DSO.pdf");
            // Deleting the old PDF first means the text check can only pass on a file written by
            // this print.
            if (File.Exists(pdf)) File.Delete(pdf);
            SzvmDsoStdrDb.Run(vm.PrintDSO);
            // The export runs asynchronously, and the viewer window appears only after the PDF
            // exists.
            SzvmDsoStdrDb.WaitFor(() => list.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>().Any());
            string text = SzvmDsoStdrDb.PdfText(pdf);
            Assert.Contains("Сидорова", text);
            Assert.Contains("1234.50", text);
        }

        /// <summary>
        /// An employee with no control number is still linked to the entry; a period with a cleared
        /// end date is refused with a message and left as it was; an empty flight time stays empty;
        /// "change" with no row chosen opens nothing.
        /// </summary>
        [AvaloniaFact]
        public void StaffEntryKeepsItsEmployeeAndRefusesAPeriodWithoutEndDate()
        {
            SzvmDsoStdrDb.Create();
            long staffId;
            // Clears Иванов's control number before the form is opened, and keeps the ID for the
            // link check below.
            using (var db = new pu6Entities())
            {
                var st = db.Staff.Single(x => x.LastName == "Иванов");
                st.ControlNumber = null;
                db.SaveChanges();
                staffId = st.ID;
            }
            var list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out var main);
            var vm = list.vm;
            SzvmDsoStdrDb.Run(vm.DSO_Edit_Open);
            var evm = (DSO_EditViewModel)SzvmDsoStdrDb.Dialog<DSO_Edit>(list).DataContext;
            evm.year = 2023;
            SzvmDsoStdrDb.Run(evm.SaveBtn);

            SzvmDsoStdrDb.Run(vm.Add_Open);
            var es = SzvmDsoStdrDb.Dialog<SZV_DSO_EditStaff>(list);
            SzvmDsoStdrDb.Run(es.vm.StaffFrm);
            SzvmDsoStdrDb.PickStaff(es, "Иванов");
            // The SNILS is still built from the insurance number when the control number is null.
            Assert.Equal(Utils.ParseSNILS("112233445", null), es.vm.SNILS);
            SzvmDsoStdrDb.Run(es.vm.AddBtn_Table1);
            var lvm = (DSOLFrmViewModel)SzvmDsoStdrDb.Dialog<DSOLFrm>(es).DataContext;
            lvm.datefrom = new DateTime(2023, 1, 1);
            lvm.dateto = new DateTime(2023, 3, 31);
            SzvmDsoStdrDb.Run(lvm.SaveToDB);
            SzvmDsoStdrDb.Run(es.vm.SaveToDB);
            // Clears the time in the database so the reopened period has no flight time.
            using (var db = new pu6Entities())
            {
                Assert.Equal(staffId, db.FormsSZV_DSO_Staff.Single().StaffID);
                db.FormsSZV_DSO_Dsol.Single().Hours = null;
                db.FormsSZV_DSO_Dsol.Single().Minutes = null;
                db.SaveChanges();
            }

            vm.SelectedFile2 = vm.Files2.Single();
            SzvmDsoStdrDb.Run(vm.DSO_Open);
            es = SzvmDsoStdrDb.Dialog<SZV_DSO_EditStaff>(list);
            // Index -1 means no row is chosen, so Edit must open no window over the entry dialog.
            es.vm.IndexTable1 = -1;
            SzvmDsoStdrDb.Run(es.vm.EditBtn_Table1);
            Assert.Empty(es.OwnedWindows);

            es.vm.IndexTable1 = 0;
            SzvmDsoStdrDb.Run(es.vm.EditBtn_Table1);
            var dsol = SzvmDsoStdrDb.Dialog<DSOLFrm>(es);
            lvm = (DSOLFrmViewModel)dsol.DataContext;
            // An empty time stays null on reopening and is not shown as 0.
            Assert.Null(lvm.hours);
            lvm.datefrom = new DateTime(2023, 2, 1);
            lvm.dateto = null;
            SzvmDsoStdrDb.Run(lvm.SaveToDB);
            // Saving without an end date shows a message over the period dialog and leaves it
            // open.
            Assert.NotNull(SzvmDsoStdrDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(dsol));
            Assert.True(dsol.IsVisible);
            // The in-memory entry still has the January start, so the February edit is applied
            // only when a save succeeds.
            Assert.Equal(new DateTime(2023, 1, 1), DSO_Stat.Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.Single().DateFrom);
            lvm.dateto = new DateTime(2023, 3, 31);
            SzvmDsoStdrDb.Run(lvm.SaveToDB);

            // Repeats the refusal check on the second table, starting from a one-day period that
            // saves normally.
            SzvmDsoStdrDb.Run(es.vm.AddBtn_Table2);
            var dsoy = (DSOYFrmViewModel)SzvmDsoStdrDb.Dialog<DSOYFrm>(es).DataContext;
            dsoy.datefrom = dsoy.dateto = new DateTime(2023, 1, 1);
            SzvmDsoStdrDb.Run(dsoy.SaveToDB);
            es.vm.IndexTable2 = 0;
            SzvmDsoStdrDb.Run(es.vm.EditBtn_Table2);
            var dsoyFrm = SzvmDsoStdrDb.Dialog<DSOYFrm>(es);
            dsoy = (DSOYFrmViewModel)dsoyFrm.DataContext;
            dsoy.datefrom = new DateTime(2023, 2, 1);
            dsoy.dateto = null;
            SzvmDsoStdrDb.Run(dsoy.SaveToDB);
            Assert.NotNull(SzvmDsoStdrDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(dsoyFrm));
            Assert.Equal(new DateTime(2023, 1, 1), DSO_Stat.Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.Single().DateFrom);
            // A refused save leaves the dialog open, so the test closes it itself.
            dsoyFrm.Close();

            SzvmDsoStdrDb.Run(es.vm.SaveToDB);
            // A new context reads from the database, not from the in-memory entry: the February
            // start saved on the retry is there, and the time is still empty.
            var row = new pu6Entities().FormsSZV_DSO_Dsol.Single();
            Assert.Equal(new DateTime(2023, 2, 1), row.DateFrom);
            Assert.Null(row.Hours);
            Assert.Null(row.Minutes);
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
            // None of the three commands has a selection to work on, so each one must return
            // without opening a dialog.
            SzvmDsoStdrDb.Run(list.vm.DSO_Open);
            SzvmDsoStdrDb.Run(list.vm.DSO_Edit_Edit);
            SzvmDsoStdrDb.Run(list.vm.Add_Open);
            Assert.Empty(list.OwnedWindows);
        }
    }
}
