/*
 * Tests the rules for events on SZV-TD employee records by driving the EFS pack windows as a user
 * would. Each test first recreates the database with EfsDb.Create. It then runs view-model
 * commands and picks up the dialog each command opened under its owner window. Results are checked
 * through a fresh pu6Entities context, so the assertions see what reached the database and not
 * in-memory state. The "PU database" collection keeps xUnit from running these tests in parallel
 * with other classes in that collection, which share the database and static option classes such
 * as FormsOptions.
 */
using System;
using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsEFS;
using PU.Views.FormsEFS.Oss;
using PU.Views.FormsSZV_TD;
using Xunit;

namespace PU.Tests.Efs
{
    [Collection("PU database")]
    public class EventRuleTests
    {
        /// <summary>
        /// The event goes through annulment and deletion. The first save, annulled but with no
        /// date, must be refused. The second save, with a date, must be stored as annulled. After
        /// the record is reopened, the grid shows the event as cancelled, and deleting it with a
        /// confirmed prompt must leave no event rows.
        /// </summary>
        [AvaloniaFact]
        public void EventIsAnnulledAndDeletedFromTheEmployeeRecord()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            EfsPackTests.AddTdRecord(list);
            // The selection must be set before the edit command runs, because the command opens
            // the selected record. Single throws if the grid holds anything other than exactly one
            // row.
            list.vm.SelectedIDSZV_TD = list.vm.StaffGrid_Col.Single();
            EfsDb.Run(list.vm.SZV_TD_EditStaffFrmEdit);
            var staffWnd = EfsDb.Dialog<SZV_TD_EditStaff>(list);
            staffWnd.vm.SelectedEventIndex = 0;
            EfsDb.Run(staffWnd.vm.EditEvent);
            // The event dialog is found among the staff window's owned windows. Its view model is
            // reached through DataContext and cast to the concrete type.
            var ev = (SZV_TD_EditStaff_EventViewModel)EfsDb.Dialog<SZV_TD_EditStaff_Event>(staffWnd).DataContext;
            Assert.Equal("Инженер", ev.Event.Dolgn);
            ev.Annuled = true;
            EfsDb.Run(ev.SaveBtn);                           // annulled without a date: refused
            // Annuled on the stored event is still null, so the refused save left nothing half
            // applied.
            Assert.Null(ev.Event.Annuled);
            ev.AnnuleDate = new DateTime(2024, 5, 1);
            EfsDb.Run(ev.SaveBtn);
            // Event changes reach the database only when the staff window itself is saved, so both
            // saves are needed before the check.
            EfsDb.Run(staffWnd.vm.SaveBtn);
            Assert.True(new pu6Entities().FormsSZV_TD_2020_Staff_Events.Single().Annuled);

            list.vm.SelectedIDSZV_TD = list.vm.StaffGrid_Col.Single();
            EfsDb.Run(list.vm.SZV_TD_EditStaffFrmEdit);
            staffWnd = EfsDb.Dialog<SZV_TD_EditStaff>(list);
            // The events grid shows an annulled event as text starting with "Отменено", not as a
            // flag.
            Assert.StartsWith("Отменено", staffWnd.vm.Events.Single().Annuled);
            staffWnd.vm.SelectedEventIndex = 0;
            ((System.Windows.Input.ICommand)staffWnd.vm.DelEvent).Execute(null);
            // Dialog only asserts that the confirmation box opened. The answer is set in
            // MessageOptions.Choise before the box is closed.
            EfsDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(staffWnd);
            MessageOptions.Choise = true;                      // "Да" in the confirmation box
            // Closing every owned window closes the confirmation box. RunJobs then runs the UI
            // work queued by the close before the staff window is saved.
            foreach (var box in staffWnd.OwnedWindows.ToList()) ((Avalonia.Controls.Window)box).Close();
            Dispatcher.UIThread.RunJobs();
            EfsDb.Run(staffWnd.vm.SaveBtn);
            Assert.Empty(new pu6Entities().FormsSZV_TD_2020_Staff_Events);
        }

        /// <summary>
        /// Three refusals against one fresh pack: an employee record with no employee and an event
        /// with no type, an OSS correction number that is not three digits, and an EFS-1 file with
        /// no ticked records. Each must leave no row or file behind.
        /// </summary>
        [AvaloniaFact]
        public void RecordsAreRefusedWithoutTheirRequiredFields()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();

            // An employee record without an employee, and an event without its type.
            EfsDb.Run(list.vm.SZV_TD_EditStaffFrm);
            var staffWnd = EfsDb.Dialog<SZV_TD_EditStaff>(list);
            EfsDb.Run(staffWnd.vm.AddEvent);
            var ev = (SZV_TD_EditStaff_EventViewModel)EfsDb.Dialog<SZV_TD_EditStaff_Event>(staffWnd).DataContext;
            EfsDb.Run(ev.SaveBtn);
            // The typeless event is not added to the record's list. The following save is then
            // refused because no employee was chosen.
            Assert.Empty(staffWnd.vm.Events);
            EfsDb.Run(staffWnd.vm.SaveBtn);
            Assert.Empty(new pu6Entities().FormsSZV_TD_2020_Staff);

            // An OSS correction number that is not three digits.
            list.vm.SelectedTab = 5;
            EfsDb.Run(list.vm.EFS_OSS_AddFrm);
            // The OSS dialog's view model is reached through its vm property, and KorNum is set on
            // the model it edits.
            var oss = EfsDb.Dialog<EFS_OSS_Edit>(list).vm;
            oss.OSS.KorNum = "1";
            EfsDb.Run(oss.SaveBtn);
            Assert.Empty(new pu6Entities().FormsOSS_2023);

            // An EFS-1 file with no ticked records.
            EfsDb.Run(list.vm.CreateXML);
            var xml = (EFS_CreateXmlViewModel)EfsDb.Dialog<EFS_CreateXml>(list).DataContext;
            // The export is pointed at EfsDb.Dir, the same folder the assertion then scans for
            // *.XML.
            xml.pathBrowser = EfsDb.Dir;
            EfsDb.Run(xml.CreateXML);
            Assert.Empty(Directory.GetFiles(EfsDb.Dir, "*.XML"));
        }

        [AvaloniaFact]
        public void EventOpenedReadOnlyFromStdRIsNotSaved()
        {
            EfsDb.Create();
            var list = EfsPackTests.NewPack();
            EfsPackTests.AddTdRecord(list);
            SZV_TD_Stat.formsSZV = new pu6Entities().FormsSZV_TD_2020_Staff.Single();
            FormsOptions.Action = "edit";
            FormsOptions.RowIndex = 0;
            var wnd = new SZV_TD_EditStaff_Event();
            wnd.Show();
            var ev = (SZV_TD_EditStaff_EventViewModel)wnd.DataContext;
            Assert.Equal("Инженер", ev.Event.Dolgn);
            ev.ReadOnlyStart();
            // isSaveBtn is reset to false so that a save would show up as true. In read-only mode
            // the save command must neither set it nor close the window.
            FormsOptions.isSaveBtn = false;
            EfsDb.Run(ev.SaveBtn);
            Assert.False(FormsOptions.isSaveBtn);
            Assert.True(wnd.IsVisible);
        }
    }
}
