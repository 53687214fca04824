/*
 * Exercises the department tree, the address editor and the employee questionnaire in a headless
 * Avalonia session. Each window is reached as the program reaches it: a list command opens an edit
 * dialog, which DictionariesDb.Dialog finds, and that dialog's save command writes the row and
 * refreshes the list. The address editor exchanges its result through the static AdressEditor_Stat
 * fields, which the tests set before opening it and read after saving.
 */
using System.Linq;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views;
using PU.Views.FormsADW_1;
using Xunit;

namespace PU.Tests.Dictionaries
{
    [Collection("PU database")]
    public class DepartmentsAddressTests
    {
        /// <summary>
        /// Fetches the department edit dialog that the last command opened over frm, so call it
        /// only after such a command.
        /// </summary>
        private static DepartmentsEditFrmViewModel Edit(DepartmentsFrm frm) =>
            (DepartmentsEditFrmViewModel)DictionariesDb.Dialog<DepartmentsEdit>(frm).DataContext;

        [AvaloniaFact]
        public void DepartmentTreeIsBuiltEditedAndDeleted()
        {
            DictionariesDb.Create();
            Options.InsID = DictionariesDb.AddInsurer("ООО Ромашка");
            var frm = new DepartmentsFrm();
            frm.Show();

            // With nothing selected, the new department becomes a root node.
            DictionariesDb.Run(frm.vm.AddBtn);
            var edit = Edit(frm);
            edit.Code = "01";
            edit.Name = "Бухгалтерия";
            DictionariesDb.Run(edit.SaveBtn);
            var root = frm.vm.Nodes.Single();

            frm.vm.SelectedNodes = root;
            DictionariesDb.Run(frm.vm.AddBtn);                    // a child of the selected department
            edit = Edit(frm);
            edit.Name = "Расчётный отдел";
            DictionariesDb.Run(edit.SaveBtn);
            Assert.Equal("Расчётный отдел", frm.vm.Nodes.Single().SubNodes.Single().Title);
            var tree = frm.GetVisualDescendants().OfType<Avalonia.Controls.TreeView>().Single();
            // The node template is built by hand and given the node as its DataContext, which
            // checks that the tree's binding shows the department name.
            var text = (Avalonia.Controls.TextBlock)tree.ItemTemplate.Build(root);           // the tree's node template
            text.DataContext = root;
            Assert.Equal("Бухгалтерия", text.Text);

            frm.vm.SelectedNodes = frm.vm.Nodes.Single();
            DictionariesDb.Run(frm.vm.EditBtn);
            edit = Edit(frm);
            Assert.Equal("Бухгалтерия", edit.Name);
            edit.Name = "Финансовый отдел";
            DictionariesDb.Run(edit.SaveBtn);
            Assert.Equal("Финансовый отдел", frm.vm.Nodes.Single().Title);

            frm.vm.SelectedNodes = frm.vm.Nodes.Single();
            // Deleting the root leaves no department rows at all, so its child is removed along
            // with it.
            DictionariesDb.Run(frm.vm.DelBtn);
            Assert.Empty(frm.vm.Nodes);
            Assert.Empty(new pu6Entities().Department);
        }

        [AvaloniaFact]
        public void AddressIsChosenFromTheClassifierAndHandedBack()
        {
            DictionariesDb.Create();
            // This seeds a small classifier with a region, a city, a street and a house whose
            // codes share prefixes.
            using (var k = new pukladr())
            {
                k.KLADR.Add(new KLADR { NAME = "Тверская", SOCR = "обл", CODE = "6900000000000" });
                k.KLADR.Add(new KLADR { NAME = "Тверь", SOCR = "г", CODE = "6900000100000", INDEX_ = "170000" });
                k.STREET.Add(new STREET { NAME = "Советская", SOCR = "ул", CODE = "69000001000000100", INDEX_ = "170100" });
                k.DOMA.Add(new DOMA { NAME = "5,7", CODE = "690000010000001000001", INDEX_ = "170100" });
                k.SaveChanges();
            }
            // These are cleared first because the editor reads them on opening, as the next test
            // shows.
            AdressEditor_Stat.address = "";
            AdressEditor_Stat.index = "";
            var w = new AddressEditor();
            w.Show();
            var vm = (AddressEditorViewModel)w.DataContext;
            // The choices are made top-down, because each lower list is read only after the level
            // above it is chosen.
            vm.RegionSelected = vm.Region.Single(x => x.NAME.ToUpper().Contains("ТВЕРСК"));
            vm.CitySelected = vm.City.Single(x => x.NAME.Contains("Тверь"));
            vm.TypeStreetSelected = vm.TypeStreet.Single();
            vm.StreetSelected = vm.Street.Single(x => x.NAME.Contains("Советская"));
            vm.NumberHouseSelected = vm.NumberHouse.First();
            DictionariesDb.Run(vm.savebtn);

            // The saved address comes back in upper case.
            Assert.Contains("ТВЕРСК", AdressEditor_Stat.address);
            Assert.Contains("ТВЕРЬ", AdressEditor_Stat.address);
            Assert.Contains("СОВЕТСКАЯ", AdressEditor_Stat.address);
        }

