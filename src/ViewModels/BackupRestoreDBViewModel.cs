/*
 * Backs the backup dialog: the constructor reads Props into backing fields and lists the *.db3
 * files in the backup folder, and each button command runs one Click method. Create and Restore
 * both go through CopyDatabase, and ActiveDb chooses the database again each time it is read. Only
 * Save_Btn_Click and Create_Btn_Click write settings back, so choosing a folder changes just the
 * screen until one of them runs.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using FileModel = PU.Views.MainWindow.FileModel;

namespace PU.ViewModels
{
    /// <summary>
    /// Резервное копирование и восстановление рабочей БД: copies of the active database in the
    /// backup folder (Fields.Backup.pathLast), restore of a chosen copy, and the automatic backup
    /// settings that MainWindow.OnClosing applies.
    /// </summary>
    public class BackupRestoreDBViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// props holds the settings file in memory; Save_Btn_Click calls ReadXml again before
        /// writing so it works on the file's current contents.
        /// </summary>
        private Props props = new Props();

        private ObservableCollection<FileModel> _Files = new ObservableCollection<FileModel>();
        private FileModel _SelectedFile;
        private string _BackupPath;
        private bool _AutoBackup;
        private decimal? _AutoBackupDays;
        private bool _MaxCountActive;
        private decimal? _MaxCount;

        public ReactiveCommand<Unit, Unit> Folder_Btn { get; }
        public ReactiveCommand<Unit, Unit> Create_Btn { get; }
        public ReactiveCommand<Unit, Unit> Restore_Btn { get; }
        public ReactiveCommand<Unit, Unit> Delete_Btn { get; }
        public ReactiveCommand<Unit, Unit> Save_Btn { get; }

        /// <summary>
        /// The fields are set directly rather than through the properties, so no change
        /// notifications fire during construction; LoadFiles runs last because it reads BackupPath.
        /// </summary>
        public BackupRestoreDBViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Folder_Btn = ReactiveCommand.Create(Folder_Btn_Click);
            Create_Btn = ReactiveCommand.Create(Create_Btn_Click);
            Restore_Btn = ReactiveCommand.Create(Restore_Btn_Click);
            Delete_Btn = ReactiveCommand.Create(Delete_Btn_Click);
            Save_Btn = ReactiveCommand.Create(Save_Btn_Click);

            props.ReadXml();
            _BackupPath = props.Fields.Backup.pathLast;
            _AutoBackup = props.Fields.Backup.autoBackup.active;
            _AutoBackupDays = props.Fields.Backup.autoBackup.value;
            _MaxCountActive = props.Fields.Backup.maxCount.active;
            _MaxCount = props.Fields.Backup.maxCount.value;
            LoadFiles();
        }

        /// <summary>
        /// Prefers the first DBList entry flagged actual and falls back to Options.DBActual; the
        /// result can still be null, which both Create and Restore check.
        /// </summary>
        private DBEntry ActiveDb => props.Fields.DBList.FirstOrDefault(x => x.actual) ?? Options.DBActual;

        /// <summary>
        /// Copies the database db into folder as "&lt;file name&gt;_&lt;date_time&gt;.db3" through
        /// SQLite's backup API, so pages still in the write-ahead log are included. Returns the
        /// path of the copy.
        /// </summary>
        public string Create_BU(DBEntry db, string folder)
        {
            Directory.CreateDirectory(folder);
            // For a database file work.db3 the copy is named work_ plus the local time stamp to
            // the second plus .db3, so copies of one database sort by name in time order.
            string target = Path.Combine(folder, Path.GetFileNameWithoutExtension(db.path) + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".db3");
            CopyDatabase(db.path, target);
            return target;
        }

        private static void CopyDatabase(string source, string target)
        {
            // Opening the target connection creates its file if it does not exist yet.
            using (var src = new SQLiteConnection("Data Source=" + source))
            using (var dst = new SQLiteConnection("Data Source=" + target))
            {
                src.Open();
                dst.Open();
                // A page count of -1 copies every page in one step into the target's main
                // database, replacing what it held; the null callback and zero retry delay give no
                // progress reports and no waiting.
                src.BackupDatabase(dst, "main", "main", -1, null, 0);
            }
        }

        public void LoadFiles()
        {
            // The list is cleared first, so an unset or missing folder leaves it empty rather than
            // showing stale entries.
            Files.Clear();
            if (string.IsNullOrWhiteSpace(BackupPath) || !Directory.Exists(BackupPath))
                return;
            // Only *.db3 files are listed, with the newest creation time first.
            foreach (var f in Directory.GetFiles(BackupPath, "*.db3").OrderByDescending(File.GetCreationTime))
                Files.Add(new FileModel { Name = Path.GetFileName(f), CreationTime = File.GetCreationTime(f) });
        }

        public async void Folder_Btn_Click()
        {
            var dialog = new OpenFolderDialog { Title = "Папка для резервных копий" };
            var folder = await dialog.ShowAsync(_mainWindow);
            // A cancelled dialog returns null or empty and keeps the current folder; a new folder
            // is not written to settings until Save or Create runs.
            if (!string.IsNullOrEmpty(folder))
            {
                BackupPath = folder;
                LoadFiles();
            }
        }

        public void Create_Btn_Click()
        {
            var db = ActiveDb;
            if (db == null || !File.Exists(db.path))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Рабочая база данных не выбрана или не найдена.", "Ok", null);
                return;
            }
            if (string.IsNullOrWhiteSpace(BackupPath))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Укажите папку для резервных копий.", "Ok", null);
                return;
            }
            try
            {
                var file = Create_BU(db, BackupPath);
                // A successful copy records today's date and then saves every setting on the form
                // along with it, not only the date.
                Options.BU_Date = DateTime.Now.Date.ToString("dd.MM.yyyy");
                Save_Btn_Click();
                LoadFiles();
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Резервное копирование", "Создана резервная копия " + file, "Ok", null);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", ex.Message, "Ok", null);
            }
        }

        /// <summary>
        /// Writes the chosen copy over the active database after a Yes/No question.
        /// </summary>
        public async void Restore_Btn_Click()
        {
            var db = ActiveDb;
            if (SelectedFile == null || db == null)
                return;
            bool yes = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Восстановление", $"Заменить данные базы {db.name} копией {SelectedFile.Name}?", "YesNo");
            if (!yes)
                return;
            try
            {
                // Pooled Microsoft.Data.Sqlite connections, which Entity Framework Core's
                // UseSqlite builds on, are closed first so idle ones do not hold the database file
                // during the copy.
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                // The direction is the reverse of Create_BU: the chosen copy is the source and the
                // active database file is the target.
                CopyDatabase(Path.Combine(BackupPath, SelectedFile.Name), db.path);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Восстановление", "База данных восстановлена.", "Ok", null);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", ex.Message, "Ok", null);
            }
        }

        public async void Delete_Btn_Click()
        {
            if (SelectedFile == null)
                return;
            bool yes = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Удаление", $"Удалить резервную копию {SelectedFile.Name}?", "YesNo");
            if (!yes)
                return;
            // The path is rebuilt from the current BackupPath and the listed name, and the list is
            // reloaded afterwards so the deleted entry goes.
            File.Delete(Path.Combine(BackupPath, SelectedFile.Name));
            LoadFiles();
        }

        /// <summary>
        /// Saves the folder and the automatic backup settings, with the last backup date.
        /// </summary>
        public void Save_Btn_Click()
        {
            // The file is re-read first so settings outside the backup group keep their stored
            // values and only the fields below are replaced.
            props.ReadXml();
            props.Fields.Backup.pathLast = BackupPath;
            props.Fields.Backup.autoBackup.active = AutoBackup;
            // The cast truncates toward zero and null becomes 0, so 7.9 days is stored as 7; a
            // value beyond the int range throws.
            props.Fields.Backup.autoBackup.value = (int)(AutoBackupDays ?? 0);
            props.Fields.Backup.maxCount.active = MaxCountActive;
            props.Fields.Backup.maxCount.value = (int)(MaxCount ?? 0);
            // A null or empty Options.BU_Date leaves the stored date untouched.
            if (!string.IsNullOrEmpty(Options.BU_Date))
                props.Fields.BU_Date = Options.BU_Date;
            props.WriteXml();
        }

        /// <summary>
        /// Every setter raises the change notification even when the value is unchanged; LoadFiles
        /// changes the collection in place, so the bound list stays the same object.
        /// </summary>
        public ObservableCollection<FileModel> Files
        {
            get => _Files;
            set { _Files = value; OnPropertyChanged(nameof(Files)); }
        }

        public FileModel SelectedFile
        {
            get => _SelectedFile;
            set { _SelectedFile = value; OnPropertyChanged(nameof(SelectedFile)); }
        }

        public string BackupPath
        {
            get => _BackupPath;
            set { _BackupPath = value; OnPropertyChanged(nameof(BackupPath)); }
        }

        public bool AutoBackup
        {
            get => _AutoBackup;
            set { _AutoBackup = value; OnPropertyChanged(nameof(AutoBackup)); }
        }

        public decimal? AutoBackupDays
        {
            get => _AutoBackupDays;
            set { _AutoBackupDays = value; OnPropertyChanged(nameof(AutoBackupDays)); }
        }

        public bool MaxCountActive
        {
            get => _MaxCountActive;
            set { _MaxCountActive = value; OnPropertyChanged(nameof(MaxCountActive)); }
        }

        public decimal? MaxCount
        {
            get => _MaxCount;
            set { _MaxCount = value; OnPropertyChanged(nameof(MaxCount)); }
        }
    }
}
