/*
 * Shared steps that build an EFS-1 pack through its windows, and tests that check the pack is
 * stored, written to XML, printed to PDF and copied. NewPack and AddTdRecord are also called by
 * the section tests. NewPack expects a database just made by EfsDb.Create, and AddTdRecord expects
 * the window that NewPack returns. Both leave the pack window open for the caller to keep driving.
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
using PU.Views.FormsEFS;
using PU.Views.FormsSZV_TD;
using Xunit;

namespace PU.Tests.Efs
{
    [Collection("PU database")]
    public class EfsPackTests
    {
        /// <summary>Adds a pack through EFS_Edit from the pack window and returns the open window.</summary>
        internal static EFS_List NewPack()
        {
            var list = new EFS_List();
            list.Show();
            // The add command opens EFS_Edit owned by the list, and saving it stores the pack and
            // refreshes the list.
            EfsDb.Run(list.vm.EFS_Edit_Open);
            var edit = (EFS_EditViewModel)EfsDb.Dialog<EFS_Edit>(list).DataContext;
            // These are the signer's post and name; the surname comes back as the leader in the
            // written XML.
            edit.ConfirmDolgn = "Директор";
            edit.ConfirmLastName = "Петров";
            edit.ConfirmFirstName = "Пётр";
            EfsDb.Run(edit.SaveBtn);
            return list;
        }

        /// <summary>Adds the employee's subsection 1.1 record with one hiring event through the pack window.</summary>
        internal static void AddTdRecord(EFS_List list)
        {
            // Opens the subsection 1.1 employee editor from the pack window.
            EfsDb.Run(list.vm.SZV_TD_EditStaffFrm);
            var staffWnd = EfsDb.Dialog<SZV_TD_EditStaff>(list);
            var vm = staffWnd.vm;
            EfsDb.Run(vm.StaffBtn);
            // The staff picker returns its choice through the static StaffID. Single relies on the
            // created database holding exactly one employee, whose surname the XML test checks
            // later.
            FormsOptions.StaffID = new pu6Entities().Staff.Single().ID;
            EfsDb.Dialog<StaffFrm>(staffWnd).Close();
            // Closing the picker and running the queued jobs lets the editor take up the chosen
            // employee before any events are added.
            Dispatcher.UIThread.RunJobs();
            EfsDb.Run(vm.AddEvent);
            var ev = (SZV_TD_EditStaff_EventViewModel)EfsDb.Dialog<SZV_TD_EditStaff_Event>(staffWnd).DataContext;
            // The first event type on offer is used as the hiring event.
            ev.SelectedType = ev.TypesOfEvents.First();
            ev.DateOfEvent = new DateTime(2024, 3, 1);
            ev.Event.Dolgn = "Инженер";
            ev.Event.OsnName1 = "Приказ";
            ev.Event.OsnDate1 = new DateTime(2024, 2, 28);
            ev.Event.OsnNum1 = "15-к";
            EfsDb.Run(ev.SaveBtn);
            // The saved event shows in the editor's Events before the record itself is saved.
            Assert.Single(vm.Events);
            EfsDb.Run(vm.SaveBtn);
        }

        [AvaloniaFact]
        public void PackAddedInEditorIsListedAndReopened()
        {
            EfsDb.Create();
            var list = NewPack();
            // Single works because this pack is the only row in FormsEFS_2023.
            var pack = new pu6Entities().FormsEFS_2023.Single();
            Assert.Equal("Петров", pack.ConfirmLastName);
            Assert.Equal(pack.ID, list.vm.EFS1_Insurer.Single().ID);
            list.Close();

            // A new window loads the pack from the database, not from the closed window.
            var again = new EFS_List();
            again.Show();
            Assert.Equal(pack.ID, again.vm.EFS1_Insurer.Single().ID);
        }

        [AvaloniaFact]
        public void TickedRecordsAreWrittenToTheEfs1File()
        {
            EfsDb.Create();
            var list = NewPack();
            AddTdRecord(list);
            var doc = EfsDb.WriteXml(list, "Table2");
            // The employee and leader elements are matched in the EFS-1 namespace, while their
            // children are matched by local name only.
            XNamespace pfr = "http://пф.рф/ЕФС-1/2022-09-22";
            var zl = doc.Descendants(pfr + "ЗЛ").Single();
            Assert.Equal("Иванов", zl.Descendants().First(x => x.Name.LocalName == "Фамилия").Value);
            Assert.Equal("Инженер", zl.Descendants().Single(x => x.Name.LocalName == "Должность").Value);
            Assert.Equal("15-к", zl.Descendants().Single(x => x.Name.LocalName == "Номер").Value);
            Assert.Equal("Петров", doc.Descendants(pfr + "Руководитель").Single().Descendants().First(x => x.Name.LocalName == "Фамилия").Value);
        }
        [AvaloniaFact]
        public void PackIsPrintedToPdf()
        {
            EfsDb.Create();
            var list = NewPack();
            AddTdRecord(list);
            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "report.pdf");
            // Deleting the old report first means the file found below was written by this print.
            if (File.Exists(pdf)) File.Delete(pdf);
            EfsDb.Run(list.vm.PrintEFS);
            // The file is checked through WaitFor because it may appear after the command returns,
            // and it must also be non-empty.
            Assert.True(EfsDb.WaitFor(() => File.Exists(pdf) && new FileInfo(pdf).Length > 0));
            Assert.Contains("Иванов", EfsDb.PdfText(pdf));
        }
        [AvaloniaFact]
        public void CopyWithSubsection11AnnulsTheCopiedEvents()
        {
            EfsDb.Create();
            var list = NewPack();
            AddTdRecord(list);
            // Copy_Btn1 opens the copy dialog with type1 set, which is the subsection 1.1 copy.
            EfsDb.Run(list.vm.Copy_Btn1);
            var copy = (EFS_CopyViewModel)EfsDb.Dialog<EFS_Copy>(list).DataContext;
            Assert.True(copy.type1);
            copy.Annuled_CheckBox = true;
            copy.Annuled_DateTime = new DateTime(2024, 4, 1);
            EfsDb.Run(copy.SaveBtn);

            var db = new pu6Entities();
            Assert.Equal(2, db.FormsEFS_2023.Count());
            var copied = db.FormsSZV_TD_2020_Staff_Events.OrderBy(x => x.ID).ToList();
            Assert.Equal(2, copied.Count);
            // The two events share a UUID, and the later one, the copy, is annulled on the date
            // set in the dialog.
            Assert.Equal(copied[0].UUID, copied[1].UUID);
            Assert.True(copied[1].Annuled);
            Assert.Equal(new DateTime(2024, 4, 1), copied[1].AnnuleDate);
        }
    }
}
