/*
 * Backs the window that adds or edits one database entry in the settings list. The constructor
 * reads the settings and the mode that the calling manager left in FormsOptions, and in edit mode
 * it fills the fields from the chosen entry. Btn_Path_Click fills Path with a file or a folder,
 * depending on IsNewDatabaseSelected. SaveBtn_Click checks the inputs, creates the file when
 * asked, updates the list, writes the settings, refreshes Options.DBActual and closes the window.
 * The Props instance read in the constructor is the one written on save, so the list saved is the
 * one loaded when the window opened.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Менеджер БД, one entry: registers an existing database file or creates a new one, or (in
    /// FormsOptions.Action "edit") renames/repoints the entry FormsOptions.RowIndex of Fields.DBList.
    /// A new database is a copy of the reference database Base_emp/pu6_emp.db3 (schema,
    /// dictionaries and version), made by MethodsNonStatic.createNewDB.
    /// </summary>
    public class BaseManagerEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        private Props props = new Props();
        /// <summary>
        /// Copy of FormsOptions.Action taken when the window is built; "edit" switches to edit mode
        /// and any other value means adding.
        /// </summary>
        private string action;

        private bool _EditEnable;
        private bool _IsExistingDatabaseSelected = true;
        private bool _IsNewDatabaseSelected;
        private bool _CheckVisible;
        private string _Name;
        private string _Path;
        /// <summary>
        /// Default file name for a new database; SaveBtn_Click adds the .db3 extension when it is
        /// missing, giving pu6.db3.
        /// </summary>
        private string _NameDB = "pu6";
        private string _TextButton;

        public ReactiveCommand<Unit, Unit> Btn_Path { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public BaseManagerEditViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Btn_Path = ReactiveCommand.Create(Btn_Path_Click);
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            // The settings must be read before the list is indexed below and before SaveBtn_Click
            // adds to or changes it.
            props.ReadXml();
            action = FormsOptions.Action;
            // EditEnable is true when adding. It decides the button caption and, in SaveBtn_Click,
            // whether an entry is appended or the one at FormsOptions.RowIndex is changed.
            EditEnable = action != "edit";
            TextButton = EditEnable ? "Добавить" : "Сохранить";
            // An index outside the list leaves Name and Path empty, so saving then stops at the
            // check for both fields.
            if (!EditEnable && FormsOptions.RowIndex >= 0 && FormsOptions.RowIndex < props.Fields.DBList.Count)
            {
                Name = props.Fields.DBList[FormsOptions.RowIndex].name;
                Path = props.Fields.DBList[FormsOptions.RowIndex].path;
            }
        }

        /// <summary>
        /// For an existing database the path is the file; for a new one it is the folder the file
        /// is created in.
        /// </summary>
        public async void Btn_Path_Click()
        {
            try
            {
                // A cancelled dialog returns null or no files, and Path keeps its previous value.
                if (IsNewDatabaseSelected)
                {
                    var dialog = new OpenFolderDialog { Title = "Папка для новой базы данных" };
                    var folder = await dialog.ShowAsync(_mainWindow);
                    if (!string.IsNullOrEmpty(folder))
                        Path = folder;
                }
                else
                {
                    var dialog = new OpenFileDialog { Title = "Файл базы данных", AllowMultiple = false };
                    dialog.Filters.Add(new FileDialogFilter { Name = "База данных (*.db3)", Extensions = { "db3" } });
                    var files = await dialog.ShowAsync(_mainWindow);
                    if (files != null && files.Length > 0)
                        Path = files[0];
                }
            }
            catch (Exception ex)
            {
                // Dialog failures are only logged; Path stays unchanged.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void SaveBtn_Click()
        {
            // Both checks run before any file work, so a blank name or path never creates a file
            // or changes the settings.
            if (string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Path))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Укажите наименование и путь к базе данных.", "Ok", null);
                return;
            }
            try
            {
                string dbPath = Path;
                // Path is a folder only when adding a new database; in every other case, edit mode
                // included, it must already name an existing file.
                if (EditEnable && IsNewDatabaseSelected)
                {
                    if (string.IsNullOrWhiteSpace(NameDB))
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Укажите имя файла базы данных.", "Ok", null);
                        return;
                    }
                    // Qualified because Path inside this class means the property. Example: folder
                    // C:\Data with NameDB "pu6" gives C:\Data\pu6.db3, while "base.db3" is used as
                    // it is.
                    dbPath = System.IO.Path.Combine(Path, NameDB.EndsWith(".db3") ? NameDB : NameDB + ".db3");
                    // An existing file is never overwritten; the user has to choose another name
                    // or folder.
                    if (File.Exists(dbPath))
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", $"Файл {dbPath} уже существует.", "Ok", null);
                        return;
                    }
                    // A non-empty result is taken as the error text, and nothing is added to the
                    // list.
                    string res = MethodsNonStatic.createNewDB(dbPath);
                    if (res != "")
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", res, "Ok", null);
                        return;
                    }
                }
                else if (!File.Exists(dbPath))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", $"Файл {dbPath} не найден.", "Ok", null);
                    return;
                }

                if (EditEnable)
                {
                    // The first database registered becomes the working one.
                    props.Fields.DBList.Add(new DBEntry { name = Name, path = dbPath, actual = !props.Fields.DBList.Any(x => x.actual) });
                }
                else
                {
                    // Changes the entry in place at the index handed over by the manager; its
                    // actual flag is kept.
                    var entry = props.Fields.DBList[FormsOptions.RowIndex];
                    entry.name = Name;
                    entry.path = dbPath;
                }
                props.WriteXml();
                // Taken from the saved list, so renaming or repointing the active entry takes
                // effect at once; with no active entry it becomes null.
                Options.DBActual = props.Fields.DBList.FirstOrDefault(x => x.actual);
                _mainWindow?.Close();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", ex.Message, "Ok", null);
            }
        }

        public bool EditEnable
        {
            get => _EditEnable;
            set { _EditEnable = value; OnPropertyChanged(nameof(EditEnable)); }
        }

        public bool IsExistingDatabaseSelected
        {
            get => _IsExistingDatabaseSelected;
            set { _IsExistingDatabaseSelected = value; OnPropertyChanged(nameof(IsExistingDatabaseSelected)); }
        }

        /// <summary>
        /// Choosing "create new" shows the file name row and clears a path chosen for the other
        /// mode, since it now means a folder.
        /// </summary>
        public bool IsNewDatabaseSelected
        {
            get => _IsNewDatabaseSelected;
            set
            {
                if (_IsNewDatabaseSelected != value)
                    Path = null;
                _IsNewDatabaseSelected = value;
                OnPropertyChanged(nameof(IsNewDatabaseSelected));
                // CheckVisible always follows this flag.
                CheckVisible = value;
            }
        }

        public bool CheckVisible
        {
            get => _CheckVisible;
            set { _CheckVisible = value; OnPropertyChanged(nameof(CheckVisible)); }
        }

        public string Name
        {
            get => _Name;
            set { _Name = value; OnPropertyChanged(nameof(Name)); }
        }

        public string Path
        {
            get => _Path;
            set { _Path = value; OnPropertyChanged(nameof(Path)); }
        }

        public string NameDB
        {
            get => _NameDB;
            set { _NameDB = value; OnPropertyChanged(nameof(NameDB)); }
        }

        public string TextButton
        {
            get => _TextButton;
            set { _TextButton = value; OnPropertyChanged(nameof(TextButton)); }
        }
    }
}
