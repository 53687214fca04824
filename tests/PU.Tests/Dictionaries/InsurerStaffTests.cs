/*
 * Drives the insurer and staff dictionary windows headlessly and checks both their view models and
 * what was written to the database. Each test begins with DictionariesDb.Create, opens a form,
 * presses a command through DictionariesDb.Run and takes the dialog that command opened with
 * DictionariesDb.Dialog. The command must therefore run before its dialog is looked up. Static
 * settings such as Options.InsID, FormsOptions.Action, FormsOptions.FormsInsID and
 * IsMainWindow.isMainWindow are set by the tests before the window that follows is built. Results
 * are read back through a new pu6Entities, so the checks see what was saved rather than what a
 * form still holds.
 */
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
    /// <summary>
    /// Being in the "PU database" xUnit collection keeps these tests from running alongside the
    /// other tests of that collection, which set the same static options and data folder.
    /// </summary>
    [Collection("PU database")]
    public class InsurerStaffTests
    {
        /// <summary>
        /// Runs one insurer through the whole cycle: it is added, listed, edited, chosen as
        /// current, found again by a new form, and deleted from both the list and the database.
        /// </summary>
        [AvaloniaFact]
        public void InsurerAddedInEditorIsListedAndChosenAsCurrent()
        {
            DictionariesDb.Create();
            var frm = new InsurerFrm();
            frm.Show();
            // The editor opens over the form, so Dialog looks among the windows frm owns and
            // returns the last InsurerEdit among them.
            DictionariesDb.Run(frm.vm.ShowInsurerEdit);
            var edit = (InsurerEditViewModel)DictionariesDb.Dialog<InsurerEdit>(frm).DataContext;
            // The number is typed with dashes. The stored RegNum is expected as 0870012345, the
            // same ten digits with the dashes dropped.
            edit.TextRegNum = "087-001-2345";
            edit.TextName = "Общество Ромашка";
            edit.TextNameShort = "ООО Ромашка";
            edit.TextINN_UR = "7701234567";
            edit.TextKPP = "770101001";
            DictionariesDb.Run(edit.SaveBtn);

            // The list row is found by the short name, so the Name column of the list is expected
            // to carry NameShort.
            var row = frm.vm.Files.Single(x => x.Name == "ООО Ромашка");
            Assert.Equal("7701234567", row.INN);
            // A new context reads the saved row, and Single also proves that exactly one insurer
            // exists.
            Assert.Equal("0870012345", new pu6Entities().Insurer.Single().RegNum);

            frm.vm.SelectedFile = row;
            // Editing works on the selected row, so SelectedFile must be set before the command
            // runs, and the editor must open with the stored full name.
            DictionariesDb.Run(frm.vm.ShowInsurerEditChange);
            edit = (InsurerEditViewModel)DictionariesDb.Dialog<InsurerEdit>(frm).DataContext;
            Assert.Equal("Общество Ромашка", edit.TextName);
            edit.TextNameShort = "ООО Ромашка-2";
            DictionariesDb.Run(edit.SaveBtn);
            // Single after the edit shows that the change was made in place and did not add a
            // second row.
            row = frm.vm.Files.Single();
            Assert.Equal("ООО Ромашка-2", row.Name);

            frm.vm.SelectedFile = row;
            // Choosing the row must set the current insurer in memory (Options.InsID) and also in
            // the settings that Props reads back from XML.
            DictionariesDb.Run(frm.vm.selectBtn);
            Assert.Equal(row.ID, Options.InsID);
            var props = new Props();
            props.ReadXml();
            Assert.Equal(row.ID, props.Fields.InsID);

            // A new form is used so the delete starts from a list loaded afresh. RunJobs lets that
            // load finish before Files is read.
            frm = new InsurerFrm();
            frm.Show();
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
            frm.vm.SelectedFile = frm.vm.Files.Single();
            DictionariesDb.Run(frm.vm.delBtn);
            Assert.Empty(frm.vm.Files);
            Assert.Empty(new pu6Entities().Insurer);
        }

        /// <summary>
        /// Presses Save on one add-mode editor again and again while fixing one fault at a time.
        /// The insurer count shows that every refused save wrote nothing.
        /// </summary>
        [AvaloniaFact]
        public void InsurerEditorRefusesMissingFieldsDuplicateNumberAndBadOkpo()
        {
            DictionariesDb.Create();
            DictionariesDb.AddInsurer("ООО Первое");
            // The editor reads the action when it is built, so "add" is set before new
            // InsurerEdit.
            FormsOptions.Action = "add";
            var w = new InsurerEdit();
            w.Show();
            var vm = (InsurerEditViewModel)w.DataContext;

            vm.TextRegNum = "087-001-2345";
            DictionariesDb.Run(vm.SaveBtn);                       // name, short name and INN missing
            Assert.Equal(1, new pu6Entities().Insurer.Count());

            vm.TextName = vm.TextNameShort = "ООО Второе";
            vm.TextINN_UR = "7709999999";
            vm.TextKPP = "";
            // The number 087-001-2345 turns into the same ten digits as the insurer
            // DictionariesDb.AddInsurer made, so this save is refused although every required
            // field is now filled.
            DictionariesDb.Run(vm.SaveBtn);                       // same registration number as the first
            Assert.Equal(1, new pu6Entities().Insurer.Count());

            vm.TextRegNum = "087-001-9999";
            vm.TextOKPO = "123";
            DictionariesDb.Run(vm.SaveBtn);                       // OKPO must have 8, 10 or 14 digits
            // NoProblem stays false after the refused save. Only the count shows that nothing was
            // written.
            Assert.False(vm.NoProblem);
            Assert.Equal(1, new pu6Entities().Insurer.Count());

            vm.TextOKPO = "12345678";
            DictionariesDb.Run(vm.SaveBtn);
            Assert.Equal(2, new pu6Entities().Insurer.Count());

            FormsOptions.Action = "add";                   // a sole proprietor needs surname, name and his own INN
            w = new InsurerEdit();
            w.Show();
            vm = (InsurerEditViewModel)w.DataContext;
            // ShowControls switches this editor to the sole-proprietor form. The record it saves
            // is checked below for TypePayer 1.
            DictionariesDb.Run(vm.ShowControls);
            vm.TextRegNum = "087-001-7777";
            vm.TextLastname = "Петров";
            // With only the surname filled the save is refused, and the count stays at 2.
            DictionariesDb.Run(vm.SaveBtn);
            Assert.Equal(2, new pu6Entities().Insurer.Count());
            vm.TextFirstName = "Иван";
            vm.TextINN_IP = "770100000001";
            vm.TextStraxNum = "112-233-445 95";
            DictionariesDb.Run(vm.SaveBtn);
            var ip = new pu6Entities().Insurer.Single(x => x.RegNum == "0870017777");
            Assert.Equal((byte)1, ip.TypePayer);
            Assert.Equal("770100000001", ip.INN);
            // From "112-233-445 95" only the first nine digits, 112233445, are expected in
            // InsuranceNumber.
            Assert.Equal("112233445", ip.InsuranceNumber);
            // A sole proprietor is stored without a full organisation name.
            Assert.Null(ip.Name);
        }

        /// <summary>
        /// Edits an insurer whose OKPO, KPP and OKOGU are null and checks that the save goes
        /// through and stores the changed fields.
        /// </summary>
        [AvaloniaFact]
        public void InsurerWithoutOkpoKppOkoguIsEditedAndSaved()
        {
            DictionariesDb.Create();
            long id = DictionariesDb.AddInsurer("ООО Ромашка");    // as an import leaves it: OKPO, KPP and OKOGU null
            // In "edit" mode the editor loads the record whose ID is in FormsInsID, so both are
            // set before the window is built.
            FormsOptions.Action = "edit";
            FormsOptions.FormsInsID = id;
            var w = new InsurerEdit();
            w.Show();
            var vm = (InsurerEditViewModel)w.DataContext;
            vm.TextNameShort = "ООО Ромашка-2";
            vm.TextPhone = "84951234567";
            DictionariesDb.Run(vm.SaveBtn);

            var ins = new pu6Entities().Insurer.Single();
            Assert.Equal("ООО Ромашка-2", ins.NameShort);
            Assert.Equal("84951234567", ins.PhoneContact);
        }

        /// <summary>
        /// Opens the organisation-type dictionary from the insurer editor, picks its only row and
        /// checks both the shown text and the entity reference.
        /// </summary>
        [AvaloniaFact]
        public void OrganisationTypeIsPickedFromItsDictionary()
        {
            DictionariesDb.Create();
            using (var db = new pu6Entities())
            {
                // Exactly one type is added, so Single can pick it in the dictionary window.
                db.DictionaryOrgType.Add(new DictionaryOrgType { Code = "ЮЛ", Name = "Юридическое лицо" });
                db.SaveChanges();
            }
            FormsOptions.Action = "add";
            var w = new InsurerEdit();
            w.Show();
            var vm = (InsurerEditViewModel)w.DataContext;
            IsMainWindow.isMainWindow = false;
            DictionariesDb.Run(vm.typeBtn);
            // The dictionary window is owned by the editor w, so it is looked up there and not on
            // a form.
            var dict = DictionariesDb.Dialog<PU.Views.Dictionaries.Diction2>(w);
            dict.vm.SelectedDataGridItem = dict.vm.DataGridItem.Single();
            DictionariesDb.Run(dict.vm.SlcBtn);
            // The shown text is "Code - Name", here "ЮЛ" + " - " + "Юридическое лицо".
            Assert.Equal("ЮЛ - Юридическое лицо", vm.TextOrgType);
            Assert.Equal("ЮЛ", vm.insData.DictionaryOrgType.Code);
        }

        /// <summary>
        /// Adds, edits and deletes an employee of the current insurer through StaffFrm, picking the
        /// department from the department structure.
        /// </summary>
        [AvaloniaFact]
        public void StaffAddedAndEditedIsShownInTheStaffList()
        {
            DictionariesDb.Create();
            // The staff form and editor work with the insurer in Options.InsID, so it is set
            // before either window is built.
            Options.InsID = DictionariesDb.AddInsurer("ООО Ромашка");
            using (var db = new pu6Entities())
            {
                db.Department.Add(new Department { InsurerID = Options.InsID, Code = "01", Name = "Бухгалтерия" });
                db.SaveChanges();
            }
            var frm = new StaffFrm();
            frm.Show();
            DictionariesDb.Run(frm.vm.StaffEdit_Add);
            var edit = (StaffEditViewModel)DictionariesDb.Dialog<StaffEdit>(frm).DataContext;
            edit.LastName = "Иванов";
            edit.FirstName = "Пётр";
            edit.Snils = "112-233-445 95";
            edit.TabelNumber = "17";
            DictionariesDb.Run(edit.DepartmentBtn);                 // the structure opens to pick, not to edit
            // The departments window is owned by the staff editor, which in turn is owned by frm,
            // so the lookup goes through two levels of dialogs.
            var dep = DictionariesDb.Dialog<DepartmentsFrm>(DictionariesDb.Dialog<StaffEdit>(frm));
            Assert.True(dep.vm.isSelectBtn);
            dep.vm.SelectedNodes = dep.vm.Nodes.Single();
            DictionariesDb.Run(dep.vm.selectBtn);
            // The department is shown as "Code - Name": "01" + " - " + "Бухгалтерия".
            Assert.Equal("01 - Бухгалтерия", edit.DepartmentName);
            DictionariesDb.Run(edit.SaveBtn);

            var row = frm.vm.StaffGrid.Single();
            // FIO is expected as last, first and middle name joined with spaces. With no middle
            // name the expected text keeps a trailing space.
            Assert.Equal("Иванов Пётр ", row.FIO);
            Assert.Equal("17", row.TabelNumber);

            frm.vm.SelectedFile = row;
            // StaffEdit_Edit_Click is a method, not a command. It is called directly, and Dialog
            // runs the queued jobs before looking for the editor.
            frm.vm.StaffEdit_Edit_Click();
            edit = (StaffEditViewModel)DictionariesDb.Dialog<StaffEdit>(frm).DataContext;
            Assert.Equal("Иванов", edit.LastName);
            edit.MiddleName = "Сергеевич";
            edit.Dismissed = true;
            DictionariesDb.Run(edit.SaveBtn);
            // A further RunJobs lets the grid refresh after the save before StaffGrid is read.
            Dispatcher.UIThread.RunJobs();
            row = frm.vm.StaffGrid.Single();
            Assert.Equal("Иванов Пётр Сергеевич", row.FIO);
            // A dismissed employee is marked "У" in the Dismissed column.
            Assert.Equal("У", row.Dismissed);

            frm.vm.SelectedFile = row;
            DictionariesDb.Run(frm.vm.StaffEdit_Del);
            Assert.Empty(frm.vm.StaffGrid);
            Assert.Empty(new pu6Entities().Staff);
        }

        /// <summary>
        /// Adds an employee for the insurer highlighted in the list, not the current one. The new
        /// employee belongs to b, and Options.InsID still holds a.
        /// </summary>
        [AvaloniaFact]
        public void StaffAddedForHighlightedInsurerKeepsTheCurrentInsurer()
        {
            DictionariesDb.Create();
            long a = Options.InsID = DictionariesDb.AddInsurer("ООО Альфа");
            long b = DictionariesDb.AddInsurer("ООО Бета");
            var frm = new InsurerFrm();
            frm.Show();
            Dispatcher.UIThread.RunJobs();
            // The highlighted row, not Options.InsID, decides which insurer the new employee
            // belongs to.
            frm.vm.SelectedFile = frm.vm.Files.Single(x => x.ID == b);
            DictionariesDb.Run(frm.vm.AddStaffCmd);
            var edit = (StaffEditViewModel)DictionariesDb.Dialog<StaffEdit>(frm).DataContext;
            edit.LastName = "Бетов";
            edit.FirstName = "Борис";
            DictionariesDb.Run(edit.SaveBtn);

            Assert.Equal(b, new pu6Entities().Staff.Single().InsurerID);
            Assert.Equal("Бетов", frm.vm.Staff.Single().LastName);
            Assert.Equal(a, Options.InsID);                        // only «Выбрать» changes the current insurer
        }

        /// <summary>
        /// Prints the staff of the highlighted insurer. The print window lists only b's employee,
        /// and the current insurer stays a after the window closes.
        /// </summary>
        [AvaloniaFact]
        public void StaffPrintedForHighlightedInsurerKeepsTheCurrentInsurer()
        {
            DictionariesDb.Create();
            long a = Options.InsID = DictionariesDb.AddInsurer("ООО Альфа");
            long b = DictionariesDb.AddInsurer("ООО Бета");
            using (var db = new pu6Entities())
            {
                db.Staff.Add(new Staff { InsurerID = b, LastName = "Бетов", FirstName = "Борис" });
                db.SaveChanges();
            }
            var frm = new InsurerFrm();
            frm.Show();
            Dispatcher.UIThread.RunJobs();
            frm.vm.SelectedFile = frm.vm.Files.Single(x => x.ID == b);
            DictionariesDb.Run(frm.vm.PrintStaffCmd);
            var w = DictionariesDb.Dialog<StaffPrint>(frm);
            Assert.Equal(new[] { "Бетов Борис" }, w.vm.GetStaffList().Select(x => x.FIO));
            w.Close();
            // RunJobs after Close lets the closing work run before Options.InsID is checked.
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(a, Options.InsID);
        }

        /// <summary>
        /// Calls Validate directly on a view model built with no window. Each message names the
        /// rule that was broken, and an empty string means the data passed.
        /// </summary>
        [AvaloniaFact]
        public void StaffEditorNamesEachBrokenRule()
        {
            DictionariesDb.Create();
            Options.InsID = DictionariesDb.AddInsurer("ООО Ромашка");
            using (var db = new pu6Entities())
            {
                // The existing employee takes 112233445 with control number 95, the same number
                // typed as "112-233-445 95" below.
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
            // An unfinished mask is refused for its digit count before any checksum is tried.
            vm.Snils = "112-233-4__ __";
            Assert.Contains("11 цифр", vm.Validate());
            // Eleven digits in full form that still fail the number check give the "Некорректный
            // страховой номер" message instead.
            vm.Snils = "123-456-789 00";
            Assert.Contains("Некорректный страховой номер", vm.Validate());
            // A valid number that another employee of the same insurer already has is refused as a
            // duplicate.
            vm.Snils = "112-233-445 95";
            Assert.Contains("уже есть", vm.Validate());
            // An empty number is allowed, so the next message comes only from the personnel number
            // "1a", which is not all digits.
            vm.Snils = "";
            vm.TabelNumber = "1a";
            Assert.Contains("Табельный", vm.Validate());
            vm.TabelNumber = "";
            Assert.Equal("", vm.Validate());
        }

        /// <summary>
        /// Ticks two of three employees in the insurer list, opens the staff print and checks the
        /// order and the range it lists. It then checks that printing writes one more StaffList PDF
        /// and opens it in a PDFViewer.
        /// </summary>
        [AvaloniaFact]
        public void StaffListPrintsTheChosenStaffToPdf()
        {
            DictionariesDb.Create();
            Options.InsID = DictionariesDb.AddInsurer("ООО Ромашка");
            using (var db = new pu6Entities())
            {
                // The personnel numbers 1, 2, 3 run opposite to the alphabetical order for
                // Яковлев, so sorting by name and sorting by number give different orders.
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Яковлев", FirstName = "Ян", TabelNumber = 1 });
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Абрамов", FirstName = "Андрей", TabelNumber = 2 });
                db.Staff.Add(new Staff { InsurerID = Options.InsID, LastName = "Борисов", FirstName = "Борис", TabelNumber = 3 });
                db.SaveChanges();
            }
            var frm = new InsurerFrm();
            frm.Show();
            Dispatcher.UIThread.RunJobs();
            foreach (var row in frm.vm.Staff.Where(x => x.LastName != "Яковлев"))
                DictionariesDb.Tick(frm, "radGridViewStaff", row);                             // ticked as the user does
            DictionariesDb.Run(frm.vm.PrintStaffCmd);
            var w = DictionariesDb.Dialog<StaffPrint>(frm);
            var vm = w.vm;
            // By default every employee is listed, ordered by name, ticks or not.
            Assert.Equal(new[] { "Абрамов Андрей", "Борисов Борис", "Яковлев Ян" }, vm.GetStaffList().Select(x => x.FIO));

            vm.SelectedPrintRange = vm.PrintRangeItems.Single(x => x.Value == 1);      // the ticked rows only
            vm.SelectedSorting = vm.SortingItems.Single(x => x.Value == 1);            // by personnel number
            // With the ticked rows only and sorting by number, Абрамов (2) comes before Борисов
            // (3), and the unticked Яковлев is left out.
            Assert.Equal(new[] { "Абрамов Андрей", "Борисов Борис" }, vm.GetStaffList().Select(x => x.FIO));

            string dir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
            // Earlier runs may have left reports in the folder, so the count before printing is
            // taken and the test expects exactly one more afterwards.
            int before = Directory.Exists(dir) ? Directory.GetFiles(dir, "StaffList_*.pdf").Length : 0;
            DictionariesDb.Run(vm.StartCommand);
            Assert.Equal(before + 1, Directory.GetFiles(dir, "StaffList_*.pdf").Length);
            Assert.Single(w.OwnedWindows.OfType<PU.Views.Viewers.PDFViewer>());          // shown in the program's viewer
        }
    }
}
