/*
 * Tests for the ДСВ-3 register windows, run by xUnit under the headless Avalonia runner and driven
 * through view models like the АДВ tests. The main test goes the whole way through: a register is
 * typed in, employees are added by SNILS and from the staff list, and the register is copied. XML
 * is then made and parsed, its pack is opened, and the print view model's PDF is read as text. The
 * other tests check that the edit and copy dialogs refuse bad input, looking at the validation
 * result or the row count in the database. Static fields such as FormsOptions.Action, Transport.ID
 * and Global_Class.DSW3Data are set before the windows that use them are built.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsDSW3;
using Xunit;

namespace PU.Tests.AdwDsw3PredPens
{
    [Collection("PU database")]
    public class DSW3Tests
    {
        /// <summary>
        /// ДСВ-3 from the list: a register and an employee typed in, one more filled in from the
        /// staff, then copy, XML and print.
        /// </summary>
        [AvaloniaFact]
        public void RegisterTypedInIsListedCopiedWrittenToXmlAndPrinted()
        {
            AdwDsw3PredPensDb.Create();
            AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            var list = new DSW3_List();
            list.Show();

            // Add_Btn opens the register edit dialog, and after SaveBtn the list must show exactly
            // the one saved register.
            AdwDsw3PredPensDb.Run(list.vm.Add_Btn);
            var edit = (DSW3_EditViewModel)AdwDsw3PredPensDb.Dialog<DSW3_Edit>(list).DataContext;
            edit.Year = 2024;
            edit.NUMBERPAYMENT = "15";
            edit.DATEPAYMENT = new DateTime(2024, 3, 1);
            edit.DATEEXECUTPAYMENT = new DateTime(2024, 3, 4);
            AdwDsw3PredPensDb.Run(edit.SaveBtn);
            var row = Assert.Single(list.vm.DSW_List);
            Assert.Equal("15", row.NUMBERPAYMENT);

            // The register is selected first, so the employee rows added next belong to it.
            list.vm.SelectedDSW_List = row;
            AdwDsw3PredPensDb.Run(list.vm.Add_Btn_A);
            var staffEdit = (DSW3_EditStaffViewModel)AdwDsw3PredPensDb.Dialog<DSW3_EditStaff>(list).DataContext;
            staffEdit.Snils = AdwDsw3PredPensDb.Snils("112-233-445");
            // Leaving the SNILS field fills the employee's data from staff. The assert checks that
            // the surname was found.
            staffEdit.Snils_Leave();
            Assert.Equal("Петров", staffEdit.LastName);
            staffEdit.SumSotr = 1200.50m;
            // The employee's SumSotr of 1200.50 is saved as the row's SUMFEEPFR_EMPLOYERS.
            AdwDsw3PredPensDb.Run(staffEdit.SaveBtn);
            var staffRow = Assert.Single(list.vm.DSW_ListStaff);
            Assert.Equal(1200.50m, staffRow.SUMFEEPFR_EMPLOYERS);

            AdwDsw3PredPensDb.AddStaff("Сидоров", "Семён", "112-233-446");
            AdwDsw3PredPensDb.Run(list.vm.Fill);
            var fill = (DSW3_FillStaffViewModel)AdwDsw3PredPensDb.Dialog<DSW3_FillStaff>(list).DataContext;
            // Only the second employee is ticked, with 100 as sumEmp and 300 as sumPayer. The
            // checks below find 300 as SUMFEEPFR_PAYER and 100 as SumSotr.
            fill.Grid.Single(x => x.FIO.StartsWith("Сидоров")).CheckIT = true;
            fill.sumEmp = 100;
            fill.sumPayer = 300;
            AdwDsw3PredPensDb.Run(fill.Add_Btn);
            list.vm.SelectedDSW_ListStaff = list.vm.DSW_ListStaff.Single(x => x.FIO.StartsWith("Сидоров"));
            Assert.Equal(300m, list.vm.SelectedDSW_ListStaff.SUMFEEPFR_PAYER);
            AdwDsw3PredPensDb.Run(list.vm.Edit_Btn_A);             // both amounts of the filled row stay editable
            var rowEdit = AdwDsw3PredPensDb.Dialog<DSW3_EditStaff>(list);
            Assert.Equal(100m, ((DSW3_EditStaffViewModel)rowEdit.DataContext).SumSotr);
            // Every NumericUpDown in the edit window of the filled row must be enabled.
            Assert.All(rowEdit.GetVisualDescendants().OfType<Avalonia.Controls.NumericUpDown>(), x => Assert.True(x.IsEnabled));
            rowEdit.Close();

            AdwDsw3PredPensDb.Run(list.vm.Copy_Btn);
            var copy = (DSW3_CopyViewModel)AdwDsw3PredPensDb.Dialog<DSW3_Copy>(list).DataContext;
            copy.Year = 2024;
            copy.NUMBERPAYMENT = "16";
            copy.DATEPAYMENT = new DateTime(2024, 4, 1);
            copy.DATEEXECUTPAYMENT = new DateTime(2024, 4, 2);
            copy.DateFilling = new DateTime(2024, 4, 2);
            AdwDsw3PredPensDb.Run(copy.SaveBtn);
            using (var db = new pu6Entities())
            {
                var copied = db.FormsDSW_3.Single(x => x.NUMBERPAYMENT == "16");
                // The copy must carry both employee rows of the register it was made from.
                Assert.Equal(2, db.FormsDSW_3_Staff.Count(x => x.FormsDSW_3_ID == copied.ID));
            }

            list.vm.SelectedDSW_List = list.vm.DSW_List.First(x => x.NUMBERPAYMENT == "15");
            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            var xmlWnd = AdwDsw3PredPensDb.Dialog<DSW3_CreateXML>(list);
            var xmlVm = (DSW3_CreateXMLViewModel)xmlWnd.DataContext;
            // CreateXML is called directly with the directory and must give exactly one file.
            string file = Assert.Single(xmlVm.CreateXML(AdwDsw3PredPensDb.Dir));
            XDocument doc = XDocument.Load(file);
            var worker = doc.Descendants("РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ").First(x => x.Element("ФИО").Element("Фамилия").Value == "Петров");
            Assert.Equal(AdwDsw3PredPensDb.Snils("112-233-445"), worker.Element("СтраховойНомер").Value);
            // The sum is written with a point and two decimals, so 1200.50m gives "1200.50".
            Assert.Equal("1200.50", worker.Element("СуммаДСВРаботника").Value);
            Assert.Equal("15", doc.Descendants("НомерПоручения").Single().Value);
            AdwDsw3PredPensDb.Run(xmlVm.Pachka);                   // the made pack lists its persons
            var packs = (rsw2014packsViewModel)AdwDsw3PredPensDb.Dialog<PU.Views.FormsRSW1_2014.rsw2014packs>(xmlWnd).DataContext;
            packs.SelectedTable = packs.packsGrid.MaxBy(x => x.id);    // pfrXML.db3 keeps the packs of earlier runs too
            // The pack lists both employees, in this order.
            Assert.Equal(new[] { "Петров Пётр Иванович", "Сидоров Семён Иванович" }, packs.staffGrid.Select(x => x.fio));

            // Transport.ID is set to the register before the print view model is made, and
            // createReport writes to pathpdf.
            Transport.ID = list.vm.SelectedDSW_List.ID;
            var print = new DSW3_PrintViewModel(list);
            print.createReport();
            string text = AdwDsw3PredPensDb.PdfText(print.pathpdf);
            Assert.Contains("Петров", text);
            // Commas are turned into points first, so the check passes whichever decimal separator
            // the PDF text uses.
            Assert.Contains("1200.50", text.Replace(",", "."));
        }

        /// <summary>
        /// The register needs number and dates and may not repeat a payment order; an employee row
        /// takes at least one of the two sums.
        /// </summary>
        [AvaloniaFact]
        public void EditsRefuseMissingFieldsDuplicateOrderAndNoSum()
        {
            AdwDsw3PredPensDb.Create();
            AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            FormsOptions.Action = "add";
            var w = new DSW3_Edit();
            var vm = (DSW3_EditViewModel)w.DataContext;
            // A new register with nothing filled in fails validation.
            Assert.False(vm.validation());
            Assert.Equal(3, vm.val.list.Count);          // number, payment and execution dates
            vm.NUMBERPAYMENT = "7";
            vm.DATEPAYMENT = vm.DATEEXECUTPAYMENT = new DateTime(2024, 1, 10);
            vm.SaveBtn_Click();
            var again = (DSW3_EditViewModel)new DSW3_Edit().DataContext;
            // The trailing space still counts as the same number, because validation below refuses
            // it as an existing order.
            again.NUMBERPAYMENT = "7 ";
            again.DATEPAYMENT = again.DATEEXECUTPAYMENT = new DateTime(2024, 1, 10);
            // The same year as the first register, so the two registers can clash.
            again.Year = vm.Year;
            Assert.False(again.validation());
            Assert.Contains("уже существует", again.val.list.Single());
            // The refused register was never saved, so only the first one exists.
            Assert.Equal(1, new pu6Entities().FormsDSW_3.Count());

            // The saved register is set here before the staff edit window is built.
            Global_Class.DSW3Data = new pu6Entities().FormsDSW_3.Single();
            var staff = (DSW3_EditStaffViewModel)new DSW3_EditStaff().DataContext;
            staff.Snils = AdwDsw3PredPensDb.Snils("112-233-445");
            staff.Snils_Leave();
            staff.SumSotr = 0; staff.SumStrax = 0;
            // Both sums zero fails validation.
            Assert.False(staff.validation());
            staff.SumSotr = 10; staff.SumStrax = 20;
            // Both sums set passes validation.
            Assert.True(staff.validation());
        }

        /// <summary>
        /// A copy may not take the number and date of another register of the same year.
        /// </summary>
        [AvaloniaFact]
        public void CopyRefusesTheOrderOfAnotherRegister()
        {
            AdwDsw3PredPensDb.Create();
            using (var db = new pu6Entities())
            {
                db.FormsDSW_3.Add(new FormsDSW_3 { InsurerID = Options.InsID, YEAR = 2024, NUMBERPAYMENT = "15", DATEPAYMENT = new DateTime(2024, 3, 1), DATEEXECUTPAYMENT = new DateTime(2024, 3, 4) });
                db.FormsDSW_3.Add(new FormsDSW_3 { InsurerID = Options.InsID, YEAR = 2024, NUMBERPAYMENT = "16", DATEPAYMENT = new DateTime(2024, 4, 1), DATEEXECUTPAYMENT = new DateTime(2024, 4, 2) });
                db.SaveChanges();
            }
            var list = new DSW3_List();
            list.Show();
            // Register 15 is the one copied. The copy is then given the number and dates of
            // register 16.
            list.vm.SelectedDSW_List = list.vm.DSW_List.Single(x => x.NUMBERPAYMENT == "15");

            AdwDsw3PredPensDb.Run(list.vm.Copy_Btn);
            var copy = (DSW3_CopyViewModel)AdwDsw3PredPensDb.Dialog<DSW3_Copy>(list).DataContext;
            copy.Year = 2024;
            copy.NUMBERPAYMENT = "16";
            copy.DATEPAYMENT = new DateTime(2024, 4, 1);
            copy.DATEEXECUTPAYMENT = new DateTime(2024, 4, 2);
            copy.DateFilling = new DateTime(2024, 4, 2);
            AdwDsw3PredPensDb.Run(copy.SaveBtn);
            // The copy was refused, so the database still holds only the two registers added
            // above.
            Assert.Equal(2, new pu6Entities().FormsDSW_3.Count());
        }
    }
}
