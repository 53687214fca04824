/*
 * Runs a second login window that checks the typed credentials against one fixed entry in an
 * in-memory list, not against the database. A match sets NameOfUser.HaveAccess to true and closes
 * the window. A miss sets it to false, shows the error flag and clears the password so the user
 * types it again.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Services;
using PU.UserAccess;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    public class LoginNPasswordViewModel : ViewModelBase
    {
        /// <summary>
        /// A login and password pair kept only in memory for the comparison in checkAccess.
        /// </summary>
        public class UsersLocal
        {
            public string Login { get; set; }
            public string Password { get; set; }
        }
        private IDialogService _dialogService;
        private Window _mainWindow;
        private string _loginTextBox;
        private string _passwordTextBox;
        private bool _IsVisibleErr;
        private xaccessEntities xaccessdb = new xaccessEntities();
        private List<UsersLocal> user = new List<UsersLocal>();
        private Logging log = new Logging();
        public LoginNPasswordViewModel(Window window)
        {
            EnterApp = ReactiveCommand.Create(EnterApp_Click);
            Close = ReactiveCommand.Create(Close_Click);
            
            _mainWindow = window;

            _dialogService = new DialogService();
            // This is the only pair in the list, so it alone grants access.
            user.Add(new UsersLocal() { Login = "Региональный_Пользователь", Password = "<PASSWORD>" });
        }

        public ReactiveCommand<Unit, Unit> EnterApp { get; }
        public ReactiveCommand<Unit, Unit> Close { get; }
        public Action CloseAction { get; set; }

        private bool checkAccess()
        {
            List<Users> ddd = xaccessdb.Users.ToList();
            // Both fields must equal the entry's values exactly, case included.
            bool HaveAccess = user.Any(x => x.Login == loginTextBox && x.Password == passwordTextBox);
            if (HaveAccess == false)
            {
                IsVisibleErr = true;
                // Clearing the bound password also empties the box in the view, because the setter
                // raises a change notification.
                passwordTextBox = "";
            }
            return HaveAccess;
        }
        public void Close_Click()
        {
            _mainWindow.Close();
        }
        public void EnterApp_Click()
        {
            if (checkAccess())
            {
                // NameOfUser.HaveAccess carries the result out of this view model. It is written
                // on both paths, so a true left over from an earlier attempt is replaced.
                NameOfUser.HaveAccess = true;
                _mainWindow.Close();
            }
            else
                NameOfUser.HaveAccess = false;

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
