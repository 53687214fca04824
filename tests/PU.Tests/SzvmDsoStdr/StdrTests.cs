/*
 * Tests the STD-R employee-history list, which is built from SZV-TD forms that the tests write
 * straight to the database. AddHiring stores one form holding one hiring event for one employee.
 * Each test then opens the list from the menu and waits for it to fill. It then checks the tab
 * counts, the child dialogs, the exported XML and the PDF report.
 */
using System;
using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsSTD_R;
using Xunit;

namespace PU.Tests.SzvmDsoStdr
{
    /// <summary>
    /// Shares the collection with the DSO tests, because both reset the same static database
    /// settings.
    /// </summary>
    [Collection("PU database")]
    public class StdrTests
    {
        /// <summary>An SZV-TD form with a hiring event for the employee with this last name.</summary>
        private static void AddHiring(string lastName)
        {
            // The form, the staff row, the event and the new event type are linked by navigation
            // properties, so adding the row stores them all in one SaveChanges.
            using var db = new pu6Entities();
            var type = new FormsSZV_TD_2020_TypesOfEvents { Name = "ПРИЕМ", Code = "1" };
            var form = new FormsSZV_TD_2020 { InsurerID = Options.InsID, Year = 2023, Month = 2, DateFilling = new DateTime(2023, 2, 3), ConfirmDolgn = "Директор", ConfirmLastName = "Петров", ConfirmFirstName = "Петр" };
            // Single requires exactly one employee with this last name; Create adds one Иванов and
            // one Сидорова.
            var row = new FormsSZV_TD_2020_Staff { FormsSZV_TD_2020 = form, StaffID = db.Staff.Single(x => x.LastName == lastName).ID };
            row.FormsSZV_TD_2020_Staff_Events.Add(new FormsSZV_TD_2020_Staff_Events { UUID = Guid.NewGuid(), FormsSZV_TD_2020_TypesOfEvents = type, DateOfEvent = new DateTime(2023, 2, 1), Dolgn = "Бухгалтер", Sovmestitel = "", OsnName1 = "Приказ", OsnNum1 = "12", OsnDate1 = new DateTime(2023, 2, 1) });
            db.FormsSZV_TD_2020_Staff.Add(row);
            db.SaveChanges();
        }

        [AvaloniaFact]
        public void EmployeeHistoryIsListedWrittenToXmlAndPrinted()
        {
            SzvmDsoStdrDb.Create();
            AddHiring("Иванов");
            var list = SzvmDsoStdrDb.Menu<STD_R_List>("STD_R_List", out var main);
            var vm = list.vm;
            // The list loads through UI jobs, so the test waits for the single employee before
            // checking the tab counts.
            SzvmDsoStdrDb.WaitFor(() => vm.StaffGrid_Col.Count == 1);
            Assert.StartsWith("Иванов", vm.STD_R_List.Single().FIO);
            Assert.Equal("Мероприятия (1)", vm.Tab1_Text);
            Assert.Equal("СЗВ-ТД (1)", vm.Tab3_Text);

            SzvmDsoStdrDb.Run(vm.OpenChild);                     // the events tab: the event opens read-only
            Assert.NotNull(SzvmDsoStdrDb.Dialog<PU.Views.FormsSZV_TD.SZV_TD_EditStaff_Event>(list));
            vm.SelectedTab = 2;                                  // the forms tab: the employee's row in the chosen form opens
            SzvmDsoStdrDb.Run(vm.OpenChild);
            // The opened row must belong to the form chosen on the forms tab and to Иванов.
            var row = SzvmDsoStdrDb.Dialog<PU.Views.FormsSZV_TD.SZV_TD_EditStaff>(list).vm.Staff_TD;
            Assert.Equal(vm.SelectedSZV_TD3.ID, row.FormsSZV_TD_2020_ID);
            Assert.StartsWith("Иванов", row.Staff.LastName);

            SzvmDsoStdrDb.Run(vm.CreateXML);
            var pack = SzvmDsoStdrDb.Dialog<SZV_R_CreateXmlPack>(list);
            var xvm = (SZV_R_CreateXmlPackViewModel)pack.DataContext;
            xvm.pathBrowser = SzvmDsoStdrDb.Dir;
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            // The pack is written asynchronously, so the test waits until exactly one matching
            // file exists before reading it.
            SzvmDsoStdrDb.WaitFor(() => Directory.GetFiles(SzvmDsoStdrDb.Dir, "*СЗВ-Р*.XML").Length == 1);
            string xml = File.ReadAllText(Directory.GetFiles(SzvmDsoStdrDb.Dir, "*СЗВ-Р*.XML").Single());
            Assert.Contains("Бухгалтер", xml);
            Assert.Contains("<УТ2:Фамилия>Иванов</УТ2:Фамилия>", xml);

            SzvmDsoStdrDb.Run(vm.Print);
            SzvmDsoStdrDb.WaitFor(() => list.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>().Any());
            // Unlike the DSO report, this report is read from "report.pdf" directly under the
            // Reports folder.
            string text = SzvmDsoStdrDb.PdfText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "report.pdf"));
            Assert.Contains("Иванов", text);
            Assert.Contains("Бухгалтер", text);
        }

        [AvaloniaFact]
        public void StatementDatesGoToXmlUnlessTheStatementIsWithdrawn()
        {
            SzvmDsoStdrDb.Create();
            AddHiring("Иванов");
            using (var db = new pu6Entities())
            {
                // AddHiring made the only staff row, so the statement dates are set on it.
                var row = db.FormsSZV_TD_2020_Staff.Single();
                row.ZayavOPredostDate = new DateTime(2023, 1, 20);     // no status chosen: written as «подано» in SZV-TD
                row.ZayavOProdoljDate = new DateTime(2023, 1, 25);
                row.ZayavOProdoljState = 2;                            // «отозвано»
                db.SaveChanges();
            }
            var list = SzvmDsoStdrDb.Menu<STD_R_List>("STD_R_List", out var main);
            var vm = list.vm;
            SzvmDsoStdrDb.WaitFor(() => vm.StaffGrid_Col.Count == 1);

            SzvmDsoStdrDb.Run(vm.CreateXML);
            var xvm = (SZV_R_CreateXmlPackViewModel)SzvmDsoStdrDb.Dialog<SZV_R_CreateXmlPack>(list).DataContext;
            xvm.pathBrowser = SzvmDsoStdrDb.Dir;
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            SzvmDsoStdrDb.WaitFor(() => Directory.GetFiles(SzvmDsoStdrDb.Dir, "*СЗВ-Р*.XML").Length == 1);
            string xml = File.ReadAllText(Directory.GetFiles(SzvmDsoStdrDb.Dir, "*СЗВ-Р*.XML").Single());
            // The submission date is written without a chosen status, while the withdrawn
            // continuation leaves no element at all.
            Assert.Contains("ДатаПредоставления>2023-01-20<", xml);
            Assert.DoesNotContain("ДатаПродолжение", xml);
        }
    }
}
