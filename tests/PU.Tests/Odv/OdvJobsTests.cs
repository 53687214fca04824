/*
 * Exercises the ODV-1 2017 forms and the SZV-STAJ, SZV-ISH and SZV-KORR records under them through
 * the ODV1_List window and its editors. Each test starts from OdvDb.Create, presses commands with
 * OdvDb.Run and takes the opened dialog with OdvDb.Dialog, so each nested editor is owned by the
 * window that opened it. Several tests write the program's XML with
 * ODV1_CreateXMLViewModel.CreateXML into the test folder, then read it back with ImportIntoNewDb.
 * That helper switches to another new database, so every check after it sees only what the import
 * brought back. Static values such as Options.InsID, Options.CurrentInsurerFolders, Transport IDs,
 * Zp_EDit_ID.Diction and FormsOptions.Action are set right before the step that uses them.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsODV1;
using PU.Views.FormsSZV_ISH;
using PU.Views.FormsSZV_KORR;
using PU.Views.FormsSZV_STAJ;
using Xunit;

namespace PU.Tests.Odv
{
    /// <summary>
    /// One test per job of the ODV-1 2017 family, driven from the ODV-1 list window the way the
    /// program opens it.
    /// </summary>
    [Collection("PU database")]
    public class OdvJobsTests
    {
        /// <summary>
        /// Shows the list and runs the queued UI jobs, so tests read Grid only after that work has
        /// run.
        /// </summary>
        private static ODV1_List OpenList()
        {
            var list = new ODV1_List();
            list.Show();
            Dispatcher.UIThread.RunJobs();
            return list;
        }

        /// <summary>Imports the program's own file into a new database, as «Импорт XML» does; returns the records it listed.</summary>
        private static int ImportIntoNewDb(Window owner, string file, string type)
        {
            // OdvDb.Create points Options.DBActual, PU_DATA_DIR and Options.InsID at another new
            // database. The file stays readable because it sits in the previous test folder, which
            // Create does not delete.
            OdvDb.Create();
            var imp = new ImportXMLViewModel(owner);
            // The file is listed the way «Импорт XML» lists a chosen file: its type and record count.
            typeof(ImportXMLViewModel).GetMethod("loadToGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(imp, new object[] { null, new System.ComponentModel.DoWorkEventArgs(new System.Collections.Generic.List<string> { file }) });
            // The listing is queued UI work, so the jobs run before Files is read.
            Dispatcher.UIThread.RunJobs();
            // The file must list exactly one row, with the expected type, before the import
            // starts.
            var row = Assert.Single(imp.Files);
            Assert.Equal(type, row.type);
            imp.importBtn_Click();
            // Polls while the status reads "загрузка...", at most 1500 times 20 ms, which is 30
            // seconds. The next assert then requires the finished status.
            for (int i = 0; i < 1500 && imp.StatusText == "загрузка..."; i++) { Dispatcher.UIThread.RunJobs(); System.Threading.Thread.Sleep(20); }
            Assert.Equal("загрузка окончена", imp.StatusText);
            // The count comes from the listing, taken before the import ran.
            return row.cntDoc;
        }

        /// <summary>
        /// Creates an ODV-1 form with one section 4 row through the editors and checks it in the
        /// list and in the database.
        /// </summary>
        [AvaloniaFact]
        public void Odv1FormWithSection4RowIsSavedAndListed()
        {
            OdvDb.Create();
            var list = OpenList();
            OdvDb.Run(list.vm.ODV1AddBtn);
            var edit = OdvDb.Dialog<ODV1_Edit>(list);
            edit.vm.odv.Year = 2018;
            // Form type index 0 is listed as "СЗВ-СТАЖ".
            edit.vm.TypeForm_Ind = 0;
            // The insurer's BossFIO is "Петров Петр Петрович", and only its surname is expected
            // here.
            Assert.Equal("Петров", edit.vm.ConfirmLastName);          // signer taken from the insurer card

            OdvDb.Run(edit.vm.addBtn_4);
            // The section 4 editor is owned by the ODV-1 editor, not by the list.
            var r4 = (ODV_1_4_editViewModel)OdvDb.Dialog<ODV_1_4_edit>(edit).DataContext;
            r4.Year = 2017;
            r4.OPS = 1500.50m;
            OdvDb.Run(r4.saveBtn);
            Assert.Single(edit.vm.Razd4Grid);
            OdvDb.Run(edit.vm.saveBtn);

            var row = Assert.Single(list.vm.Grid);
            Assert.Equal("СЗВ-СТАЖ", row.TypeFormS);
            // A new context with Include loads the form together with its section 4 rows, so the
            // OPS of the row can be checked.
            var saved = new pu6Entities().FormsODV_1_2017.Include(x => x.FormsODV_1_4_2017).Single();
            Assert.Equal(1500.50m, saved.FormsODV_1_4_2017.Single().OPS);
            Assert.Equal("Петров", saved.ConfirmLastName);
        }

        /// <summary>
        /// Opens a stored section 4 row, checks that its numeric boxes show the stored amounts with
        /// NAKOP empty, changes DopTar through the control and checks the saved row.
        /// </summary>
        [AvaloniaFact]
        public void Section4RowEditShowsAndKeepsItsAmounts()
        {
            OdvDb.Create();
            var odv = OdvDb.AddOdvWithStaj();
            using (var db = new pu6Entities())
            {
                // NAKOP is left null, so its box is expected empty and it must stay null after the
                // save.
                db.FormsODV_1_4_2017.Add(new FormsODV_1_4_2017 { FormsODV_1_2017_ID = odv.ID, Year = 2019, OPS = 1234.50m, DopTar = 200 });
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            OdvDb.Run(list.vm.ODV1EditBtn);
            var edit = OdvDb.Dialog<ODV1_Edit>(list);
            edit.vm.Razd4_Ind = 0;
            OdvDb.Run(edit.vm.editBtn_4);
            var r4 = OdvDb.Dialog<ODV_1_4_edit>(edit);
            var amounts = r4.GetLogicalDescendants().OfType<NumericUpDown>().Skip(1).ToList();   // after Год
            Assert.Equal(new decimal?[] { 1234.50m, null, 200m }, amounts.Select(x => x.Value));
            // The value is set on the control, not on the view model, so the save depends on the
            // binding carrying it back.
            amounts[2].Value = 250;
            OdvDb.Run(((ODV_1_4_editViewModel)r4.DataContext).saveBtn);
            OdvDb.Run(edit.vm.saveBtn);

            var row = new pu6Entities().FormsODV_1_4_2017.Single();
            // Only DopTar changed, from 200 to 250. OPS and the null NAKOP stay as they were.
            Assert.Equal(new decimal?[] { 1234.50m, null, 250m }, new[] { row.OPS, row.NAKOP, row.DopTar });
        }

        /// <summary>
        /// Adds a supplementary SZV-STAJ record with one payment period to the stored form and
        /// checks the list and the saved period.
        /// </summary>
        [AvaloniaFact]
        public void SzvStajRecordWithPaymentPeriodIsSavedAndListed()
        {
            OdvDb.Create();
            OdvDb.AddOdvWithStaj();
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            OdvDb.Run(list.vm.STAJ_AddFrm);
            var edit = OdvDb.Dialog<SZV_STAJ_Edit>(list);
            edit.vm.StaffID = OdvDb.StaffID;
            // TypeInfo index 1 gives a record with TypeInfo 1, listed as "Дополняющая".
            edit.vm.TypeInfo_Ind = 1;
            OdvDb.Run(edit.vm.razd5_addBtn);
            var r5 = (SZV_STAJ_5_EditViewModel)OdvDb.Dialog<SZV_STAJ_5_Edit>(edit).DataContext;
            r5.DNPO_DateFromMaskedEditBox = new DateTime(2019, 1, 1);
            r5.DNPO_DateToMaskedEditBox = new DateTime(2019, 3, 31);
            OdvDb.Run(r5.saveBtn);
            OdvDb.Run(edit.vm.saveBtn);

            Dispatcher.UIThread.RunJobs();
            // Two records: the original one from AddOdvWithStaj and the new supplementary one.
            Assert.Equal(2, list.vm.StaffGrid_Col.Count);
            Assert.Contains(list.vm.StaffGrid_Col, x => x.TypeInfo == "Дополняющая");
            var rec = new pu6Entities().FormsSZV_STAJ_2017.Include(x => x.FormsSZV_STAJ_4_2017).Single(x => x.TypeInfo == 1);
            Assert.Equal(new DateTime(2019, 3, 31), rec.FormsSZV_STAJ_4_2017.Single().DNPO_DateTo);
        }

        /// <summary>
        /// Fills an empty 2020 form with SZV-STAJ records for the insurer's one employee and checks
        /// the record and the form totals.
        /// </summary>
        [AvaloniaFact]
        public void FormIsFilledWithSzvStajForTheInsurersStaff()
        {
            OdvDb.Create();
            using (var db = new pu6Entities())
            {
                db.FormsODV_1_2017.Add(new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2020, TypeForm = 1, DateFilling = DateTime.Today });
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            OdvDb.Run(list.vm.fillSzvStajBtn);
            var fill = OdvDb.Dialog<SZV_STAJ_FillStaff>(list);
            fill.vm.OPSFeeNachCheckBox = true;
            // With option 1 the form is also updated: StaffCount becomes 1 and ConfirmDolgn takes
            // the insurer's BossDolgn, "Директор".
            fill.vm.updateODV1_DDL_Ind = 1;
            OdvDb.Run(fill.vm.startBtn);

            var db2 = new pu6Entities();
            var rec = db2.FormsSZV_STAJ_2017.Single();
            Assert.Equal((short)2020, rec.Year);
            Assert.Equal((byte)1, rec.OPSFeeNach);
            Assert.Equal(1L, db2.FormsODV_1_2017.Single().StaffCount);
            Assert.Equal("Директор", db2.FormsODV_1_2017.Single().ConfirmDolgn);
        }

        /// <summary>
        /// Creates an SZV-ISH record with one payment row, then writes the pack and imports it into
        /// another new database to check the round trip.
        /// </summary>
        [AvaloniaFact]
        public void SzvIshRecordIsSavedAndListed()
        {
            string dir = OdvDb.Create();
            using (var db = new pu6Entities())
            {
                // Year 2016, code 3 and type 2 make the form one whose file is listed as "ОДВ-1
                // СЗВ-ИСХ".
                db.FormsODV_1_2017.Add(new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2016, Code = 3, TypeForm = 2, DateFilling = DateTime.Today });
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            OdvDb.Run(list.vm.ISH_AddFrm);
            var edit = OdvDb.Dialog<SZV_ISH_Edit>(list);
            edit.vm.StaffID = OdvDb.StaffID;
            edit.vm.ContractType_Ind = 1;
            edit.vm.ContractNum = "7-Д";
            edit.vm.SumFeePFR_Strah = 1000;
            OdvDb.Run(edit.vm.addBtn_4);
            var r4 = (SZV_ISH_4_EditViewModel)OdvDb.Dialog<SZV_ISH_4_Edit>(edit).DataContext;
            // The category ID is put into Transport.TrasnportID before AfterButton, the step that
            // takes the chosen category into the row editor.
            Transport.TrasnportID = (int)new pu6Entities().PlatCategory.Single().ID;
            r4.AfterButton();
            // Month index 2 comes back as Month 3 after the import, that is the index plus one.
            r4.MonthesDDL_Ind = 2;
            r4.SumFeePFR = 30000;
            OdvDb.Run(r4.saveBtn);
            OdvDb.Run(edit.vm.saveBtn);

            var row = Assert.Single(list.vm.StajGrid_Col);
            Assert.StartsWith("Иванов Иван", row.FIO);
            Assert.Equal(1000m, new pu6Entities().FormsSZV_ISH_2017.Single().SumFeePFR_Strah);

            // The program's own SZV-ISH file, imported into a new database, brings the record back
            // with its person, contract and payments.
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            // CreateXML returns the written file's path under the exportPath set just above.
            string file = new ODV1_CreateXMLViewModel(list, new pu6Entities().FormsODV_1_2017.Single(), 0, null) { codeTOPFRTextBox = "087001" }.CreateXML();
            Assert.Equal(1, ImportIntoNewDb(list, file, "ОДВ-1 СЗВ-ИСХ"));     // the records listed before the import
            var ish = new pu6Entities().FormsSZV_ISH_2017.Include(x => x.Staff).Include(x => x.FormsSZV_ISH_4_2017).Single();
            // After the round trip the surname and first name come back in capitals, while the
            // number and control number come back unchanged.
            Assert.Equal(("ИВАНОВ", "ИВАН", "112233445", (short?)95), (ish.Staff.LastName, ish.Staff.FirstName, ish.Staff.InsuranceNumber, ish.Staff.ControlNumber));
            Assert.Equal(((byte?)1, "7-Д"), (ish.ContractType, ish.ContractNum));
            var pay = ish.FormsSZV_ISH_4_2017.Single();
            Assert.Equal(((byte?)3, (decimal?)30000m), (pay.Month, pay.SumFeePFR));
        }

        /// <summary>
        /// Writes an SZV-ISH section 7 row, imports it into another new database, then opens and
        /// saves the imported row twice. The second time its working-condition code has been
        /// removed. Month and sum must survive each step.
        /// </summary>
        [AvaloniaFact]
        public void ImportedSzvIshSection7RowKeepsItsSumWhenEdited()
        {
            string dir = OdvDb.Create();
            using (var db = new pu6Entities())
            {
                db.FormsODV_1_2017.Add(new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2016, Code = 3, TypeForm = 2, DateFilling = DateTime.Today });
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            OdvDb.Run(list.vm.ISH_AddFrm);
            var edit = OdvDb.Dialog<SZV_ISH_Edit>(list);
            edit.vm.StaffID = OdvDb.StaffID;
            edit.vm.ContractType_Ind = 1;
            edit.vm.ContractNum = "7-Д";
            OdvDb.Run(edit.vm.addBtn_7);
            var r7 = (SZV_ISH_7_EditViewModel)OdvDb.Dialog<SZV_ISH_7_Edit>(edit).DataContext;
            // The code ID is placed in Zp_EDit_ID.Diction and taken by AfterButton, as after
            // picking it from the dictionary.
            Zp_EDit_ID.Diction = new pu6Entities().SpecOcenkaUslTruda.Single().ID;
            r7.AfterButton();
            (r7.MonthesDDL_Ind, r7.s_0_0) = (2, 700);
            OdvDb.Run(r7.saveBtn);
            OdvDb.Run(edit.vm.saveBtn);
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            string file = new ODV1_CreateXMLViewModel(list, new pu6Entities().FormsODV_1_2017.Single(), 0, null) { codeTOPFRTextBox = "087001" }.CreateXML();
            ImportIntoNewDb(list, file, "ОДВ-1 СЗВ-ИСХ");
            // The sum entered as s_0_0 in the editor is found in the s_1_0 column of the imported
            // row.
            Assert.Equal(700m, new pu6Entities().FormsSZV_ISH_7_2017.Single().s_1_0);

            // The imported row is opened and saved unchanged; its sum stays.
            Transport.ID = new pu6Entities().FormsSZV_ISH_2017.Single().ID;
            // In "edit" mode the editor loads the record whose ID is in Transport.ID, so both are
            // set before new SZV_ISH_Edit.
            FormsOptions.Action = "edit";
            var edit2 = new SZV_ISH_Edit();
            edit2.Show();
            // Razd7_Ind 0 selects the first (only) section 7 row before editBtn_7 opens it.
            edit2.vm.Razd7_Ind = 0;
            OdvDb.Run(edit2.vm.editBtn_7);
            OdvDb.Run(((SZV_ISH_7_EditViewModel)OdvDb.Dialog<SZV_ISH_7_Edit>(edit2).DataContext).saveBtn);
            OdvDb.Run(edit2.vm.saveBtn);
            var dt = new pu6Entities().FormsSZV_ISH_7_2017.Single();
            // Month index 2 is stored as 3, and the sum is unchanged by opening and saving.
            Assert.Equal(((byte?)3, (decimal?)700m), (dt.Month, dt.s_1_0));

            // A row stored without its code opens with its month and sum; saving asks for a code,
            // and once one is picked the row keeps them.
            using (var db = new pu6Entities())
            {
                // The code is removed directly in the database. The Transport.ID and "edit" action
                // from above still point the next editor at the same record.
                db.FormsSZV_ISH_7_2017.Single().SpecOcenkaUslTrudaID = null;
                db.SaveChanges();
            }
            var edit3 = new SZV_ISH_Edit();
            edit3.Show();
            edit3.vm.Razd7_Ind = 0;
            OdvDb.Run(edit3.vm.editBtn_7);
            var noCodeWin = OdvDb.Dialog<SZV_ISH_7_Edit>(edit3);
            var noCode = (SZV_ISH_7_EditViewModel)noCodeWin.DataContext;
            // Without a code the editor still shows month index 2 and sum 700, and its button asks
            // for a code to be chosen.
            Assert.Equal((2, 700m, "Код - не определен... Нажмите для выбора"), (noCode.MonthesDDL_Ind, noCode.s_0_0, noCode.btnName));
            OdvDb.Run(noCode.saveBtn);
            // The message box is owned by the row editor. After it closes, the editor must still
            // be visible because the save was refused.
            var box = OdvDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(noCodeWin);
            Assert.Contains("Код - не определен", ((MessageBoxViewModel)box.DataContext).TextMain);
            box.Close();
            Assert.True(noCodeWin.IsVisible);
            // Picking the code the same way as before lets the second save go through.
            Zp_EDit_ID.Diction = new pu6Entities().SpecOcenkaUslTruda.Single().ID;
            noCode.AfterButton();
            OdvDb.Run(noCode.saveBtn);
            OdvDb.Run(edit3.vm.saveBtn);
            dt = new pu6Entities().FormsSZV_ISH_7_2017.Include(x => x.SpecOcenkaUslTruda).Single();
            Assert.Equal(((byte?)3, (decimal?)700m, "1"), (dt.Month, dt.s_1_0, dt.SpecOcenkaUslTruda.Code));
        }

        /// <summary>
        /// Creates an SZV-KORR record with a payment row and a section 5 row, checks the refused
        /// save when no code is chosen, and then checks the exported and imported record field by
        /// field.
        /// </summary>
        [AvaloniaFact]
        public void SzvKorrRecordWithSection4RowIsSavedAndListed()
        {
            string dir = OdvDb.Create();
            using (var db = new pu6Entities())
            {
                // TypeForm 3 makes an SZV-KORR form; its pack is listed as "ОДВ-1 СЗВ-КОРР".
                db.FormsODV_1_2017.Add(new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2019, Code = 0, TypeForm = 3, DateFilling = DateTime.Today });
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            OdvDb.Run(list.vm.KORR_AddFrm);
            var edit = OdvDb.Dialog<SZV_KORR_Edit>(list);
            edit.vm.StaffID = OdvDb.StaffID;
            edit.vm.YearKorr = 2017;
            // The category is set on the entity behind the editor, using the only category the new
            // database has.
            edit.vm.szvKorr.PlatCategoryID = new pu6Entities().PlatCategory.Single().ID;
            (edit.vm.ShortNameKorr, edit.vm.ContractType_Ind, edit.vm.ContractNum) = ("ООО Лютик", 1, "5-К");   // the insurer of the corrected period without its reg. number
            OdvDb.Run(edit.vm.addBtn_4);
            var r4 = (SZV_KORR_4_EditViewModel)OdvDb.Dialog<SZV_KORR_4_Edit>(edit).DataContext;
            // For SZV-KORR payment rows, index 3 comes back as Month 3.
            r4.MonthesDDL_Ind = 3;
            r4.SumFeePFR = 25000;
            r4.SumPaySTRAH = 4000;
            OdvDb.Run(r4.saveBtn);
            // The working-condition code was entered anew (ID 2), so a new section 5 row opens with
            // no code chosen: saving asks for one and keeps the dialog open, then the chosen code is saved.
            using (var db = new pu6Entities())
            {
                db.SpecOcenkaUslTruda.Remove(db.SpecOcenkaUslTruda.Single());
                db.SpecOcenkaUslTruda.Add(new SpecOcenkaUslTruda { Code = "1", Name = "Опасный класс" });
                db.SaveChanges();
            }
            OdvDb.Run(edit.vm.addBtn_5);
            var r5Win = OdvDb.Dialog<SZV_KORR_5_Edit>(edit);
            var r5 = (SZV_KORR_5_EditViewModel)r5Win.DataContext;
            (r5.MonthesDDL_Ind, r5.s_0) = (2, 700);
            // The first save happens before a code is picked and must be refused.
            OdvDb.Run(r5.saveBtn);
            var box = OdvDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(r5Win);
            // The message text is expected to be exactly "Код - не определен".
            Assert.Equal("Код - не определен", ((MessageBoxViewModel)box.DataContext).TextMain);
            box.Close();
            Assert.True(r5Win.IsVisible);
            // The refused save must not add a row to the section 5 grid.
            Assert.Empty(edit.vm.Razd5Grid);
            // The only remaining code, the newly added one, is picked from the editor's own list.
            r5.SpecOcenka = r5.SpecOcenka_Ind.Single();
            OdvDb.Run(r5.saveBtn);
            OdvDb.Run(edit.vm.saveBtn);

            var row = Assert.Single(list.vm.ZpGrid);
            // The corrected year is shown in the list as text.
            Assert.Equal("2017", row.GridKorrKorrYear);

            // The program's own SZV-KORR file, imported into a new database, brings the record back
            // with its person, corrected period, category, contract, payments and additional tariff.
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            string file = new ODV1_CreateXMLViewModel(list, new pu6Entities().FormsODV_1_2017.Single(), 0, null) { codeTOPFRTextBox = "087001" }.CreateXML();
            ImportIntoNewDb(list, file, "ОДВ-1 СЗВ-КОРР");
            var korr = new pu6Entities().FormsSZV_KORR_2017.Single();
            // The category comes back as the new database's only category, expected with code
            // "НР". The short name of the corrected period's insurer comes back unchanged.
            Assert.Equal(("112233445", (short?)2017, "ООО Лютик", "НР"), (korr.Staff.InsuranceNumber, korr.YearKorr, korr.ShortNameKorr, korr.PlatCategory?.Code));
            Assert.Equal(((byte?)1, "5-К"), (korr.ContractType, korr.ContractNum));
            var pay = korr.FormsSZV_KORR_4_2017.Single();
            Assert.Equal(((byte?)3, (decimal?)25000m, (decimal?)4000m), (pay.Month, pay.SumFeePFR, pay.SumPaySTRAH));
            var dt = korr.FormsSZV_KORR_5_2017.Single();
            // The section 5 row keeps its month index 2 as Month 2, its code "1" and its sum 700.
            Assert.Equal(((byte?)2, "1", (decimal?)700m), (dt.Month, dt.SpecOcenkaUslTruda.Code, dt.s_0));
        }

        /// <summary>
        /// Exports an SZV-KORR pack with a section 4 row and two records, one of which uses a
        /// category that only the source database has. Section 4 and the other record must still be
        /// imported.
        /// </summary>
        [AvaloniaFact]
        public void SzvKorrPackBringsOdv1PaymentsAndEveryRecordBack()
        {
            string dir = OdvDb.Create();
            using (var db = new pu6Entities())
            {
                var odv = new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2019, Code = 0, TypeForm = 3, DateFilling = DateTime.Today };
                odv.FormsODV_1_4_2017.Add(new FormsODV_1_4_2017 { Year = 2017, OPS = 1500m, NAKOP = 0m, DopTar = 200m });
                // The first record (by name) carries a category the new database lacks.
                var rp = db.PlatCategory.Single();
                // "ЗЗ" exists only in this database. A new database does not have it, so the
                // record that uses it is expected not to be imported.
                var other = new PlatCategory { Code = "ЗЗ", Name = "ЗЗ", PlatCategoryRaschPerID = rp.PlatCategoryRaschPerID };
                // Абрамов sorts before Иванов by name, so the record with the missing category is
                // the first one in the pack.
                var abr = new Staff { InsurerID = Options.InsID, LastName = "Абрамов", FirstName = "Петр", InsuranceNumber = "123456789" };
                db.Staff.Add(abr);
                odv.FormsSZV_KORR_2017.Add(new FormsSZV_KORR_2017 { InsurerID = Options.InsID, Staff = abr, PlatCategory = other, Year = 2019, YearKorr = 2017, DateFilling = DateTime.Today, ContractDate = DateTime.Today });
                odv.FormsSZV_KORR_2017.Add(new FormsSZV_KORR_2017 { InsurerID = Options.InsID, StaffID = OdvDb.StaffID, PlatCategoryID = rp.ID, Year = 2019, YearKorr = 2017, DateFilling = DateTime.Today, ContractDate = DateTime.Today });
                db.FormsODV_1_2017.Add(odv);
                db.SaveChanges();
            }
            var list = OpenList();
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            string file = new ODV1_CreateXMLViewModel(list, new pu6Entities().FormsODV_1_2017.Single(), 0, null) { codeTOPFRTextBox = "087001" }.CreateXML();

            // The program's own SZV-KORR pack brings back ODV-1 section 4, and the record after the
            // refused one.
            ImportIntoNewDb(list, file, "ОДВ-1 СЗВ-КОРР");
            using var db2 = new pu6Entities();
            var pay = db2.FormsODV_1_4_2017.Single();
            Assert.Equal(((short)2017, (decimal?)1500m, (decimal?)200m), (pay.Year, pay.OPS, pay.DopTar));
            // Single with the number 112233445 shows that only Иванов's record came in, and that
            // nothing of Абрамов's record was left behind.
            Assert.Equal("112233445", db2.FormsSZV_KORR_2017.Include(x => x.Staff).Single().Staff.InsuranceNumber);
        }

        /// <summary>
        /// Lists an SZV-KORR record of a person with no middle name, then opens and saves its
        /// section 5 row, which has no month, and checks that its sums stay.
        /// </summary>
        [AvaloniaFact]
        public void SzvKorrOfPersonWithoutMiddleNameIsListedAndItsSection5RowWithoutMonthKeepsItsSums()
        {
            OdvDb.Create();
            using (var db = new pu6Entities())
            {
                var odv = new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2019, Code = 0, TypeForm = 3, DateFilling = DateTime.Today };
                // With no middle name the list's FIO is expected to end in a space: "Абрамов" + "
                // " + "Петр" + " ".
                var abr = new Staff { InsurerID = Options.InsID, LastName = "Абрамов", FirstName = "Петр", InsuranceNumber = "123456789" };
                var korr = new FormsSZV_KORR_2017 { InsurerID = Options.InsID, Staff = abr, PlatCategoryID = db.PlatCategory.Single().ID, Year = 2019, YearKorr = 2017, DateFilling = DateTime.Today };
                // A section 5 row stored without its month.
                korr.FormsSZV_KORR_5_2017.Add(new FormsSZV_KORR_5_2017 { SpecOcenkaUslTrudaID = db.SpecOcenkaUslTruda.Single().ID, s_0 = 700m, s_1 = 300m });
                odv.FormsSZV_KORR_2017.Add(korr);
                db.FormsODV_1_2017.Add(odv);
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            // Selecting a form fills ZpGrid through queued work, so the jobs run before it is
            // read.
            Dispatcher.UIThread.RunJobs();
            Assert.Equal("Абрамов Петр ", Assert.Single(list.vm.ZpGrid).GridKorrFIO);

            // The row is opened and saved unchanged: its sums stay as stored.
            OdvDb.Run(list.vm.KORR_EditFrm);
            var edit = OdvDb.Dialog<SZV_KORR_Edit>(list);
            edit.vm.Razd5_Ind = 0;
            OdvDb.Run(edit.vm.editBtn_5);
            OdvDb.Run(((SZV_KORR_5_EditViewModel)OdvDb.Dialog<SZV_KORR_5_Edit>(edit).DataContext).saveBtn);
            OdvDb.Run(edit.vm.saveBtn);
            var dt = new pu6Entities().FormsSZV_KORR_5_2017.Single();
            // Both sums, 700 and 300, must survive a save of the row that has no month.
            Assert.Equal(((decimal?)700m, (decimal?)300m), (dt.s_0, dt.s_1));
        }

        /// <summary>
        /// From one SZV-STAJ record, generates an SZV-KORR form with a corrected year and then a
        /// supplementary SZV-STAJ form. It checks both in the database and checks the SZV-KORR
        /// form's XML.
        /// </summary>
        [AvaloniaFact]
        public void SzvKorrAndSupplementarySzvStajAreGeneratedFromSzvStaj()
        {
            OdvDb.Create();
            var odv = OdvDb.AddOdvWithStaj();
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            Dispatcher.UIThread.RunJobs();
            OdvDb.Run(list.vm.copyToSzvKorrBtn);
            var korrWin = OdvDb.Dialog<SZV_STAJ_CreateSZVKORR>(list);
            var korrVm = (SZV_STAJ_CreateSZVKORRViewModel)korrWin.DataContext;
            Assert.Equal(1, korrVm.switchStaffListDDL_Ind);          // the current record
            // The new form's Year becomes 2021, and the corrected year is expected to be 2019, the
            // source record's year.
            korrVm.Year = 2021;
            OdvDb.Run(korrVm.startBtn);
            OdvDb.Dialog<Avalonia.Controls.Window>(korrWin).Close();  // the result message; the window closes with it
            Dispatcher.UIThread.RunJobs();
            // The list now holds the source form and the generated SZV-KORR form.
            Assert.Equal(2, list.vm.Grid.Count);

            // The source form is selected again by ID, because the list now has two rows.
            list.vm.SelectedFile = list.vm.Grid.Single(r => r.ID == odv.ID);
            Dispatcher.UIThread.RunJobs();
            OdvDb.Run(list.vm.copyToSzvStajDBtn);
            var dopVm = (SZV_STAJ_CreateSZVSTAJDViewModel)OdvDb.Dialog<SZV_STAJ_CreateSZVSTAJD>(list).DataContext;
            Assert.Equal(2019m, dopVm.Year);                          // the source form's year
            OdvDb.Run(dopVm.startBtn);

            var db = new pu6Entities();
            // Include loads the periods and the parent form, so its TypeForm can be read from the
            // returned entity.
            var korr = db.FormsSZV_KORR_2017.Include(x => x.StajOsn).Include(x => x.FormsODV_1_2017).Single();
            Assert.Equal((byte?)3, korr.FormsODV_1_2017.TypeForm);
            Assert.Equal((short)2021, korr.Year);
            Assert.Equal((short?)2019, korr.YearKorr);
            // The corrected record takes the source period, which ends on 2019-12-31.
            Assert.Equal(new DateTime(2019, 12, 31), korr.StajOsn.Single().DateEnd);
            var dop = db.FormsSZV_STAJ_2017.Include(x => x.StajOsn).Single(x => x.TypeInfo == 1);
            // The supplementary record is placed in a different form from the source one.
            Assert.NotEqual(odv.ID, dop.FormsODV_1_2017_ID);
            Assert.Single(dop.StajOsn);
            // Two SZV-STAJ periods exist: the source's one and the supplementary record's copy.
            // The SZV-KORR period does not count here because it does not belong to an SZV-STAJ
            // record.
            Assert.Equal(2, db.StajOsn.Count(x => x.FormsSZV_STAJ_2017_ID != null));

            // The generated SZV-KORR form goes into its pack with the corrected period.
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = OdvDb.Dir };
            // The window passed as owner is the SZV-KORR dialog that was already closed. Only the
            // written file is read.
            var x = XDocument.Load(new ODV1_CreateXMLViewModel(korrWin, korr.FormsODV_1_2017, 0, null) { codeTOPFRTextBox = "087001" }.CreateXML());
            var corrected = x.Descendants().Single(e => e.Name.LocalName == "КорректируемыйПериод");
            Assert.Equal("2019", corrected.Descendants().Single(e => e.Name.LocalName == "Год").Value);
            Assert.Single(x.Descendants(), e => e.Name.LocalName == "СЗВ-КОРР");
        }

        /// <summary>
        /// Writes a stored form through the list's «Запись в XML» dialog, checks the file name and
        /// key XML elements, then imports the file into another new database and checks section 3.
        /// </summary>
        [AvaloniaFact]
        public void Odv1PackIsWrittenToXmlAndImportedBack()
        {
            string dir = OdvDb.Create();
            var odv = OdvDb.AddOdvWithStaj();
            using (var db = new pu6Entities())
            {
                var f = db.FormsODV_1_2017.Single();
                (f.s_0_1, f.s_0_2) = (8000m, 7500.50m);
                db.SaveChanges();
            }
            // The export folder is set before the list and its XML dialog are opened, so the file
            // is written into the test folder.
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            Dispatcher.UIThread.RunJobs();
            OdvDb.Run(list.vm.CreateXML);
            var vm = (ODV1_CreateXMLViewModel)OdvDb.Dialog<ODV1_CreateXML>(list).DataContext;
            // "087001" matches the first six digits of the insurer's registration numbers.
            Assert.Equal("087001", vm.codeTOPFRTextBox);
            OdvDb.Run(vm.startBtn);

            var file = Assert.Single(Directory.GetFiles(dir, "*.XML"));
            Assert.StartsWith("ПФР_087-001-123456_087001_ОДВ-1_", Path.GetFileName(file));   // the old number stands for a 10-digit one
            var x = XDocument.Load(file);
            // The XML carries the old registration number 087-001-123456 and not RegNum.
            Assert.Equal("087-001-123456", x.Descendants().First(e => e.Name.LocalName == "РегНомер").Value);
            // Only the surname under ЗЛ is taken; it is written in capitals.
            Assert.Equal("ИВАНОВ", x.Descendants().Single(e => e.Name.LocalName == "Фамилия" && e.Parent.Parent.Name.LocalName == "ЗЛ").Value);
            Assert.Equal("1", x.Descendants().Single(e => e.Name.LocalName == "КоличествоЗЛ").Value);
            // The period end is written as yyyy-MM-dd.
            Assert.Equal("2019-12-31", x.Descendants().Single(e => e.Name.LocalName == "По" && e.Parent.Parent.Name.LocalName == "СтажевыйПериод").Value);
            Assert.Single(x.Descendants(), e => e.Name.LocalName == "ОДВ-1");

            // The program's own file, imported into a new database, brings ODV-1 section 3 back.
            ImportIntoNewDb(list, file, "ОДВ-1 СЗВ-СТАЖ");
            using var db2 = new pu6Entities();
            var back = db2.FormsODV_1_2017.Single();
            // s_2_3 was never set on the exported form but comes back as 0, next to the two sums
            // that were set.
            Assert.Equal(new decimal?[] { 8000m, 7500.50m, 0m }, new[] { back.s_0_1, back.s_0_2, back.s_2_3 });
        }

        /// <summary>
        /// Prints the stored form and waits for a viewer window to open over the list, then checks
        /// that the file starts with the PDF header.
        /// </summary>
        [AvaloniaFact]
        public void Odv1IsPrintedToPdf()
        {
            OdvDb.Create();
            OdvDb.AddOdvWithStaj();
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            // The report file is named after the insurer's RegNum, 0870012345.
            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report", "ОДВ-1_0870012345.pdf");
            // A file left by an earlier run is deleted, so the header check reads this run's
            // output.
            if (File.Exists(pdf)) File.Delete(pdf);
            OdvDb.Run(list.vm.printODV1Btn);
            // The viewer opens once the PDF is written.
            for (int i = 0; i < 400 && !list.OwnedWindows.Any(); i++) { System.Threading.Thread.Sleep(50); Dispatcher.UIThread.RunJobs(); }
            Assert.NotEmpty(list.OwnedWindows);
            // Every PDF starts with "%PDF", so the first four characters are enough to tell one.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
        }

        /// <summary>
        /// Copies the form with its SZV-STAJ record into an EFS-1 2023 form and checks that the
        /// periods are moved into 2023.
        /// </summary>
        [AvaloniaFact]
        public void Odv1WithSzvStajIsCopiedToEfs1()
        {
            OdvDb.Create();
            OdvDb.AddOdvWithStaj();
            using (var db = new pu6Entities())
            {
                // A second period in February of a leap year.
                db.StajOsn.Add(new StajOsn { FormsSZV_STAJ_2017_ID = db.FormsSZV_STAJ_2017.Single().ID, Number = 2, DateBegin = new DateTime(2020, 2, 1), DateEnd = new DateTime(2020, 2, 29) });
                db.SaveChanges();
            }
            var list = OpenList();
            list.vm.SelectedFile = list.vm.Grid.Single();
            // Copy_Btn_Click is a method, not a command. It is called directly, and the jobs are
            // run by hand afterwards.
            list.vm.Copy_Btn_Click();
            Dispatcher.UIThread.RunJobs();

            // ThenInclude loads the periods of each SZV-STAJ record together with the form.
            var efs = new pu6Entities().FormsEFS_2023.Include(x => x.FormsSZV_STAJ_2023).ThenInclude(x => x.FormsSZV_STAJ_2023_StajOsn).Single();
            var szv = efs.FormsSZV_STAJ_2023.Single();
            Assert.Equal((short)2023, szv.Year);
            var periods = szv.FormsSZV_STAJ_2023_StajOsn.OrderBy(x => x.Number).ToList();
            // The year of each date is replaced while day and month are kept, so 2019-12-31
            // becomes 2023-12-31.
            Assert.Equal(new DateTime(2023, 12, 31), periods[0].DateEnd);
            // 29 February has no place in 2023 and becomes its last day of February.
            Assert.Equal((new DateTime(2023, 2, 1), new DateTime(2023, 2, 28)), (periods[1].DateBegin, periods[1].DateEnd));
        }
    }
}
