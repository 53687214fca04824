using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views;
using Xunit;

namespace PU.Tests.Dictionaries
{
    [Collection("PU database")]
    public class InsurerStaffTests
    {
        [AvaloniaFact]
        public void InsurerAddedInEditorIsListedAndChosenAsCurrent()
        {
            PartDDb.Create();
            var frm = new InsurerFrm();
            frm.Show();
            PartDDb.Run(frm.vm.ShowInsurerEdit);
            var edit = (InsurerEditViewModel)PartDDb.Dialog<InsurerEdit>(frm).DataContext;
            edit.TextRegNum = "087-001-2345";
            edit.TextName = "Общество Ромашка";
            edit.TextNameShort = "ООО Ромашка";
            edit.TextINN_UR = "7701234567";
            edit.TextKPP = "770101001";
            PartDDb.Run(edit.SaveBtn);

            var row = frm.vm.Files.Single(x => x.Name == "ООО Ромашка");
            Assert.Equal("7701234567", row.INN);
            Assert.Equal("0870012345", new pu6Entities().Insurer.Single().RegNum);

            frm.vm.SelectedFile = row;
            PartDDb.Run(frm.vm.ShowInsurerEditChange);
            edit = (InsurerEditViewModel)PartDDb.Dialog<InsurerEdit>(frm).DataContext;
            Assert.Equal("Общество Ромашка", edit.TextName);
            edit.TextNameShort = "ООО Ромашка-2";
            PartDDb.Run(edit.SaveBtn);
            row = frm.vm.Files.Single();
            Assert.Equal("ООО Ромашка-2", row.Name);

            frm.vm.SelectedFile = row;
            PartDDb.Run(frm.vm.selectBtn);
            Assert.Equal(row.ID, Options.InsID);
            var props = new Props();
            props.ReadXml();
            Assert.Equal(row.ID, props.Fields.InsID);

            frm = new InsurerFrm();
            frm.Show();
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
            frm.vm.SelectedFile = frm.vm.Files.Single();
            PartDDb.Run(frm.vm.delBtn);
            Assert.Empty(frm.vm.Files);
            Assert.Empty(new pu6Entities().Insurer);
        }

        [AvaloniaFact]
        public void InsurerEditorRefusesMissingFieldsDuplicateNumberAndBadOkpo()
        {
            PartDDb.Create();
            PartDDb.AddInsurer("ООО Первое");
            FormsOptions.Action = "add";
            var w = new InsurerEdit();
            w.Show();
            var vm = (InsurerEditViewModel)w.DataContext;

            vm.TextRegNum = "087-001-2345";
            PartDDb.Run(vm.SaveBtn);                       // name, short name and INN missing
            Assert.Equal(1, new pu6Entities().Insurer.Count());

            vm.TextName = vm.TextNameShort = "ООО Второе";
            vm.TextINN_UR = "7709999999";
            vm.TextKPP = "";
            PartDDb.Run(vm.SaveBtn);                       // same registration number as the first
            Assert.Equal(1, new pu6Entities().Insurer.Count());

            vm.TextRegNum = "087-001-9999";
            vm.TextOKPO = "123";
            PartDDb.Run(vm.SaveBtn);                       // OKPO must have 8, 10 or 14 digits
            Assert.False(vm.NoProblem);
            Assert.Equal(1, new pu6Entities().Insurer.Count());

            vm.TextOKPO = "12345678";
            PartDDb.Run(vm.SaveBtn);
            Assert.Equal(2, new pu6Entities().Insurer.Count());

            FormsOptions.Action = "add";                   // a sole proprietor needs surname, name and his own INN
            w = new InsurerEdit();
            w.Show();
            vm = (InsurerEditViewModel)w.DataContext;
            PartDDb.Run(vm.ShowControls);
            vm.TextRegNum = "087-001-7777";
            vm.TextLastname = "Петров";
            PartDDb.Run(vm.SaveBtn);
            Assert.Equal(2, new pu6Entities().Insurer.Count());
            vm.TextFirstName = "Иван";
            vm.TextINN_IP = "770100000001";
            vm.TextStraxNum = "112-233-445 95";
            PartDDb.Run(vm.SaveBtn);
            var ip = new pu6Entities().Insurer.Single(x => x.RegNum == "0870017777");
            Assert.Equal((byte)1, ip.TypePayer);
            Assert.Equal("770100000001", ip.INN);
            Assert.Equal("112233445", ip.InsuranceNumber);
            Assert.Null(ip.Name);
        }

