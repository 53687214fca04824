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
    [Collection("PU database")]
    public class RulesTests
    {
        [AvaloniaFact]
        public void SzvmEditorsRefuseAFormWithoutMonthAndARowWithoutEmployee()
        {
            PartFDb.Create();
            var list = PartFDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out var main);
            PartFDb.Run(list.vm.Add_Btn);
            var evm = (SZV_M_2016_EditViewModel)PartFDb.Dialog<SZV_M_2016_Edit>(list).DataContext;
            evm.Month = 0;                                  // the blank first entry of the month list
            PartFDb.Run(evm.SaveBtn);
            Assert.Contains("\"Месяц\" не выбран", evm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_M_2016);

            evm.Month = 3;
            PartFDb.Run(evm.SaveBtn);
            list.vm.SelectedM_List = list.vm.M_List.Single();
            PartFDb.Run(list.vm.Add_Btn_A);
            var svm = (SZV_M_2016_EditStaffViewModel)PartFDb.Dialog<SZV_M_2016_EditStaff>(list).DataContext;
            PartFDb.Run(svm.SaveBtn);
            Assert.Contains("Сотрудник не выбран", svm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_M_2016_Staff);
        }

        [AvaloniaFact]
        public void DsoEditorsRefuseAFormWithoutLeaderAndAnEmployeeWithoutPeriods()
        {
            PartFDb.Create();
            var list = PartFDb.Menu<DSO_List>("DSO_List", out var main);
            PartFDb.Run(list.vm.DSO_Edit_Open);
            var evm = (DSO_EditViewModel)PartFDb.Dialog<DSO_Edit>(list).DataContext;
            evm.ConfirmLastName = evm.ConfirmFirstName = "";
            PartFDb.Run(evm.SaveBtn);
            Assert.Single(evm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_DSO);

            evm.ConfirmLastName = "Петров";
            evm.SelectType = 1;                             // КОРР keeps the corrected year
            evm.yearkorr = 2023;
            PartFDb.Run(evm.SaveBtn);
            Assert.Equal((short)2023, new pu6Entities().FormsSZV_DSO.Single().YearKor);

            PartFDb.Run(list.vm.Add_Open);
            var es = PartFDb.Dialog<SZV_DSO_EditStaff>(list);
            PartFDb.Run(es.vm.StaffFrm);
            PartFDb.PickStaff(es, "Иванов");
            PartFDb.Run(es.vm.SaveToDB);
            Assert.Contains("\"ДСОЛ\" не заполнен", es.vm.val.list);
            Assert.Empty(new pu6Entities().FormsSZV_DSO_Staff);

            // on the ДСОУ tab only the ДСОУ periods are kept
            PartFDb.Run(es.vm.AddBtn_Table1);
            var dsol = (DSOLFrmViewModel)PartFDb.Dialog<DSOLFrm>(es).DataContext;
            dsol.datefrom = dsol.dateto = new DateTime(2023, 1, 1);
            PartFDb.Run(dsol.SaveToDB);
            es.vm.selecttype = 1;
            PartFDb.Run(es.vm.AddBtn_Table2);
            var dsoy = (DSOYFrmViewModel)PartFDb.Dialog<DSOYFrm>(es).DataContext;
            dsoy.ISCHECKED1 = false;
            dsoy.ISCHECKED2 = true;
            PartFDb.Run(dsoy.SaveToDB);
            Assert.Equal("Неведущая", es.vm.ItemTable2.Single().Proffesion);
            PartFDb.Run(es.vm.SaveToDB);
            var row = new pu6Entities().FormsSZV_DSO_Staff.Include(x => x.FormsSZV_DSO_Dsol).Include(x => x.FormsSZV_DSO_Dsoy).Single();
            Assert.Empty(row.FormsSZV_DSO_Dsol);
            Assert.Equal((byte)2, row.FormsSZV_DSO_Dsoy.Single().PP);
        }

        [AvaloniaFact]
        public void XmlIsNotWrittenWithoutAFolder()
        {
            PartFDb.Create();
            using (var db = new pu6Entities())
            {
                db.FormsSZV_M_2016.Add(new FormsSZV_M_2016 { InsurerID = Options.InsID, YEAR = 2021, MONTH = 12, TypeInfoID = 1, DateFilling = new DateTime(2022, 1, 10) });
                db.SaveChanges();
            }
            var list = PartFDb.Menu<SZV_M_2016_List>("SZV_M_2016_List", out var main);
            list.vm.SelectedM_List = list.vm.M_List.Single();
            PartFDb.Run(list.vm.CreateXML);
            var pack = PartFDb.Dialog<SZV_M_CreateXmlPack>(list);
            var xvm = (SZV_M_2016_CreateXmlPackViewModel)pack.DataContext;
            xvm.pathBrowser = null;
            PartFDb.Run(xvm.CreateXML);
            Assert.NotNull(PartFDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(pack));
            Assert.Empty(Directory.GetFiles(PartFDb.Dir, "*.XML"));
        }
    }
}
