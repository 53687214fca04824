/*
 * Checks the validation rules of the СЗВ-М and ДСО editors and of the СЗВ-М XML pack. Each refused
 * save shows up twice: as a message in the view model's val.list, and as an empty table when a
 * fresh pu6Entities is queried. After a valid value is set, the same command then saves. The ДСО
 * test also traces how the staff editor keeps only the periods of the tab chosen by selecttype.
 * The last test seeds a form straight into the database so the list has a row to select.
 */
using System;
using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsSZVM_2016;
using PU.Views.FormsSZV_DSO_2023;
using Xunit;

namespace PU.Tests.SzvmDsoStdr
{
    /// <summary>
    /// In the same xUnit collection as the other classes, so no two of these tests touch the
    /// database at once.
    /// </summary>
    [Collection("PU database")]
    public class RulesTests
    {
        [AvaloniaFact]
        public void SzvmEditorsRefuseAFormWithoutMonthAndARowWithoutEmployee()
        {
            SzvmDsoStdrDb.Create();
            var list = SzvmDsoStdrDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out var main);
            SzvmDsoStdrDb.Run(list.vm.Add_Btn);
            var evm = (SZV_M_2016_EditViewModel)SzvmDsoStdrDb.Dialog<SZV_M_2016_Edit>(list).DataContext;
            evm.Month = 0;                                  // the blank first entry of the month list
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            Assert.Contains("\"Месяц\" не выбран", evm.val.list);
            // A new context reads from the database rather than from the editor, so an empty set
            // shows that nothing was stored.
            Assert.Empty(new pu6Entities().FormsSZV_M_2016);

            // With month 3 the form saves, giving the list the one row that is selected before the
            // staff editor opens.
            evm.Month = 3;
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            list.vm.SelectedM_List = list.vm.M_List.Single();
            SzvmDsoStdrDb.Run(list.vm.Add_Btn_A);
            var svm = (SZV_M_2016_EditStaffViewModel)SzvmDsoStdrDb.Dialog<SZV_M_2016_EditStaff>(list).DataContext;
            // Saved with no employee picked, the staff editor reports it and stores no staff row.
            SzvmDsoStdrDb.Run(svm.SaveBtn);
            Assert.Contains("Сотрудник не выбран", svm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_M_2016_Staff);
        }

        [AvaloniaFact]
        public void DsoEditorsRefuseAFormWithoutLeaderAndAnEmployeeWithoutPeriods()
        {
            SzvmDsoStdrDb.Create();
            var list = SzvmDsoStdrDb.Menu<DSO_List>("DSO_List", out var main);
            SzvmDsoStdrDb.Run(list.vm.DSO_Edit_Open);
            var evm = (DSO_EditViewModel)SzvmDsoStdrDb.Dialog<DSO_Edit>(list).DataContext;
            // Blanking both the last and first name of the confirming person yields exactly one
            // validation message, not one per field, and no form is stored.
            evm.ConfirmLastName = evm.ConfirmFirstName = "";
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            Assert.Single(evm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_DSO);

            evm.ConfirmLastName = "Петров";
            evm.SelectType = 1;                             // КОРР keeps the corrected year
            evm.yearkorr = 2023;
            SzvmDsoStdrDb.Run(evm.SaveBtn);
            // The stored YearKor must equal the 2023 put in yearkorr, read back as a short.
            Assert.Equal((short)2023, new pu6Entities().FormsSZV_DSO.Single().YearKor);

            SzvmDsoStdrDb.Run(list.vm.Add_Open);
            var es = SzvmDsoStdrDb.Dialog<SZV_DSO_EditStaff>(list);
            SzvmDsoStdrDb.Run(es.vm.StaffFrm);
            SzvmDsoStdrDb.PickStaff(es, "Иванов");
            // An employee with no ДСОЛ period is refused with a message, and no staff row reaches
            // the database.
            SzvmDsoStdrDb.Run(es.vm.SaveToDB);
            Assert.Contains("\"ДСОЛ\" не заполнен", es.vm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_DSO_Staff);

            // on the ДСОУ tab only the ДСОУ periods are kept
            SzvmDsoStdrDb.Run(es.vm.AddBtn_Table1);
            var dsol = (DSOLFrmViewModel)SzvmDsoStdrDb.Dialog<DSOLFrm>(es).DataContext;
            // A one-day period, starting and ending on 1 January 2023.
            dsol.datefrom = dsol.dateto = new DateTime(2023, 1, 1);
            SzvmDsoStdrDb.Run(dsol.SaveToDB);
            // Switches the staff editor to the ДСОУ tab before the second table's add command
            // runs.
            es.vm.selecttype = 1;
            SzvmDsoStdrDb.Run(es.vm.AddBtn_Table2);
            var dsoy = (DSOYFrmViewModel)SzvmDsoStdrDb.Dialog<DSOYFrm>(es).DataContext;
            // Clearing the first box and ticking the second makes the row "Неведущая" in the table
            // and PP 2 in the database, as the asserts below check.
            dsoy.ISCHECKED1 = false;
            dsoy.ISCHECKED2 = true;
            SzvmDsoStdrDb.Run(dsoy.SaveToDB);
            Assert.Equal("Неведущая", es.vm.ItemTable2.Single().Proffesion);
            SzvmDsoStdrDb.Run(es.vm.SaveToDB);
            // Include loads both period collections with the staff row, so the checks below see
            // what was stored under each.
            var row = new pu6Entities().FormsSZV_DSO_Staff.Include(x => x.FormsSZV_DSO_Dsol).Include(x => x.FormsSZV_DSO_Dsoy).Single();
            // The ДСОЛ period added before the switch is dropped on save, leaving only the ДСОУ
            // one.
            Assert.Empty(row.FormsSZV_DSO_Dsol);
            Assert.Equal((byte)2, row.FormsSZV_DSO_Dsoy.Single().PP);
        }

        [AvaloniaFact]
        public void XmlIsNotWrittenWithoutAFolder()
        {
            SzvmDsoStdrDb.Create();
            using (var db = new pu6Entities())
            {
                // Seeds a December 2021 form straight into the database, so the list has one row
                // to select without going through the editor.
                db.FormsSZV_M_2016.Add(new FormsSZV_M_2016 { InsurerID = Options.InsID, YEAR = 2021, MONTH = 12, TypeInfoID = 1, DateFilling = new DateTime(2022, 1, 10) });
                db.SaveChanges();
            }
            var list = SzvmDsoStdrDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out var main);
            list.vm.SelectedM_List = list.vm.M_List.Single();
            SzvmDsoStdrDb.Run(list.vm.CreateXML);
            var pack = SzvmDsoStdrDb.Dialog<SZV_M_CreateXmlPack>(list);
            var xvm = (SZV_M_2016_CreateXmlPackViewModel)pack.DataContext;
            // With a null folder the pack shows a message box owned by its own window and writes
            // no XML file.
            xvm.pathBrowser = null;
            SzvmDsoStdrDb.Run(xvm.CreateXML);
            Assert.NotNull(SzvmDsoStdrDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(pack));
            Assert.Empty(Directory.GetFiles(SzvmDsoStdrDb.Dir, "*.XML"));
        }
    }
}
