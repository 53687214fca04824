/*
 * Drives the ODV-1 editors and dialogs headlessly against a freshly created database, and checks
 * what they refuse and what they store or export. Each test starts from OdvDb.Create and sets the
 * static context the windows read (FormsOptions.Action, Transport.ID,
 * Options.CurrentInsurerFolders). It then presses view-model buttons through OdvDb.Run and
 * inspects the window state or a new pu6Entities context. A refusal shows only as nothing being
 * written: the window stays visible, a grid stays empty, or no XML file appears in the export
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsODV1;
using PU.Views.FormsSZV_STAJ;
using Xunit;

namespace PU.Tests.Odv
{
    /// <summary>
    /// The rules and refusals the ODV-1 jobs rest on: required fields, the record choice of the
    /// pack and generation dialogs, and section 5 with its working-condition codes.
    /// </summary>
    [Collection("PU database")]
    public class OdvRulesTests
    {
        [AvaloniaFact]
        public void RecordsNeedTheirEmployeeAndSzvKorrItsPayerCategory()
        {
            OdvDb.Create();
            var odv = OdvDb.AddOdvWithStaj(2);
            // The editors are pointed at the ODV just created through the static Transport.ID and
            // FormsOptions.Action before they are constructed.
            Transport.ID = odv.ID;
            FormsOptions.Action = "add";
            var w = new PU.Views.FormsSZV_ISH.SZV_ISH_Edit();
            w.Show();
            // No employee has been chosen, so the save must be refused: the window stays visible
            // and no SZV-ISH row is stored.
            OdvDb.Run(w.vm.saveBtn);
            Assert.True(w.IsVisible);
            Assert.Empty(new pu6Entities().FormsSZV_ISH_2017);

            FormsOptions.Action = "add";
            var k = new PU.Views.FormsSZV_KORR.SZV_KORR_Edit();
            k.Show();
            k.vm.StaffID = OdvDb.StaffID;
            // The employee is set but the payer category is not, and that alone must block the
            // save.
            OdvDb.Run(k.vm.saveBtn);
            Assert.Empty(new pu6Entities().FormsSZV_KORR_2017);
            // The database holds one payer category, since Single would throw otherwise; once it
            // is set the save goes through and the dialog closes.
            k.vm.szvKorr.PlatCategoryID = new pu6Entities().PlatCategory.Single().ID;
            OdvDb.Run(k.vm.saveBtn);
            Assert.False(k.IsVisible);
            Assert.Single(new pu6Entities().FormsSZV_KORR_2017);
        }

        [AvaloniaFact]
        public void Section5RowNeedsItsWorkingConditionCodeAndGoesIntoThePack()
        {
            string dir = OdvDb.Create();
            FormsOptions.Action = "add";
            var edit = new ODV1_Edit();
            edit.Show();
            edit.vm.TypeForm_Ind = 3;                                   // ОДВ1 without records
            OdvDb.Run(edit.vm.razd5_addBtn);
            var r5win = OdvDb.Dialog<ODV_1_5_Edit>(edit);
            r5win.vm.Profession = "Сварщик";
            r5win.vm.StaffCountFakt = 2;
            OdvDb.Run(r5win.vm.OUT_addBtn);
            var outVm = (ODV_1_5_OUT_EditViewModel)OdvDb.Dialog<ODV_1_5_OUT_Edit>(r5win).DataContext;
            OdvDb.Run(outVm.SaveBtn);                                 // the code is required
            // The save without a code added nothing to the OUT grid.
            Assert.Empty(r5win.vm.OUTGrid);
            outVm.OsobUslTrudaCode = "27-2";
            OdvDb.Run(outVm.SaveBtn);
            Assert.Single(r5win.vm.OUTGrid);
            // Saves go from inner to outer: the OUT row lives in the section 5 dialog's grid until
            // that dialog is saved, and the section 5 row reaches the database only with the ODV
            // save.
            OdvDb.Run(r5win.vm.saveBtn);
            OdvDb.Run(edit.vm.saveBtn);

            // The ODV is read back through a new context, with section 5 and its OUT rows loaded
            // explicitly through Include and ThenInclude.
            var odv = new pu6Entities().FormsODV_1_2017.Include(x => x.FormsODV_1_5_2017).ThenInclude(x => x.FormsODV_1_5_2017_OUT).Single();
            Assert.Equal("27-2", odv.FormsODV_1_5_2017.Single().FormsODV_1_5_2017_OUT.Single().OsobUslTrudaCode);
            // CreateXML writes into the export path, so the path is pointed at the test folder
            // first.
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            var vm = new ODV1_CreateXMLViewModel(edit, odv, 0, null);
            var x = XDocument.Load(vm.CreateXML());
            Assert.Equal("Сварщик", x.Descendants().Single(e => e.Name.LocalName == "ПрофессияДолжность").Value);
            // Код is matched only under ОУТ, so an element of the same local name elsewhere in the
            // pack cannot satisfy the check.
            Assert.Equal("27-2", x.Descendants().Single(e => e.Name.LocalName == "Код" && e.Parent.Name.LocalName == "ОУТ").Value);
            // The form was created as type 3 without records, so the pack carries no СЗВ-СТАЖ
            // block.
            Assert.DoesNotContain(x.Descendants(), e => e.Name.LocalName == "СЗВ-СТАЖ");
        }

        [AvaloniaFact]
        public void Section5RowKeepsEveryWorkingConditionCode()
        {
            OdvDb.Create();
            FormsOptions.Action = "add";
            var edit = new ODV1_Edit();
            edit.Show();
            edit.vm.TypeForm_Ind = 3;                                   // ОДВ1 without records
            OdvDb.Run(edit.vm.razd5_addBtn);
            var r5win = OdvDb.Dialog<ODV_1_5_Edit>(edit);
            r5win.vm.Profession = "Сварщик";
            r5win.vm.StaffCountFakt = 2;
            // Each pass opens a new OUT dialog and saves one code, so the section 5 row ends with
            // two OUT rows.
            foreach (string code in new[] { "27-2", "27-1" })
            {
                OdvDb.Run(r5win.vm.OUT_addBtn);
                var outVm = (ODV_1_5_OUT_EditViewModel)OdvDb.Dialog<ODV_1_5_OUT_Edit>(r5win).DataContext;
                outVm.OsobUslTrudaCode = code;
                OdvDb.Run(outVm.SaveBtn);
            }
            Assert.Equal(2, r5win.vm.OUTGrid.Count);
            OdvDb.Run(r5win.vm.saveBtn);
            OdvDb.Run(edit.vm.saveBtn);

            var odv = new pu6Entities().FormsODV_1_2017.Include(x => x.FormsODV_1_5_2017).ThenInclude(x => x.FormsODV_1_5_2017_OUT).Single();
            // Stored order is not asserted, so the codes are compared sorted: 27-1 before 27-2.
            Assert.Equal(new[] { "27-1", "27-2" }, odv.FormsODV_1_5_2017.Single().FormsODV_1_5_2017_OUT.Select(o => o.OsobUslTrudaCode).OrderBy(c => c));
        }

        [AvaloniaFact]
        public void PackIsRefusedForABadOfficeCodeOrAnEmptyChoiceAndTakesOnlyTheCheckedRecords()
        {
            string dir = OdvDb.Create();
            var odv = OdvDb.AddOdvWithStaj();
            long second;
            // A second employee and an SZV-STAZH record are added to the same ODV. Its ID is the
            // only one passed to the pack dialog as checked.
            using (var db = new pu6Entities())
            {
                var st = new Staff { InsurerID = Options.InsID, LastName = "Сидоров", FirstName = "Петр", InsuranceNumber = "998877665", ControlNumber = 1 };
                db.Staff.Add(st);
                db.SaveChanges();
                var sz = new FormsSZV_STAJ_2017 { FormsODV_1_2017_ID = odv.ID, InsurerID = Options.InsID, StaffID = st.ID, Year = 2019, DateFilling = DateTime.Today };
                db.FormsSZV_STAJ_2017.Add(sz);
                db.SaveChanges();
                second = sz.ID;
            }
            Options.CurrentInsurerFolders = new InsurerFolder { exportPath = dir };
            var w = new ODV1_CreateXML(odv, 0, new List<long> { second });
            w.Show();
            var vm = (ODV1_CreateXMLViewModel)w.DataContext;
            Assert.Equal(2, vm.switchStaffListDDL);                      // checked records
            // A five-character office code must stop the run before any file is written.
            vm.codeTOPFRTextBox = "08700";
            OdvDb.Run(vm.startBtn);
            Assert.Empty(Directory.GetFiles(dir, "*.XML"));
            vm.codeTOPFRTextBox = "087001";
            vm.switchStaffListDDL = 1;                                  // current record, none given
            OdvDb.Run(vm.startBtn);
            // Mode 1 with current record 0 names nothing, so it is refused as well.
            Assert.Empty(Directory.GetFiles(dir, "*.XML"));
            vm.switchStaffListDDL = 2;
            // With a six-character code and the checked list, exactly one pack file is written.
            OdvDb.Run(vm.startBtn);
            var x = XDocument.Load(Assert.Single(Directory.GetFiles(dir, "*.XML")));
            // The surname is written in upper case, and it is the only one under ЗЛ, so the ODV's
            // first record was left out.
            Assert.Equal("СИДОРОВ", x.Descendants().Single(e => e.Name.LocalName == "Фамилия" && e.Parent.Parent.Name.LocalName == "ЗЛ").Value);
        }

        [AvaloniaFact]
        public void GenerationNeedsChosenRecordsAndTakesOnlyTheCurrentOne()
        {
            OdvDb.Create();
            var odv = OdvDb.AddOdvWithStaj();
            // The first record's ID is taken here, before the second AddOdvWithStaj would make
            // Single fail.
            long first = new pu6Entities().FormsSZV_STAJ_2017.Single().ID;
            OdvDb.AddOdvWithStaj();                                   // a record of another form
            Transport.ID = odv.ID;
            // An empty chosen list in mode 2 must produce no SZV-KORR.
            var w = new SZV_STAJ_CreateSZVKORR(0, new List<long>());
            w.Show();
            var vm = (SZV_STAJ_CreateSZVKORRViewModel)w.DataContext;
            vm.switchStaffListDDL_Ind = 2;
            OdvDb.Run(vm.startBtn);
            Assert.Empty(new pu6Entities().FormsSZV_KORR_2017);

            // Given a current record ID and no list, the dialog defaults to mode 1. It converts
            // only that record and not the record of the other form.
            var w2 = new SZV_STAJ_CreateSZVKORR(first, null);
            w2.Show();
            var vm2 = (SZV_STAJ_CreateSZVKORRViewModel)w2.DataContext;
            Assert.Equal(1, vm2.switchStaffListDDL_Ind);
            OdvDb.Run(vm2.startBtn);
            Assert.Single(new pu6Entities().FormsSZV_KORR_2017);
        }
    }
}
