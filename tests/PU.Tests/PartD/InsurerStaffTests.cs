using System.IO;
using System.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views;
using Xunit;

namespace PU.Tests.PartD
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
            PartDDb.Run(frm.vm.selectBtn);
            Assert.Equal(row.ID, Options.InsID);
            var props = new Props();
            props.ReadXml();
            Assert.Equal(row.ID, props.Fields.InsID);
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
        }

        [AvaloniaFact]
        public void StaffAddedAndEditedIsShownInTheStaffList()
        {
            PartDDb.Create();
            Options.InsID = PartDDb.AddInsurer("ООО Ромашка");
            var frm = new StaffFrm();
            frm.Show();
            PartDDb.Run(frm.vm.StaffEdit_Add);
            var edit = (StaffEditViewModel)PartDDb.Dialog<StaffEdit>(frm).DataContext;
            edit.LastName = "Иванов";
            edit.FirstName = "Пётр";
            edit.Snils = "112-233-445 95";
            edit.TabelNumber = "17";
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
            long first;
            using (var db = new pu6Entities())
            {
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Яковлев", FirstName = "Ян", TabelNumber = 1 });
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Абрамов", FirstName = "Андрей", TabelNumber = 2 });
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Борисов", FirstName = "Борис", TabelNumber = 3 });
                db.SaveChanges();
                first = db.Staff.Single(x => x.LastName == "Яковлев").ID;
            }
            var all = new pu6Entities().Staff.Select(x => x.ID).ToList();
            var w = new StaffPrint(0, all.Where(x => x != first).ToList(), all, "staff", "InsurerFrm");
            var vm = w.vm;
            Assert.Equal(new[] { "Абрамов Андрей", "Борисов Борис", "Яковлев Ян" }, vm.GetStaffList().Select(x => x.FIO));

            vm.SelectedPrintRange = vm.PrintRangeItems.Single(x => x.Value == 1);      // the ticked rows only
            vm.SelectedSorting = vm.SortingItems.Single(x => x.Value == 1);            // by personnel number
            Assert.Equal(new[] { "Абрамов Андрей", "Борисов Борис" }, vm.GetStaffList().Select(x => x.FIO));

            string dir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
            int before = Directory.Exists(dir) ? Directory.GetFiles(dir, "StaffList_*.pdf").Length : 0;
            PartDDb.Run(vm.StartCommand);
            Assert.Equal(before + 1, Directory.GetFiles(dir, "StaffList_*.pdf").Length);
        }
    }
}
