/*
 * Runs the login window: the constructor loads saved settings through Props to prefill the login
 * name and the remember flag, and the EnterApp command checks the typed login and password against
 * the users in xaccessdb. When no user matches, the error flag is raised and the password is
 * cleared. On a match, the matching user goes into Options.User, the login name is published
 * through NameOfUser.Name, and the window is closed through CloseAction. The login name is saved
 * only when remember is set.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.UserAccess;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    public class LoginFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private string _loginTextBox = "Администратор";
        private bool _remember;
        private string _passwordTextBox;
        private bool _IsVisibleErr;
        private xaccessEntities xaccessdb = new xaccessEntities();
        private Logging log = new Logging();
        private Props props = new Props();
        private xaccessEntities xaccessDB = new xaccessEntities();
        public LoginFrmViewModel(Window window)
        {
            Close = ReactiveCommand.Create(Close_Click);
            EnterApp = ReactiveCommand.Create(EnterApp_Click);

            _mainWindow = window;

            _dialogService = new DialogService();
            // ReadXml has to run before props.Fields is read; the two setters below then replace
            // the default "Администратор" value of _loginTextBox.
            props.ReadXml();
            loginTextBox = props.Fields.xaccessLastName;
            remember = props.Fields.rememberLastLogin;
        }

        public ReactiveCommand<Unit, Unit> EnterApp { get; }
        public ReactiveCommand<Unit, Unit> Close { get; }
        public Action CloseAction { get; set; }


        public void Close_Click()
        {
            _mainWindow.Close();
        }
        private bool checkAccess()
        {
            var login = loginTextBox;
            var pass = passwordTextBox;
            // ToList loads every user row, and PasswordHash.Verify then runs in memory for each
            // one; access is granted if any single user has this login and a password that
            // verifies.
            bool HaveAccess = xaccessdb.Users.ToList().Any(x => x.Login == login && PasswordHash.Verify(pass, x.Password));

            if (HaveAccess == false)
            {
                IsVisibleErr = true;
                passwordTextBox = "";
            }
            if (HaveAccess == true)
            {
                // This query adds a condition on Blocked that the check above lacks, so
                // Options.User can be null even when HaveAccess is true; the null check below
                // covers that case.
                Options.User = xaccessdb.Users.ToList().Where(x => x.Login == login && PasswordHash.Verify(pass, x.Password) && (x.Blocked == null || x.Blocked != null && x.Blocked.Value == 1)).FirstOrDefault();
                try
                {
                    if (Options.User != null)
                        Methods.checkAndSetActiveUser(Options.User);
                }
                catch (Exception ex)
                {
                    // The error is logged as "ClassName_MethodName_message" and does not deny
                    // access; the method still returns true.
                    log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                }
            
            }
            return HaveAccess;
        }
        public void EnterApp_Click()
        {
            if (checkAccess())
            {
                NameOfUser.Name = loginTextBox;
                // The view must assign CloseAction before a successful login, because it is
                // invoked without a null check.
                CloseAction.Invoke();
                // Only the login name is written back. The remember flag itself is read here but
                // not saved by this method.
                if (remember)
                {
                    props.Fields.xaccessLastName = loginTextBox;
                    props.WriteXml();
                }
            }
        }

        public bool remember
        {
            get => _remember;
            set
            {
                _remember = value;
                OnPropertyChanged(nameof(remember));
            }
        }

        public string loginTextBox
        {
            get => _loginTextBox;
            set
            {
                _loginTextBox = value;
                OnPropertyChanged(nameof(loginTextBox));
            }
        }
        public string passwordTextBox
        {
            get => _passwordTextBox;
            set
            {
                _passwordTextBox = value;
                OnPropertyChanged(nameof(passwordTextBox));
            }
        }

        public bool IsVisibleErr
        {
            get => _IsVisibleErr;
            set
            {
                _IsVisibleErr = value;
                OnPropertyChanged(nameof(IsVisibleErr));
            }
        }
    }

}
