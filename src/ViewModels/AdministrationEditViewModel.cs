/*
 * Drives a window for adding or editing one user account. The constructor reads the record id and
 * the mode ("add" or "edit") from FormsOptions, and in edit mode preloads name, login and role
 * into the bindable properties. The Add_Btn command checks the login, writes a new or updated
 * Users row through xaccessDB, saves, and closes the window. The role list index and the stored
 * RoleID differ by one in both directions, and the password is hashed before storage and never
 * loaded back into the form.
 */
using PU.Classes;
using PU.Services;
using PU.UserAccess;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using System.ComponentModel;
using DynamicData.Binding;

namespace PU.ViewModels
{
    public class AdministrationEditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// One context serves the whole life of the view model, so the load and the save queries
        /// both run through it.
        /// </summary>
        xaccessEntities xaccessDB = new xaccessEntities();
        private IDialogService _dialogService;
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        private Avalonia.Controls.Window _mainWindow;

        public Users formData { get; set; }
        public string action { get; set; }
        public long id { get; set; }

        private string _nameTextBox;
        private string _loginTextBox;
        private string _passwordTextBox;
        private int _roleDDL;

        public AdministrationEditViewModel(Avalonia.Controls.Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // FormsOptions must hold the id and mode before construction, because they are read
            // only here and the load runs at once.
            id = FormsOptions.ID;
            action = FormsOptions.Action;
            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            AdministrationEdit_Load();
        }

        private void AdministrationEdit_Load()
        {
            switch (action)
            {
                case "add":
                    break;
                case "edit":
                    // If no user has this id, the fields stay empty.
                    Users formEdit = xaccessDB.Users.Where(x => x.ID == id).FirstOrDefault();
                    if (formEdit != null)
                    {
                        nameTextBox = formEdit.Name;
                        loginTextBox = formEdit.Login;
                        // RoleID counts from 1 while roleDDL is a zero-based list index, so RoleID
                        // 3 selects index 2.
                        roleDDL = ((int)formEdit.RoleID - 1);
                    }
                    break;
                default:
                    break;
            }
        }

        public void Add_Btn_Click()
        {
            // A null or empty login ends the click silently in both modes, with no message and the
            // window left open.
            if (string.IsNullOrEmpty(loginTextBox))
            {
                return;
            }
            switch (action)
            {
                case "add":
                    // A new account may not reuse any existing login.
                    if(xaccessDB.Users.Any(x => x.Login == loginTextBox))
                    {
                        return;
                    }
                    formData = new Users()
                    {
                        Name = nameTextBox,
                        Login = loginTextBox,
                        Password = PasswordHash.Hash(passwordTextBox),
                        RoleID = roleDDL + 1,
                        DateCreate = DateTime.Now
                    };                   
                    xaccessDB.Users.Add(formData);
                    xaccessDB.SaveChanges();
                    _mainWindow.Close();
                    break;
                case "edit":
                    // The user's own row is excluded, so keeping the same login passes, while
                    // another user holding it blocks the save.
                    if (xaccessDB.Users.Any(x => x.Login == loginTextBox && x.ID != id))
                    {
                        return;
                    }
                    Users formEdit = xaccessDB.Users.Where(x => x.ID == id).FirstOrDefault();
                    formEdit.Name = nameTextBox;
                    formEdit.Login = loginTextBox;
                    // The stored password is not shown; an empty box keeps it.
                    if (!string.IsNullOrEmpty(passwordTextBox))
                        formEdit.Password = PasswordHash.Hash(passwordTextBox);
                    // Reverses the load shift, so index 2 is saved as RoleID 3.
                    formEdit.RoleID = roleDDL + 1;
                    // Marking the entity Modified makes SaveChanges write all of its columns.
                    xaccessDB.Entry(formEdit).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                    xaccessDB.SaveChanges();                   
                    // The window closes only after the save. Every early return leaves it open.
                    _mainWindow.Close();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each setter raises a change notification even when the value is unchanged, so bound
        /// controls show the values set during the load.
        /// </summary>
        public string nameTextBox
        {
            get { return _nameTextBox; }
            set
            {
                _nameTextBox = value;
                OnPropertyChanged("nameTextBox");
            }
        }

        public string loginTextBox
        {
            get { return _loginTextBox; }
            set
            {
                _loginTextBox = value;
                OnPropertyChanged("loginTextBox");
            }
        }

        public string passwordTextBox
        {
            get { return _passwordTextBox; }
            set
            {
                _passwordTextBox = value;
                OnPropertyChanged("passwordTextBox");
            }
        }

        public int roleDDL
        {
            get { return _roleDDL; }
            set
            {
                _roleDDL = value;
                OnPropertyChanged("roleDDL");
            }
        }

    }
}