        [AvaloniaFact]
        public void InsurerWithoutOkpoKppOkoguIsEditedAndSaved()
        {
            PartDDb.Create();
            long id = PartDDb.AddInsurer("ООО Ромашка");    // as an import leaves it: OKPO, KPP and OKOGU null
            FormsOptions.Action = "edit";
            FormsOptions.FormsInsID = id;
            var w = new InsurerEdit();
            w.Show();
            var vm = (InsurerEditViewModel)w.DataContext;
            vm.TextNameShort = "ООО Ромашка-2";
            vm.TextPhone = "84951234567";
            PartDDb.Run(vm.SaveBtn);

            var ins = new pu6Entities().Insurer.Single();
            Assert.Equal("ООО Ромашка-2", ins.NameShort);
            Assert.Equal("84951234567", ins.PhoneContact);
        }

        [AvaloniaFact]
        public void OrganisationTypeIsPickedFromItsDictionary()
        {
            PartDDb.Create();
            using (var db = new pu6Entities())
            {
                db.DictionaryOrgType.Add(new DictionaryOrgType { Code = "ЮЛ", Name = "Юридическое лицо" });
                db.SaveChanges();
            }
            FormsOptions.Action = "add";
            var w = new InsurerEdit();
            w.Show();
            var vm = (InsurerEditViewModel)w.DataContext;
            IsMainWindow.isMainWindow = false;
            PartDDb.Run(vm.typeBtn);
            var dict = PartDDb.Dialog<PU.Views.Dictionaries.Diction2>(w);
            dict.vm.SelectedDataGridItem = dict.vm.DataGridItem.Single();
            PartDDb.Run(dict.vm.SlcBtn);
            Assert.Equal("ЮЛ - Юридическое лицо", vm.TextOrgType);
            Assert.Equal("ЮЛ", vm.insData.DictionaryOrgType.Code);
        }

        [AvaloniaFact]
        public void StaffAddedAndEditedIsShownInTheStaffList()
        {
            PartDDb.Create();
            Options.InsID = PartDDb.AddInsurer("ООО Ромашка");
            using (var db = new pu6Entities())
            {
                db.Department.Add(new Department { InsurerID = Options.InsID, Code = "01", Name = "Бухгалтерия" });
                db.SaveChanges();
            }
            var frm = new StaffFrm();
            frm.Show();
            PartDDb.Run(frm.vm.StaffEdit_Add);
            var edit = (StaffEditViewModel)PartDDb.Dialog<StaffEdit>(frm).DataContext;
            edit.LastName = "Иванов";
            edit.FirstName = "Пётр";
            edit.Snils = "112-233-445 95";
            edit.TabelNumber = "17";
            PartDDb.Run(edit.DepartmentBtn);                 // the structure opens to pick, not to edit
            var dep = PartDDb.Dialog<DepartmentsFrm>(PartDDb.Dialog<StaffEdit>(frm));
            Assert.True(dep.vm.isSelectBtn);
            dep.vm.SelectedNodes = dep.vm.Nodes.Single();
            PartDDb.Run(dep.vm.selectBtn);
            Assert.Equal("01 - Бухгалтерия", edit.DepartmentName);
            PartDDb.Run(edit.SaveBtn);

            var row = frm.vm.StaffGrid.Single();
            Assert.Equal("Иванов Пётр ", row.FIO);
            Assert.Equal("17", row.TabelNumber);

            frm.vm.SelectedFile = row;
            frm.vm.StaffEdit_Edit_Click();
            edit = (StaffEditViewModel)PartDDb.Dialog<StaffEdit>(frm).DataContext;
            Assert.Equal("Иванов", edit.LastName);
            edit.MiddleName = "Сергеевич";
            edit.Dismissed = true;
            PartDDb.Run(edit.SaveBtn);
            Dispatcher.UIThread.RunJobs();
            row = frm.vm.StaffGrid.Single();
            Assert.Equal("Иванов Пётр Сергеевич", row.FIO);
            Assert.Equal("У", row.Dismissed);

            frm.vm.SelectedFile = row;
            PartDDb.Run(frm.vm.StaffEdit_Del);
            Assert.Empty(frm.vm.StaffGrid);
            Assert.Empty(new pu6Entities().Staff);
        }

