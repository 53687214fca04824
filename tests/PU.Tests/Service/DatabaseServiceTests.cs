using System.IO;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using PU.Classes;
using PU.ViewModels;
using PU.Views;
using PU.Views.Service;
using Xunit;

namespace PU.Tests.Service
{
    [Collection("Service windows")]
    public class DatabaseServiceTests
    {
        // A3: the database manager (Файл menu) creates a new working database, registers it and
        // makes it the active one; the main window's title names it.
        [AvaloniaFact]
        public void BaseManager_CreatesAndSelectsNewDatabase()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            TestApp.ProgramStyles();
            var main = new MainWindow();
            main.Show();
            ((MainWindowViewModel)main.DataContext).Open_Click("BaseManager");
            var manager = ServiceEnv.Opened<BaseManager>(main);
            var vm = (BaseManagerViewModel)manager.DataContext;

            vm.Add_Btn_Click();
            var edit = ServiceEnv.Opened<BaseManagerEdit>(manager);
            var evm = (BaseManagerEditViewModel)edit.DataContext;
            evm.IsNewDatabaseSelected = true;
            evm.Name = "Новая";
            evm.Path = ServiceEnv.Dir;
            evm.NameDB = "new";
            evm.SaveBtn_Click();

            string file = Path.Combine(ServiceEnv.Dir, "new.db3");
            Assert.True(new FileInfo(file).Length > 0);
            Assert.Single(vm.DBList);
            vm.SelecedDB = null;                         // an entry not yet highlighted: a double-click on it chooses it
            manager.UpdateLayout();
            var item = manager.GetVisualDescendants().OfType<ListBoxItem>().Single();
            var p = item.TranslatePoint(new Point(20, item.Bounds.Height / 2), manager).Value;
            manager.MouseDown(p, MouseButton.Left);
            manager.MouseUp(p, MouseButton.Left);
            manager.MouseDown(p, MouseButton.Left);
            Assert.False(manager.IsVisible);
            Assert.Equal(file, Options.DBActual.path);
            ServiceEnv.Until(() => main.Title == "Документы ПУ - [ Новая ]");
            using var db = new PU.Models.pu6Entities();
            Assert.Equal(3, db.TypeInfo.Count());
        }

        // A3 rules: an existing file that is not there is refused; entries whose file is gone are
        // removed from the list.
        [AvaloniaFact]
        public void BaseManager_RefusesMissingFile_AndDropsMissingEntries()
        {
            string work = ServiceEnv.NewInstall();
            var owner = ServiceEnv.Owner();
            PU.Classes.FormsOptions.Action = "add";
            var edit = new BaseManagerEdit();
            edit.Show(owner);
            var evm = (BaseManagerEditViewModel)edit.DataContext;
            evm.Name = "нет";
            evm.Path = Path.Combine(ServiceEnv.Dir, "missing.db3");
            evm.SaveBtn_Click();
            var props = new Props();
            props.ReadXml();
            Assert.Single(props.Fields.DBList);

            props.Fields.DBList.Add(new DBEntry { name = "gone", path = evm.Path });
            props.WriteXml();
            var vm = new BaseManagerViewModel(owner);
            vm.Del_Not_Existed_Click();
            props.ReadXml();
            Assert.Equal(new[] { work }, props.Fields.DBList.Select(x => x.path));
        }

        // A5: a backup copy of the working database is made in the backup folder, and closing the
        // main window makes one automatically when it is due.
        [AvaloniaFact]
        public void Backup_ManualAndOnClose()
        {
            string work = ServiceEnv.NewInstall();
            string folder = Path.Combine(ServiceEnv.Dir, "backup");
            var vm = new BackupRestoreDBViewModel(ServiceEnv.Owner());
            vm.BackupPath = folder;
            vm.AutoBackup = true;
            vm.AutoBackupDays = 0;
            vm.Save_Btn_Click();
            vm.Create_Btn_Click();
            Assert.Single(Directory.GetFiles(folder));
            Assert.Equal(3, ServiceEnv.Scalar(Directory.GetFiles(folder)[0], "SELECT COUNT(*) FROM TypeInfo"));

            System.Threading.Thread.Sleep(1100);
            var main = new MainWindow();
            main.Show();
            main.Close();
            Assert.Equal(2, Directory.GetFiles(folder).Length);
        }

        // A5: with the auto backup on and no backup made yet, closing the main window makes the
        // first one.
        [AvaloniaFact]
        public void Backup_OnCloseWithNoLastBackupDate()
        {
            ServiceEnv.NewInstall();
            string folder = Path.Combine(ServiceEnv.Dir, "backup");
            Options.BU_Date = null;
            var vm = new BackupRestoreDBViewModel(ServiceEnv.Owner());
            vm.BackupPath = folder;
            vm.AutoBackup = true;
            vm.AutoBackupDays = 7;
            vm.Save_Btn_Click();

            var main = new MainWindow();
            main.Show();
            main.Close();
            Assert.Single(Directory.GetFiles(folder));
        }

        // A6: the dictionary sync puts back a reference row changed in the working database.
        [AvaloniaFact]
        public void UpdateDict_RestoresReferenceRows()
        {
            string work = ServiceEnv.NewInstall();
            string name = ServiceEnv.Text(work, "SELECT Name FROM Countries ORDER BY ID LIMIT 1");
            ServiceEnv.Scalar(work, "UPDATE Countries SET Name = 'испорчено' WHERE ID = (SELECT MIN(ID) FROM Countries)");
            var win = new UpdateDict();
            win.Show(ServiceEnv.Owner());
            var vm = (UpdateDictViewModel)win.DataContext;
            var task = vm.SaveBtn_Click();
            ServiceEnv.Until(() => task.IsCompleted);
            Assert.Equal(name, ServiceEnv.Text(work, "SELECT Name FROM Countries ORDER BY ID LIMIT 1"));
            Assert.All(vm.GridTable, r => Assert.Equal("✓", r.Status));
        }

        // A7: the script window runs SQL on the working database and shows the error of a bad one.
        [AvaloniaFact]
        public void SqlScript_RunsStatement_AndShowsError()
        {
            string work = ServiceEnv.NewInstall();
            var vm = new FormSQLScriptViewModel(ServiceEnv.Owner());
            vm.radTextBoxSQL = "UPDATE TypeInfo SET Name = 'Проверка' WHERE ID = 1";
            vm.Sql_Btn_Click();
            Assert.Equal("Команда успешно выполнена!!", vm.radTextBoxResult);
            Assert.Equal("Проверка", ServiceEnv.Text(work, "SELECT Name FROM TypeInfo WHERE ID = 1"));
            vm.radTextBoxSQL = "DELETE FROM НетТакойТаблицы";
            vm.Sql_Btn_Click();
            Assert.Contains("НетТакойТаблицы", vm.radTextBoxResult);
        }
    }
}
