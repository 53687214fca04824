/*
 * Backs an administration settings window. Option values are read from the XML-backed Props store
 * into bindable checkbox properties, and the users who are not blocked are loaded from the
 * xaccessEntities database into a grid collection. The constructor loads settings and users before
 * it creates the commands, then queues a background dispatcher step that selects the first row.
 * Add, edit and delete reload the user list and reselect a row in deferred dispatcher callbacks,
 * scrolling the grid found in the window. The theme switch persists as soon as it changes; all
 * other options are written only by Save_Click.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Themes.Fluent;
using Avalonia.Threading;
using DynamicData;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using PU.Models;
using PU.Services;
using PU.UserAccess;

namespace PU.ViewModels
{
    public class AdministrationViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private readonly IDialogService _dialogService;
        private readonly Window _mainWindow;
        /// <summary>
        /// This long-lived context is used only by the delete path. LoadGrid builds a fresh context
        /// on each call, so reloads read rows as they are after the raw SQL delete.
        /// </summary>
        private readonly xaccessEntities xaccessDB = new xaccessEntities();
        private readonly Props props = new Props();
        /// <summary>
        /// The initial DataGrid is a detached placeholder. The constructor swaps in the window's
        /// "Table1" control, which can come back null if no such control exists, so every
        /// ScrollIntoView call checks for null first.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Save { get; }
        public ReactiveCommand<Unit, Unit> BrowsePopd { get; }


        private bool _NeedPass;
        private ObservableCollection<AdminGrid> _Users = new ObservableCollection<AdminGrid>();
        private AdminGrid _SelectedFile = new AdminGrid();
        private int _Index;
        private bool _isBlack;
        private bool _saveLastPackNumCheckBox;
        private bool _ecp_checkbox;
        private bool _fixCurrentInsurerCheckBox;
        private bool _getInsurerFIOtoNewFormCheckBox;
        private bool _autoCheckNewVersionCheckBox;
        private bool _dbJournal_modeWALcheckBox;
        private string _pathCheckPfr;
        private string _NameDB;

        public AdministrationViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // Settings load before the commands exist. Assigning isBlack here runs its setter,
            // which writes the current value back to the XML file and applies the theme.
            UsersRadGridView_upd();
            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
            Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
            Save = ReactiveCommand.Create(Save_Click);
            BrowsePopd = ReactiveCommand.Create(BrowsePopd_Click);
            // Because the dispatcher runs this at Background priority, it executes after the
            // constructor returns, so the first row is selected once the view has a chance to bind
            // to Users.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (Users.Count() > 0)
                {
                    SelectedFile = Users.First();
                    Index = Users.IndexOf(SelectedFile);
                }
            }, DispatcherPriority.Background);
            if (_mainWindow != null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
            }
        }

        /// <summary>
        /// Setting this to true opens the login dialog, and the dialog's callback turns it back to
        /// false unless NameOfUser.HaveAccess is true. Setting it to false calls
        /// SetSettings(false), which does nothing, so the reset inside SetSettings does not recurse
        /// further.
        /// </summary>
        public bool NeedPass
        {
            get => _NeedPass;
            set
            {
                _NeedPass = value;
                OnPropertyChanged("NeedPass");
                if (NeedPass == true)
                {
                    _dialogService.ShowDialog_LoginNPassword(_mainWindow, ()=> { SetSettings(true); });
                }
                else if (NeedPass == false)
                {
                    SetSettings(false);
                }
            }
        }

        public void SetSettings(bool type)
        {
            if (type == true)
            {
                if (NameOfUser.HaveAccess != true)
                {
                    NeedPass = false;
                }
            }
        }

        public int Index
        {
            get => _Index;
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Unlike the other checkboxes, this one is saved straight away. ReadXml first reloads the
        /// file so that only isBlackFun changes when it is written back, and CheckTheme then reads
        /// that stored value.
        /// </summary>
        public bool isBlack
        {
            get => _isBlack;
            set
            {
                _isBlack = value;
                OnPropertyChanged("isBlack");
                props.ReadXml();
                props.Fields.isBlackFun = isBlack;
                props.WriteXml();
                CheckTheme();
            }
        }

        public bool saveLastPackNumCheckBox
        {
            get => _saveLastPackNumCheckBox;
            set
            {
                _saveLastPackNumCheckBox = value;
                OnPropertyChanged("saveLastPackNumCheckBox");
            }
        }

        public bool ecp_checkbox
        {
            get => _ecp_checkbox;
            set
            {
                _ecp_checkbox = value;
                OnPropertyChanged("ecp_checkbox");
            }
        }

        public bool fixCurrentInsurerCheckBox
        {
            get => _fixCurrentInsurerCheckBox;
            set
            {
                _fixCurrentInsurerCheckBox = value;
                OnPropertyChanged("fixCurrentInsurerCheckBox");
            }
        }

        public bool getInsurerFIOtoNewFormCheckBox
        {
            get => _getInsurerFIOtoNewFormCheckBox;
            set
            {
                _getInsurerFIOtoNewFormCheckBox = value;
                OnPropertyChanged("getInsurerFIOtoNewFormCheckBox");
            }
        }

        public bool autoCheckNewVersionCheckBox
        {
            get => _autoCheckNewVersionCheckBox;
            set
            {
                _autoCheckNewVersionCheckBox = value;
                OnPropertyChanged("autoCheckNewVersionCheckBox");
            }
        }

        public bool dbJournal_modeWALcheckBox
        {
            get => _dbJournal_modeWALcheckBox;
            set
            {
                _dbJournal_modeWALcheckBox = value;
                OnPropertyChanged("dbJournal_modeWALcheckBox");
            }
        }

        /// <summary>
        /// Each option is copied into the static Options (runtime values) and into props.Fields
        /// (persisted values). autoCheckNewVersion, isBlack and the journal mode go only to the
        /// file. ReadXml runs first so that any file fields not set here keep their stored values.
        /// The window is closed at the end, so _mainWindow must be non-null.
        /// </summary>
        public void Save_Click()
        {
            props.ReadXml();
            Options.fixCurrentInsurer = fixCurrentInsurerCheckBox;
            Options.getInsurerFIOtoNewForm = getInsurerFIOtoNewFormCheckBox;
            Options.saveLastPackNum = saveLastPackNumCheckBox;
            Options.ecpcheck = ecp_checkbox;
            // A path that was never chosen is stored as an empty string rather than null.
            Options.pathCheckPfr = pathCheckPfr ?? "";

            props.Fields.fixCurrentInsurer = fixCurrentInsurerCheckBox;
            props.Fields.getInsurerFIOtoNewForm = getInsurerFIOtoNewFormCheckBox;
            props.Fields.saveLastPackNum = saveLastPackNumCheckBox;
            props.Fields.autoCheckNewVersion = autoCheckNewVersionCheckBox;
            props.Fields.isBlackFun = isBlack;
            props.Fields.ecpcheck = ecp_checkbox;
            props.Fields.pathCheckPfr = pathCheckPfr ?? "";
            // This compares against the stored value before the next assignment replaces it. The
            // journal mode is changed only when the checkbox differs from the file, for example
            // stored false and checked true.
            if (props.Fields.dbJournal_modeWAL != dbJournal_modeWALcheckBox)
            {
                Methods.setDBjurnal_mode(dbJournal_modeWALcheckBox, _mainWindow);
            }
            props.Fields.dbJournal_modeWAL = dbJournal_modeWALcheckBox;

            props.WriteXml();
            _mainWindow.Close();
        }

        /// <summary>
        /// Reloads both the settings and the user list. It runs at construction and again after a
        /// delete, which also discards any checkbox edits that have not been saved.
        /// </summary>
        public void UsersRadGridView_upd()
        {
            props.ReadXml();

            isBlack = props.Fields.isBlackFun;
            fixCurrentInsurerCheckBox = props.Fields.fixCurrentInsurer;
            getInsurerFIOtoNewFormCheckBox = props.Fields.getInsurerFIOtoNewForm;
            saveLastPackNumCheckBox = props.Fields.saveLastPackNum;
            autoCheckNewVersionCheckBox = props.Fields.autoCheckNewVersion;
            dbJournal_modeWALcheckBox = props.Fields.dbJournal_modeWAL;
            // The ECP flag is taken from the runtime Options and not from the XML file, unlike the
            // fields around it.
            ecp_checkbox = Options.ecpcheck;
            pathCheckPfr = props.Fields.pathCheckPfr != null ? props.Fields.pathCheckPfr : "";
            LoadGrid();
            CheckTheme();
        }

        /// <summary>
        /// The theme is taken from the stored file value rather than from _isBlack. The variant
        /// changes only when the application styles include a FluentTheme.
        /// </summary>
        public void CheckTheme()
        {
            props.ReadXml();
            bool isBlackFun = props.Fields.isBlackFun;
            FluentTheme? fluentTheme = Application.Current.Styles.OfType<FluentTheme>().FirstOrDefault();
            if (fluentTheme != null)
            {
                if (isBlackFun == true)
                {
                    Application.Current.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Dark;
                }
                else if (isBlackFun != true)
                {
                    Application.Current.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Light;
                }
            }
        }

        /// <summary>
        /// Users is cleared and refilled in place, so bound views see item changes and the Users
        /// property itself is never replaced. Users whose Blocked is null or 0 are kept; any other
        /// Blocked value hides the user.
        /// </summary>
        public void LoadGrid()
        {
            xaccessEntities xaccessE = new xaccessEntities();
            Users.Clear();
            // Include loads each user's Role so that Role.Name can be copied into the flat grid
            // row.
            var itemsers = xaccessE.Users.Include(e => e.Role).Where(x => x.Blocked == null || (x.Blocked != null && x.Blocked.Value == 0));
            if (itemsers.Count() != 0)
            {
                foreach (var itemser in itemsers)
                {
                    AdminGrid admin = new AdminGrid();
                    admin.ID = itemser.ID; admin.LastAccessDate = itemser.LastAccessDate; admin.Login = itemser.Login;
                    admin.Name = itemser.Name; admin.Role = itemser.Role.Name;
                    Users.Add(admin);
                }
            }
        }

        public ObservableCollection<AdminGrid> Users
        {
            get => _Users;
            set
            {
                _Users = value;
                OnPropertyChanged("Users");
            }
        }
        public AdminGrid SelectedFile
        {
            get => _SelectedFile;
            set
            {
                _SelectedFile = value;
                OnPropertyChanged("SelectedFile");
            }
        }
        /// <summary>
        /// Used after an add. It reloads the list and then, in a deferred callback, selects and
        /// scrolls to the last row.
        /// </summary>
        public void SelectRow(int index)
        {
            LoadGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (Users.Count() > 0)
                {
                    SelectedFile = Users.Last();
                    Index = Users.IndexOf(SelectedFile);
                }
                if (SelectedFile != null)
                {
                    if (grid != null)
                    {
                        grid.ScrollIntoView(SelectedFile, null);
                    }
                }
            }, DispatcherPriority.Background);
        }

        public void Add_Btn_Click()
        {
            FormsOptions.Action = "add";
            _dialogService.ShowDialog_AdministrationEdit(_mainWindow, () => { SelectRow(Index); });
        }

        /// <summary>
        /// Used after an edit. It reloads the list and reselects the row at the current Index; for
        /// example, if row 3 was edited, row 3 is selected again after the reload.
        /// </summary>
        public void SelectRow2(int index)
        {
            LoadGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (Users.Count() > 0)
                {
                    Index = index;
                }
                SelectedFile = Users[Index];
                if (SelectedFile != null)
                {
                    if (grid != null)
                    {
                        grid.ScrollIntoView(SelectedFile, null);
                    }
                }
            }, DispatcherPriority.Background);
        }
        /// <summary>
        /// The edit dialog learns which user to open from the static FormsOptions.ID and Action,
        /// which are set just before the dialog is shown.
        /// </summary>
        public void Edit_Btn_Click()
        {
            if (SelectedFile != null)
            {
                FormsOptions.ID = SelectedFile.ID;
                FormsOptions.Action = "edit";
                _dialogService.ShowDialog_AdministrationEdit(_mainWindow, () => { SelectRow2(Index); });
            }
        }

        /// <summary>
        /// A user is deleted only when more than one user is listed, the selected user is not the
        /// logged-in Options.User, and the user's SysAdmin is not 1. The bitwise &amp; evaluates
        /// both count checks, which gives the same result as &amp;&amp; here.
        /// </summary>
        public void Del_Btn_Click()
        {
            int index = Index;
            if (Users.Count > 0 & Users.Count != 1)
            {
                long ID = SelectedFile.ID;
                if (ID != Options.User.ID)
                {
                    if (xaccessDB.Users.Any(x => x.ID == ID))
                    {
                        var itemUs = xaccessDB.Users.FirstOrDefault(x => x.ID == ID);
                        if (!itemUs.SysAdmin.HasValue || (itemUs.SysAdmin.HasValue && itemUs.SysAdmin != 1))
                        {
                            // ExecuteSqlRaw turns the {0} placeholder into a database parameter
                            // that carries ID.
                            xaccessDB.Database.ExecuteSqlRaw("DELETE FROM Users WHERE ID = {0}", ID);
                            UsersRadGridView_upd();
                            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (Users.Count() > 0)
                                {
                                    // Selection moves up one row after a delete: a deleted row at
                                    // index 2 leaves index 1 selected, and a deleted row at index
                                    // 0 gives -1, which is clamped to 0.
                                    Index = index - 1;
                                    if (Index < 0)
                                    {
                                        Index = 0;
                                    }
                                }
                                SelectedFile = Users[Index];
                                if (SelectedFile != null)
                                {
                                    if (grid != null)
                                    {
                                        grid.ScrollIntoView(SelectedFile, null);
                                    }
                                }
                            }, DispatcherPriority.Background);
                        }
                    }
                }
            }
        }
        
        public string pathCheckPfr
        {
            get => _pathCheckPfr;
            set
            {
                _pathCheckPfr = value;
                OnPropertyChanged("pathCheckPfr");
            }
        }
        /// <summary>
        /// Lets the user pick a single file, and its first path goes into pathCheckPfr. A cancelled
        /// dialog gives null or an empty result and leaves the path unchanged. The path is
        /// persisted only when Save_Click runs.
        /// </summary>
        async private void BrowsePopd_Click()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Выберите исполняемый файл ПО ПД";
            openFileDialog.AllowMultiple = false;
            var result = await openFileDialog.ShowAsync(_mainWindow);
            if (result != null && result.Any())
            {
                pathCheckPfr = result[0];
            }
        }

        public string NameDB
        {
            get => _NameDB;
            set
            {
                _NameDB = value;
                OnPropertyChanged("NameDB");
            }
        }


        /// <summary>
        /// A flat row for the grid, holding the user's fields with the role reduced to its name.
        /// </summary>
        public class AdminGrid
        {
            public long ID { get; set; }
            public string Name { get; set; }
            public string Login { get; set; }
            public string? Role { get; set; }
            public DateTime? LastAccessDate { get; set; }
        }
    }
}