        [AvaloniaFact]
        public void StaffEditorNamesEachBrokenRule()
        {
            PartDDb.Create();
            Options.InsID = PartDDb.AddInsurer("ООО Ромашка");
            using (var db = new pu6Entities())
            {
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Петров", FirstName = "Иван", InsuranceNumber = "112233445", ControlNumber = 95 });
                db.SaveChanges();
            }
            FormsOptions.Action = "add";
            var vm = new StaffEditViewModel(null);
            string msg = vm.Validate();
            Assert.Contains("Фамилия", msg);
            Assert.Contains("Имя", msg);

            vm.LastName = "Сидоров";
            vm.FirstName = "Олег";
            vm.Snils = "112-233-4__ __";
            Assert.Contains("11 цифр", vm.Validate());
            vm.Snils = "123-456-789 00";
            Assert.Contains("Некорректный страховой номер", vm.Validate());
            vm.Snils = "112-233-445 95";
            Assert.Contains("уже есть", vm.Validate());
            vm.Snils = "";
            vm.TabelNumber = "1a";
            Assert.Contains("Табельный", vm.Validate());
            vm.TabelNumber = "";
            Assert.Equal("", vm.Validate());
        }

        [AvaloniaFact]
        public void StaffListPrintsTheChosenStaffToPdf()
        {
            PartDDb.Create();
            Options.InsID = PartDDb.AddInsurer("ООО Ромашка");
            using (var db = new pu6Entities())
            {
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Яковлев", FirstName = "Ян", TabelNumber = 1 });
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Абрамов", FirstName = "Андрей", TabelNumber = 2 });
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Борисов", FirstName = "Борис", TabelNumber = 3 });
                db.SaveChanges();
            }
            var frm = new InsurerFrm();
            frm.Show();
            Dispatcher.UIThread.RunJobs();
            foreach (var row in frm.vm.Staff.Where(x => x.LastName != "Яковлев"))
                PartDDb.Tick(frm, "radGridViewStaff", row);                             // ticked as the user does
            PartDDb.Run(frm.vm.PrintStaffCmd);
            var w = PartDDb.Dialog<StaffPrint>(frm);
            var vm = w.vm;
            Assert.Equal(new[] { "Абрамов Андрей", "Борисов Борис", "Яковлев Ян" }, vm.GetStaffList().Select(x => x.FIO));

            vm.SelectedPrintRange = vm.PrintRangeItems.Single(x => x.Value == 1);      // the ticked rows only
            vm.SelectedSorting = vm.SortingItems.Single(x => x.Value == 1);            // by personnel number
            Assert.Equal(new[] { "Абрамов Андрей", "Борисов Борис" }, vm.GetStaffList().Select(x => x.FIO));

            string dir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
            int before = Directory.Exists(dir) ? Directory.GetFiles(dir, "StaffList_*.pdf").Length : 0;
            PartDDb.Run(vm.StartCommand);
            Assert.Equal(before + 1, Directory.GetFiles(dir, "StaffList_*.pdf").Length);
            Assert.Single(w.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>());          // shown in the program's viewer
        }
    }
}
