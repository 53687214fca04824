/*
 * Drives each dictionary window headlessly the way the user does: open the list window, run its
 * add or edit command, fill the edit dialog's view model, run that dialog's save command, then
 * read the list's collection again. Edit finds the commands by name through reflection, since each
 * window uses its own names (create, addBtn, AddItem, ShowEdit and others). It sets dialog fields
 * through dynamic. Every test first calls DictionariesDb.Create, which points the program at a new
 * working database, so rows from one test never reach another. One test crosses windows to check
 * that an ID left in Transport.ID by the departments editor does not turn the next dictionary add
 * into an overwrite.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.Views.Dictionaries;
using Xunit;

namespace PU.Tests.Dictionaries
{
    /// <summary>
    /// Each dictionary as the main menu opens it (edit mode): the list's add and edit buttons open
    /// the edit window, its save writes the row, and the list shows it again.
    /// </summary>
    [Collection("PU database")]
    public class DictionaryTests
    {
        /// <summary>Runs a list button, fills the edit window it opened and saves it.</summary>
        private static void Edit<TEdit>(Window list, string button, Action<dynamic> fill, string save = "saveBtn") where TEdit : Window
        {
            // The view model is held as dynamic so GetType gives its runtime class, on which the
            // command property is looked up by name.
            dynamic vm = list.DataContext;
            // Run executes the command and pumps the UI queue, so the edit window it opens is
            // already owned by the list when Dialog looks for it.
            DictionariesDb.Run((ICommand)vm.GetType().GetProperty(button).GetValue(vm));
            // Dialog takes the last owned window of type TEdit, which is the one this command just
            // opened.
            dynamic edit = DictionariesDb.Dialog<TEdit>(list).DataContext;
            fill(edit);
            // Save goes through Run as well, so the write and the list refresh finish before the
            // caller asserts; windows whose save command is not named saveBtn pass its name.
            DictionariesDb.Run((ICommand)edit.GetType().GetProperty(save).GetValue(edit));
        }

        /// <summary>
        /// Reads one property of every row by reflection and turns it into text, with null kept as
        /// null; a Year of 2024 gives "2024", which is why year checks compare strings.
        /// </summary>
        private static string[] Rows(object items, string column) =>
            ((IEnumerable)items).Cast<object>().Select(r => r.GetType().GetProperty(column).GetValue(r)?.ToString()).ToArray();

        /// <summary>
        /// The window is shown before any command runs, because the edit dialogs are looked up
        /// among its owned windows.
        /// </summary>
        private static T Open<T>() where T : Window, new()
        {
            var w = new T();
            w.Show();
            return w;
        }

        [AvaloniaFact]
        public void Category()
        {
            DictionariesDb.Create();
            var w = Open<CategoryFrm>();
            Edit<CategoryEdit>(w, "create", e => { e.codeTextBox = "01"; e.codeFullTextBox = "ДП"; e.nameTextBox = "Категория"; });
            Assert.Contains("01", Rows(w.vm.DataGridItem, "Code"));
            // Edit commands work on the selected row, so each test selects the row it has just
            // added before running edit.
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Code == "01");
            Edit<CategoryEdit>(w, "edit", e => e.codeTextBox = "02");
            Assert.Contains("02", Rows(w.vm.DataGridItem, "Code"));
        }

        [AvaloniaFact]
        public void Diction()
        {
            DictionariesDb.Create();
            // Diction is built with the name of the table it shows, so it is made and shown here
            // instead of through Open.
            var w = new Diction("TerrUsl");
            w.Show();
            Edit<DictionEdit>(w, "addBtn", e => { e.radTextBox1 = "РКС"; e.radTextBox2 = "Районы Крайнего Севера"; e.dateBegin = new DateTime(2002, 1, 1); }, "radButton1");
            Assert.Contains("РКС", Rows(w.vm.DataGridItem, "Code"));
            // A new context checks that the row reached the database, not only the window's list.
            Assert.Contains(new pu6Entities().TerrUsl, x => x.Code == "РКС");
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Code == "РКС");
            Edit<DictionEdit>(w, "editBtn", e => e.radTextBox1 = "МКС", "radButton1");
            Assert.Contains("МКС", Rows(w.vm.DataGridItem, "Code"));
        }

        [AvaloniaFact]
        public void DictionAddAddsARowAfterAnotherWindowLeftAnId()
        {
            DictionariesDb.Create();
            // The departments window below works for the insurer in Options.InsID, so one is added
            // and chosen.
            Options.InsID = DictionariesDb.AddInsurer("ООО Ромашка");
            var w = new Diction("TerrUsl");
            w.Show();
            Edit<DictionEdit>(w, "addBtn", e => { e.radTextBox1 = "РКС"; e.radTextBox2 = "Районы Крайнего Севера"; }, "radButton1");

            // the structure's «Изменить» leaves the department's ID in Transport.ID, the same ID as the РКС row
            var dep = Open<PU.Views.DepartmentsFrm>();
            Edit<PU.Views.DepartmentsEdit>(dep, "AddBtn", e => { e.Code = "01"; e.Name = "Бухгалтерия"; }, "SaveBtn");
            dep.vm.SelectedNodes = dep.vm.Nodes.Single();
            // An edit with nothing filled in still saves, and saving leaves the department's ID in
            // Transport.ID.
            Edit<PU.Views.DepartmentsEdit>(dep, "EditBtn", e => { }, "SaveBtn");
            // In both fresh tables the first row gets the same ID, so Transport.ID now equals the
            // ID of the existing РКС row.
            Assert.Equal(new pu6Entities().TerrUsl.Single().ID, Transport.ID);

            Edit<DictionEdit>(w, "addBtn", e => { e.radTextBox1 = "МКС"; e.radTextBox2 = "Местности, приравненные к РКС"; }, "radButton1");
            // Two codes prove the second add inserted a row instead of rewriting РКС through the
            // leftover ID.
            Assert.Equal(new[] { "МКС", "РКС" }, new pu6Entities().TerrUsl.Select(x => x.Code).OrderBy(x => x).ToArray());
        }

        [AvaloniaFact]
        public void Diction2()
        {
            DictionariesDb.Create();
            var w = new Diction2("DictionaryZvUch");
            w.Show();
            Edit<DictionEdit2>(w, "addBtn", e => { e.codeTextBox = "ПР"; e.nameTextBox = "Профессор"; });
            Assert.Contains("ПР", Rows(w.vm.DataGridItem, "Code"));
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Code == "ПР");
            Edit<DictionEdit2>(w, "changeBtn", e => e.codeTextBox = "ДЦ");
            Assert.Contains("ДЦ", Rows(w.vm.DataGridItem, "Code"));
        }

        [AvaloniaFact]
        public void DocTypesAndReasonFiredAreEdited()
        {
            DictionariesDb.Create();
            // The rows are put straight into the database, because this test only covers editing
            // and one database serves both windows.
            using (var db = new pu6Entities())
            {
                db.DocumentTypes.Add(new DocumentTypes { Code = "ПАСПОРТ", Name = "Паспорт" });
                db.DictionaryReasonFired.Add(new DictionaryReasonFired { Code = "1" });
                db.SaveChanges();
            }
            var d = Open<DocTypes>();
            d.vm.SelectedDataGridItem = d.vm.DataGridItem.Single(x => x.Code == "ПАСПОРТ");
            Edit<DocTypesEdit>(d, "editBtn", e => e.code = "ПАСПОРТ РФ");
            Assert.Contains("ПАСПОРТ РФ", Rows(d.vm.DataGridItem, "Code"));

            var r = Open<ReasonFiredFrm>();
            r.vm.SelectedDataGrid = r.vm.DataGrid.Single(x => x.Code == "1");
            Edit<ReasonFiredEdit>(r, "editBtn", e => { e.code = "2"; e.tkRF = "ст. 77"; });
            Assert.Contains("2", Rows(r.vm.DataGrid, "Code"));
        }

        [AvaloniaFact]
        public void DopTariff()
        {
            DictionariesDb.Create();
            var w = Open<DopTariffFrm>();
            Edit<DopTariffFrmEdit>(w, "AddItem", e => { e.YearNumericUpDown = (short?)2024; e.Ch1NumericUpDown = 9m; e.Ch2NumericUpDown = 6m; }, "SaveEdit");
            Assert.Contains("2024", Rows(w.vm.ItemsGrid, "Year"));
            w.vm.SelectedItemGrid = w.vm.ItemsGrid.Single(x => x.Year == 2024);
            Edit<DopTariffFrmEdit>(w, "ShowEdit", e => e.YearNumericUpDown = (short?)2025, "SaveEdit");
            Assert.Contains("2025", Rows(w.vm.ItemsGrid, "Year"));
        }

        [AvaloniaFact]
        public void KY()
        {
            DictionariesDb.Create();
            var w = Open<KYFrm>();
            Edit<KYEdit>(w, "addBtn", e => { e.codeTextBox = "1"; e.kyTextBox = "1"; e.groupTextBox = "Группа"; e.aktTextBox = "Приказ"; });
            Assert.Contains("1", Rows(w.vm.DataGrid, "Code"));
            w.vm.SelectedDataGrid = w.vm.DataGrid.Single(x => x.Code == "1");
            Edit<KYEdit>(w, "editBtn", e => e.codeTextBox = "3");
            Assert.Contains("3", Rows(w.vm.DataGrid, "Code"));
        }

        [AvaloniaFact]
        public void MROT()
        {
            DictionariesDb.Create();
            var w = Open<MROTFrm>();
            Edit<MROTEdit>(w, "addBtn", e => { e.yearNum = 2024; e.mrotNum = 19242m; e.nalogNum = 2225000m; });
            Assert.Contains("2024", Rows(w.vm.DataGrid, "year"));
            w.vm.SelectedDataGrid = w.vm.DataGrid.Single(x => x.year == 2024);
            Edit<MROTEdit>(w, "editBtn", e => e.yearNum = 2025);
            Assert.Contains("2025", Rows(w.vm.DataGrid, "year"));
        }

        [AvaloniaFact]
        public void PlatCategoryIsEdited()
        {
            DictionariesDb.Create();
            using (var db = new pu6Entities())
            {
                db.PlatCategory.Add(new PlatCategory { Code = "НР", Name = "Общий тариф", PlatCategoryRaschPerID = 1 });
                db.SaveChanges();
            }
            var w = Open<PlatCategoryFrm>();
            w.vm.SelectedItemGrid = w.vm.ItemsGrid.Single(x => x.Code == "НР");
            Edit<PlatCategoryFrmEdit>(w, "ShowEdit", e => e.KodText = "ПНЭД", "SaveEdit");
            Assert.Contains("ПНЭД", Rows(w.vm.ItemsGrid, "Code"));
        }

        [AvaloniaFact]
        public void RaschetPeriod()
        {
            DictionariesDb.Create();
            var w = Open<RaschetPeriodFrm>();
            // A new database already holds report periods, so the test checks that the count grows
            // by one instead of checking the whole list.
            int before = ((IList)w.vm.DataGrid).Count;
            Edit<RaschetPeriodFrmEdit>(w, "addBtn", e => { e.yearNum = 2031; e.kvartalNum = 3; e.name = "9 месяцев"; e.dateBegin = new DateTime(2031, 1, 1); e.dateEnd = new DateTime(2031, 9, 30); });
            Assert.Equal(before + 1, ((IList)w.vm.DataGrid).Count);
            w.vm.SelectedDataGrid = w.vm.DataGrid.Single(x => x.year == 2031);
            // The edit dialog must show the stored name before it is changed.
            Edit<RaschetPeriodFrmEdit>(w, "editBtn", e => { Assert.Equal("9 месяцев", e.name); e.name = "Девять месяцев"; });
            Assert.Equal("Девять месяцев", w.vm.DataGrid.Single(x => x.year == 2031).name);
        }

        [AvaloniaFact]
        public void SpecOcenkaDopTariff()
        {
            DictionariesDb.Create();
            var w = Open<SpecOcenkaDopTariff>();
            Edit<SpecOcenkaDopTariffEdit>(w, "addBtn", e => { e.tariff = "8"; e.dateBegin = new DateTime(2024, 1, 1); });
            // The tariff is typed as text, "8", and the grid holds it as the decimal 8.
            Assert.Contains(w.vm.DataGrid, x => x.tariffGrid == 8m);
            w.vm.SelectedDataGrid = w.vm.DataGrid.Single(x => x.tariffGrid == 8m);
            // The edit dialog must load the stored tariff back as text that parses to 8.
            Edit<SpecOcenkaDopTariffEdit>(w, "editBtn", e => { Assert.Equal(8m, decimal.Parse(e.tariff)); e.tariff = "4"; });
            Assert.Contains(w.vm.DataGrid, x => x.tariffGrid == 4m);
        }

        [AvaloniaFact]
        public void TariffCode()
        {
            DictionariesDb.Create();
            var w = Open<TariffCodeFrm>();
            Edit<TariffCodeEdit>(w, "addBtn", e => { e.code = "02"; e.textRaschet = "Основной тариф"; e.dateBegin = new DateTime(2024, 1, 1); });
            Assert.Contains("02", Rows(w.vm.DataGridItem, "Code"));
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Code == "02");
            Edit<TariffCodeEdit>(w, "editBtn", e => e.code = "03");
            Assert.Contains("03", Rows(w.vm.DataGridItem, "Code"));
        }

        [AvaloniaFact]
        public void TariffCodeRW3()
        {
            DictionariesDb.Create();
            var w = Open<TariffCodeRW3Frm>();
            Edit<TariffCodeRW3Edit>(w, "addBtn", e => { e.YearSpinEditor = 2015; e.Tar21MaskedEditBox = 9m; e.Tar22MaskedEditBox = 6m; });
            Assert.Contains("2015", Rows(w.vm.DataGridItem, "Year"));
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Year == 2015);
            Edit<TariffCodeRW3Edit>(w, "editBtn", e => e.YearSpinEditor = 2016);
            Assert.Contains("2016", Rows(w.vm.DataGridItem, "Year"));
        }

        [AvaloniaFact]
        public void TariffPlat()
        {
            DictionariesDb.Create();
            var w = Open<TariffPlatFrm>();
            Edit<TariffPlatFrmEdit>(w, "addBtn", e => { e.yearNum = 2024; e.num1966 = 22m; });
            Assert.Contains("2024", Rows(w.vm.DataGridItem, "Year"));
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Year == 2024);
            // The dialog must load the stored year as the short 2024 before it is changed.
            Edit<TariffPlatFrmEdit>(w, "editBtn", e => { Assert.Equal((short)2024, e.yearNum); e.yearNum = 2025; });
            Assert.Contains("2025", Rows(w.vm.DataGridItem, "Year"));
        }

        [AvaloniaFact]
        public void TypesOfEvents()
        {
            DictionariesDb.Create();
            var w = Open<TypesOfEventsFrm>();
            Edit<TypeOfEventsEdit>(w, "addBtn", e => { e.numCode = 99L; e.textName = "ТЕСТ"; e.textFullName = "Тестовое событие"; });
            // Rows are matched by Contains on Name, not by equality.
            Assert.Contains(w.vm.DataGridItem, x => x.Name.Contains("ТЕСТ"));
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Name.Contains("ТЕСТ"));
            Edit<TypeOfEventsEdit>(w, "editBtn", e => e.textName = "ТЕСТ 2");
            Assert.Contains(w.vm.DataGridItem, x => x.Name.Contains("ТЕСТ 2"));
        }

        [AvaloniaFact]
        public void Viplati()
        {
            DictionariesDb.Create();
            var w = Open<ViplatiFrm>();
            Edit<ViplataEdit>(w, "addBtn", e => { e.textCod = "2000"; e.textName = "Зарплата"; });
            Assert.Contains("2000", Rows(w.vm.DataGridItem, "Code"));
            w.vm.SelectedDataGridItem = w.vm.DataGridItem.Single(x => x.Code == "2000");
            Edit<ViplataEdit>(w, "editBtn", e => e.textCod = "2010");
            Assert.Contains("2010", Rows(w.vm.DataGridItem, "Code"));
            // After an edit, add must insert a new row and leave the edited one in place.
            Edit<ViplataEdit>(w, "addBtn", e => { e.textCod = "2020"; e.textName = "Премия"; });   // a new row, the edited one kept
            // The list holds exactly the edited row and the new one, in this order.
            Assert.Equal(new[] { "2010", "2020" }, Rows(w.vm.DataGridItem, "Code"));
        }
    }
}