        [AvaloniaFact]
        public void AddressSavedWithoutPostcodeIsReopenedAndSavedAgain()
        {
            DictionariesDb.Create();
            // This is a comma-separated address with no postcode, and the editor parses it on
            // opening, as the City1 check shows.
            AdressEditor_Stat.address = "РОССИЯ,,ТВЕРСКАЯ ОБЛ,,,Г,ТВЕРЬ,,,УЛ,СОВЕТСКАЯ,Д,5,КОРП,,КВ,7";
            AdressEditor_Stat.index = "";
            var w = new AddressEditor();
            w.Show();
            var vm = (AddressEditorViewModel)w.DataContext;
            Assert.Equal("ТВЕРЬ", vm.City1);
            // The field is set to null so that the check below proves the save wrote the address
            // again, unchanged.
            AdressEditor_Stat.address = null;
            DictionariesDb.Run(vm.savebtn);

            Assert.Equal("РОССИЯ,,ТВЕРСКАЯ ОБЛ,,,Г,ТВЕРЬ,,,УЛ,СОВЕТСКАЯ,Д,5,КОРП,,КВ,7", AdressEditor_Stat.address);
            Assert.Equal("", AdressEditor_Stat.index);
        }

        [AvaloniaFact]
        public void QuestionnaireOfANewPersonIsSavedAndReopened()
        {
            DictionariesDb.Create();
            Options.InsID = DictionariesDb.AddInsurer("ООО Ромашка");
            FormsOptions.Action = "add";
            var w = new StaffAnketaEdit();
            w.Show();
            var vm = (StaffAnketaEditViewModel)w.DataContext;
            DictionariesDb.Run(vm.saveBtn);                         // surname and name are required
            Assert.Empty(new pu6Entities().Staff);

            vm.LastName = "Кузнецова";
            vm.FirstName = "Анна";
            // SexF set to true is stored as Sex 1, which is checked below.
            vm.SexF = true;
            vm.Punkt = "Тверь";
            vm.ConfirmDocSerRus = "2805";
            vm.ConfirmDocNum = "123456";
            vm.Reg_Addr = "170100, ТВЕРЬ, СОВЕТСКАЯ УЛ, 5";
            DictionariesDb.Run(vm.saveBtn);

            // The save writes a Staff row for the current insurer and also a FormsADW_1 row that
            // holds the document number.
            var db = new pu6Entities();
            var staff = db.Staff.Single();
            Assert.Equal(Options.InsID, staff.InsurerID);
            Assert.Equal((byte?)1, staff.Sex);
            var adw = db.FormsADW_1.Single(x => x.StaffID == staff.ID);
            Assert.Equal("123456", adw.Doc_Num);

            // Edit mode together with Transport.ID reopens the saved employee, and both must be
            // set before the window is built.
            FormsOptions.Action = "edit";
            Transport.ID = staff.ID;
            vm = (StaffAnketaEditViewModel)new StaffAnketaEdit().DataContext;
            Assert.Equal("Кузнецова", vm.LastName);
            Assert.Equal("Тверь", vm.Punkt);
            Assert.Equal("170100, ТВЕРЬ, СОВЕТСКАЯ УЛ, 5", vm.Reg_Addr);
        }
    }
}
