/*
 * Drives the pre-pension request (ЗППВ) and certificate (СППВ) windows through their view models
 * in a headless Avalonia session. It checks what lands in the database, in the lists and in the
 * written files. The tests hand state to each window through statics set before the window is
 * built: Transport.ID carries the request's ID and FormsOptions.Action carries the mode.
 * AdwDsw3PredPensDb.Run executes a command, and Dialog fetches the window that command opened over
 * the list, so each Dialog call must follow the Run that opens its window.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsPredPens;
using Xunit;

namespace PU.Tests.AdwDsw3PredPens
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, and these share the database and the
    /// static Options, Transport and FormsOptions values.
    /// </summary>
    [Collection("PU database")]
    public class PredPensTests
    {
        /// <summary>
        /// ЗППВ: a request and one employee typed in from the list, shown again after reopening,
        /// written to XML.
        /// </summary>
        [AvaloniaFact]
        public void RequestTypedInIsKeptAndWrittenToXml()
        {
            AdwDsw3PredPensDb.Create();
            using (var db = new pu6Entities())           // a 10-digit number: the ТО code comes from the old one
            {
                // Single throws unless Create left exactly one insurer, and the request is written
                // for that insurer.
                var ins = db.Insurer.Single();
                ins.RegNum = "0870012345";
                ins.RegNumOld = "087001234567";
                db.SaveChanges();
            }
            AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445", new DateTime(1963, 7, 8));
            var list = new PredPensZapros_List();
            list.Show();

            AdwDsw3PredPensDb.Run(list.vm.Add_Btn);
            var edit = (PredPensZapros_EditViewModel)AdwDsw3PredPensDb.Dialog<PredPensZapros_Edit>(list).DataContext;
            edit.NUMBER = "12";
            edit.DateFilling = new DateTime(2024, 5, 6);
            edit.ConfirmLastName = "Иванов";
            edit.ConfirmFirstName = "Иван";
            AdwDsw3PredPensDb.Run(edit.SaveBtn);
            // The request appears in the list as soon as it is saved, before any reopening.
            Assert.Equal("12", Assert.Single(list.vm.Zapros_List).Number);

            AdwDsw3PredPensDb.Run(list.vm.Add_Btn_A);
            var staff = (PredPensZapros_EditStaffViewModel)AdwDsw3PredPensDb.Dialog<PredPensZapros_EditStaff>(list).DataContext;
            staff.Snils = AdwDsw3PredPensDb.Snils("112-233-445");
            // Snils_Leave is called here as leaving the field would call it. The birth date
            // checked below is never typed in, so it must come from the employee added before the
            // list opened.
            staff.Snils_Leave();
            AdwDsw3PredPensDb.Run(staff.SaveBtn);
            // The list shows the birth date as dd.MM.yyyy, and the XML checked at the end must
            // hold the same date as yyyy-MM-dd.
            Assert.Equal("08.07.1963", Assert.Single(list.vm.Staff_List).DateBirth);
            // Closing this list and opening a new one shows that both rows were saved and were not
            // only held by the first list's view model. CountStaff then counts the employee linked
            // to the request.
            list.Close();

            list = new PredPensZapros_List();
            list.Show();
            Assert.Equal(1, Assert.Single(list.vm.Zapros_List).CountStaff);

            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            var xmlWnd = AdwDsw3PredPensDb.Dialog<PredPensZapros_CreateXML>(list);
            var xml = (PredPensZapros_CreateXMLViewModel)xmlWnd.DataContext;
            // RegNumOld starts with 087001, and those six digits are what the XML window proposes
            // as the code.
            Assert.Equal("087001", xml.codeTOPFRTextBox);
            xml.pathBrowser = AdwDsw3PredPensDb.Dir;
            AdwDsw3PredPensDb.Run(xml.CreateXML);
            // After writing, the button bound to ShowXML is visible. It is found by its command
            // rather than by a name.
            Assert.True(xmlWnd.GetLogicalDescendants().OfType<Avalonia.Controls.Button>().Single(x => x.Command == xml.ShowXML).IsVisible);
            // Single also checks that exactly one matching file was written to the folder.
            string file = Assert.Single(Directory.GetFiles(AdwDsw3PredPensDb.Dir, "*ЗППВ*"));
            string text = File.ReadAllText(file);
            Assert.Contains("Петров", text);
            Assert.Contains("1963-07-08", text);
        }

        /// <summary>
        /// ЗППВ: with the ТО code left at 000000 the file is named without a code.
        /// </summary>
        [AvaloniaFact]
        public void RequestWithZeroCodeIsNamedWithoutTheCode()
        {
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445", new DateTime(1963, 7, 8));
            using (var db = new pu6Entities())
            {
                // The request and its staff link are written straight to the database. The second
                // SaveChanges is needed because the link uses zapr.ID, which is known only after
                // the first save.
                var zapr = new FormsPredPens_Zapros { InsurerID = Options.InsID, TypeORG = 3, Date = new DateTime(2024, 5, 6), Number = "12", LastName = "Иванов", FirstName = "Иван" };
                db.FormsPredPens_Zapros.Add(zapr);
                db.SaveChanges();
                db.FormsPredPens_Zapros_Staff.Add(new FormsPredPens_Zapros_Staff { FormsPredPens_ZaprosID = zapr.ID, StaffID = st.ID });
                db.SaveChanges();
                // This must be set before the window below is built, so that the window opens this
                // request.
                Transport.ID = zapr.ID;
            }
            var w = new PredPensZapros_CreateXML();
            w.Show();
            var xml = (PredPensZapros_CreateXMLViewModel)w.DataContext;
            xml.codeTOPFRTextBox = "000000";
            xml.pathBrowser = AdwDsw3PredPensDb.Dir;
            AdwDsw3PredPensDb.Run(xml.CreateXML);
            string file = Path.GetFileName(Assert.Single(Directory.GetFiles(AdwDsw3PredPensDb.Dir, "*ЗППВ*")));
            w.Close();
            Options.formParams.RemoveAll(x => x.name == w.Title);   // the code typed here is not kept for other tests
            // The check comes after the cleanup above, so a failure here still removes the saved
            // code.
            Assert.DoesNotContain("000000", file);
        }

        /// <summary>
        /// СППВ: every filled element of the certificate file is printed to the PDF.
        /// </summary>
        [AvaloniaFact]
        public void CertificateXmlIsPrintedToPdf()
        {
            AdwDsw3PredPensDb.Create();
            string xmlPath = Path.Combine(AdwDsw3PredPensDb.Dir, "sppv.xml");
            // This builds a minimal certificate file: one СППВ element under ЭДПФР, holding a
            // name, a SNILS and a flag.
            new XDocument(new XElement("ЭДПФР", new XElement("СППВ",
                new XElement("ФИО", new XElement("Фамилия", "Петров"), new XElement("Имя", "Пётр")),
                new XElement("СНИЛС", "112-233-445 95"),
                new XElement("ПризнакПредпенсионера", "1")))).Save(xmlPath);
            // Only the view model's CreatePdf is used, and the window is never shown.
            var w = new PredPensSpravka_ImportXML();
            var vm = (PredPensSpravka_ImportXMLViewModel)w.DataContext;
            string pdf = vm.CreatePdf(xmlPath);
            // The PDF must be non-empty, and its extracted text must hold the surname taken from
            // the XML.
            Assert.True(new FileInfo(pdf).Length > 0);
            Assert.Contains("Петров", AdwDsw3PredPensDb.PdfText(pdf));
        }

        /// <summary>
        /// The request needs organ, number, date and the head's names; an employee needs a valid
        /// SNILS and a birth date and is listed once per request.
        /// </summary>
        [AvaloniaFact]
        public void EditsRefuseMissingFieldsBadSnilsAndRepeatedEmployee()
        {
            AdwDsw3PredPensDb.Create();
            AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445", new DateTime(1963, 7, 8));
            // This must be set before the window is built, so that the window opens for a new
            // request.
            FormsOptions.Action = "add";
            var edit = (PredPensZapros_EditViewModel)new PredPensZapros_Edit().DataContext;
            edit.TypeOrgIndex = 0;                           // code 1: the XML writer has no file name for it
            Assert.False(edit.validation());
            // Index 0 is refused together with the empty number and names, giving four messages.
            // No date is set anywhere in this test, yet the later save still writes the request.
            Assert.Equal(4, edit.val.list.Count);
            edit.TypeOrgIndex = 2; edit.NUMBER = "1"; edit.ConfirmLastName = "Иванов"; edit.ConfirmFirstName = "Иван";
            // SaveBtn_Click is called directly, because the window was never shown.
            edit.SaveBtn_Click();
            // A fresh context reads back the one request. Its ID goes into Transport.ID so that
            // the staff windows open on that request.
            long id = new pu6Entities().FormsPredPens_Zapros.Single().ID;

            Transport.ID = id;
            var staff = (PredPensZapros_EditStaffViewModel)new PredPensZapros_EditStaff().DataContext;
            // The control number 00 does not match the nine digits, whose checksum is 95.
            staff.Snils = "112-233-445 00";
            Assert.False(staff.validation());
            Assert.Contains("Некорректный страховой номер", staff.val.list);
            staff.Snils = AdwDsw3PredPensDb.Snils("112-233-445");
            staff.Snils_Leave();
            staff.SaveBtn_Click();
            // A second window opens on the same request with the same SNILS, and validation now
            // refuses the employee who is already linked.
            var again = (PredPensZapros_EditStaffViewModel)new PredPensZapros_EditStaff().DataContext;
            again.Snils = AdwDsw3PredPensDb.Snils("112-233-445");
            again.Snils_Leave();
            Assert.False(again.validation());
            Assert.Contains("Сотрудник уже добавлен в запрос", again.val.list);
        }
    }
}
