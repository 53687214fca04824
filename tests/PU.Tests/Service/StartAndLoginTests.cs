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
    [Collection("Service windows")]
    public class StartAndLoginTests
    {
        // A1 and the start: the main window asks for the login first; a wrong password is refused,
        // Администратор / 111 gets in and is shown in NameT.
        [AvaloniaFact]
        public void MainWindow_StartsWithLogin_RefusesWrongPassword_AcceptsAdmin()
        {
            ServiceEnv.NewInstall();
            var main = new MainWindow();
            main.Show();
            var login = ServiceEnv.Opened<LoginFrm>(main);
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
            ServiceEnv.NewInstall(withDatabase: false);
            var main = new MainWindow();
            main.Show();
            var vm = (LoginFrmViewModel)ServiceEnv.Opened<LoginFrm>(main).DataContext;
            vm.passwordTextBox = "111";
            vm.EnterApp_Click();
            var box = ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(main);
            Assert.NotNull(box);
            box.Close();
            Assert.NotNull(ServiceEnv.Opened<BaseManager>(main));
        }

        // A4: a working database older than the template is brought to the template's version
        // when the main window opens.
        [AvaloniaFact]
        public void Start_UpgradesOlderDatabaseVersion()
        {
            string db = ServiceEnv.NewInstall();
            long empVer = ServiceEnv.Scalar(PU.Models.MethodsNonStatic.EmpPath, "PRAGMA user_version");
            Assert.True(empVer > 0);
            ServiceEnv.Scalar(db, "PRAGMA user_version = 0");
            new MainWindow().Show();
            Assert.Equal(empVer, ServiceEnv.Scalar(db, "PRAGMA user_version"));
        }
    }

    [CollectionDefinition("Service windows", DisableParallelization = true)]
    public class ServiceWindowsCollection { }
}
