using System.IO;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.ViewModels;
using PU.Views;
using PU.Views.Service;
using PU.Views.UserAccess;
using Xunit;

namespace PU.Tests.Service
{
    [Collection("PartC")]
    public class StartAndLoginTests
    {
        // A1 and the start: the main window asks for the login first; a wrong password is refused,
        // Администратор / 111 gets in and is shown in NameT.
        [AvaloniaFact]
        public void MainWindow_StartsWithLogin_RefusesWrongPassword_AcceptsAdmin()
        {
            PartCEnv.NewInstall();
            var main = new MainWindow();
            main.Show();
            var login = PartCEnv.Opened<LoginFrm>(main);
            Assert.NotNull(login);
            var vm = (LoginFrmViewModel)login.DataContext;

            vm.passwordTextBox = "222";
            vm.EnterApp_Click();
            Assert.True(vm.IsVisibleErr);
            Assert.True(login.IsVisible);

            vm.passwordTextBox = "111";
            vm.EnterApp_Click();
            Assert.False(login.IsVisible);
            Assert.Equal("Администратор", NameOfUser.Name);
            Assert.Equal("Администратор", main.FindControl<TextBlock>("NameT").Text);
        }

        // On a fresh install (no database in the settings) the start-up check opens the database
        // manager after the warning.
        [AvaloniaFact]
        public void FreshInstall_OpensDatabaseManager()
        {
            PartCEnv.NewInstall(withDatabase: false);
            var main = new MainWindow();
            main.Show();
            var vm = (LoginFrmViewModel)PartCEnv.Opened<LoginFrm>(main).DataContext;
            vm.passwordTextBox = "111";
            vm.EnterApp_Click();
            var box = PartCEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(main);
            Assert.NotNull(box);
            box.Close();
            Assert.NotNull(PartCEnv.Opened<BaseManager>(main));
        }

        // A4: a working database older than the template is brought to the template's version
        // when the main window opens.
        [AvaloniaFact]
        public void Start_UpgradesOlderDatabaseVersion()
        {
            string db = PartCEnv.NewInstall();
            long empVer = PartCEnv.Scalar(PU.Models.MethodsNonStatic.EmpPath, "PRAGMA user_version");
            Assert.True(empVer > 0);
            PartCEnv.Scalar(db, "PRAGMA user_version = 0");
            new MainWindow().Show();
            Assert.Equal(empVer, PartCEnv.Scalar(db, "PRAGMA user_version"));
        }
    }

    [CollectionDefinition("PartC", DisableParallelization = true)]
    public class PartCCollection { }
}
