/*
 * Runs the SZV-TD form list from start to finish in one test against a freshly created database.
 * The steps are: create a form with its signer, add an employee record with one event, write the
 * pack to XML, print it to PDF and copy the form. Each step uses the window its command opens and
 * checks the list view model or a fresh pu6Entities context. The "PU database" collection keeps
 * this test from running in parallel with the other database tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views;
using PU.Views.FormsSZV_TD;
using Xunit;

namespace PU.Tests.Efs
{
    [Collection("PU database")]
    public class SzvTdTests
    {
        [AvaloniaFact]
        public void FormWithEmployeeEventIsSavedWrittenToXmlAndPrinted()
        {
            EfsDb.Create();
            var list = new SZV_TD_List();
            list.Show();
            EfsDb.Run(list.vm.Add_Btn);
            var edit = (SZV_TD_EditViewModel)EfsDb.Dialog<SZV_TD_Edit>(list).DataContext;
            edit.ConfirmLastName = "Петров";
            edit.ConfirmFirstName = "Пётр";
            // The signer's last and first names are the only fields set, and the save must still
            // add one form to List1.
            EfsDb.Run(edit.SaveBtn);
            Assert.Single(list.vm.List1);
            list.vm.SelectedFile = list.vm.List1.Single();

            EfsDb.Run(list.vm.Add_Btn2);
            var staffWnd = EfsDb.Dialog<SZV_TD_EditStaff>(list);
            EfsDb.Run(staffWnd.vm.StaffBtn);
            // FormsOptions.StaffID is set to the only staff row before the picker closes. RunJobs
            // then runs the queued close handling, so the staff window has its employee before the
            // event is added.
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            EfsDb.Dialog<StaffFrm>(staffWnd).Close();
            Dispatcher.UIThread.RunJobs();
            EfsDb.Run(staffWnd.vm.AddEvent);
            var ev = (SZV_TD_EditStaff_EventViewModel)EfsDb.Dialog<SZV_TD_EditStaff_Event>(staffWnd).DataContext;
            // The event gets a type, a date and a position. The refusal test shows that saving
            // without a type fails.
            ev.SelectedType = ev.TypesOfEvents.First();
            ev.DateOfEvent = new DateTime(2024, 3, 1);
            ev.Event.Dolgn = "Инженер";
            EfsDb.Run(ev.SaveBtn);
            EfsDb.Run(staffWnd.vm.SaveBtn);
            Assert.Single(list.vm.List2);
            var record = new pu6Entities().FormsSZV_TD_2020_Staff.Single();
            Assert.Equal(list.vm.SelectedFile.ID, record.FormsSZV_TD_2020_ID);

            EfsDb.Run(list.vm.SZV_TD_XML);
            var xml = (SZV_TD_CreateXmlPackViewModel)EfsDb.Dialog<SZV_TD_CreateXmlPack>(list).DataContext;
            xml.pathBrowser = EfsDb.Dir;
            EfsDb.Run(xml.CreateXML);
            // The file is found by its name containing СЗВ-ТД. Single fails if the export wrote
            // none or more than one.
            var doc = XDocument.Load(Directory.GetFiles(EfsDb.Dir, "*СЗВ-ТД*.XML").Single());
            Assert.Equal("Инженер", doc.Descendants().Single(x => x.Name.LocalName == "Должность").Value);

            // The PDF path is built from the application base directory and the registration
            // number as Utils.ParseRegNum formats it. Any old file is deleted so that the wait can
            // only succeed on a new write.
            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report", "СЗВ-ТД_" + Utils.ParseRegNum("087-001-234567") + ".pdf");
            if (File.Exists(pdf)) File.Delete(pdf);
            EfsDb.Run(list.vm.Print);
            // Printing finishes after the command returns, so WaitFor polls until the file exists
            // and is non-empty.
            Assert.True(EfsDb.WaitFor(() => File.Exists(pdf) && new FileInfo(pdf).Length > 0));
            Assert.Contains("Иванов", EfsDb.PdfText(pdf));

            EfsDb.Run(list.vm.Copy_Btn);
            var copy = (SZV_TD_CopyViewModel)EfsDb.Dialog<SZV_TD_Copy>(list).DataContext;
            EfsDb.Run(copy.SaveBtn);
            // Copying duplicates the form together with its records, which gives two forms and two
            // stored events.
            Assert.Equal(2, list.vm.List1.Count);
            Assert.Equal(2, new pu6Entities().FormsSZV_TD_2020_Staff_Events.Count());
        }
    }
}
