/*
 * Backs the database manager window. LoadList copies the settings list into the bound DBList and
 * selects the active entry. Each command then works on DBList, and SaveList writes it back before
 * LoadList reloads it, so the window always shows what was saved. Selecting an entry also shows
 * its path and the version read from its file, next to the program's own version. Add and edit
 * hand their mode and row through FormsOptions to the edit window and pass LoadList along so the
 * list is reread afterwards.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Менеджер баз данных: the list of working databases kept in the settings (Fields.DBList).
    /// Select makes the chosen entry the active one; Add/Edit open BaseManagerEdit.
    /// </summary>
    public class BaseManagerViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        private Props props = new Props();

        private ObservableCollection<DBEntry> _DBList = new ObservableCollection<DBEntry>();
        private DBEntry _SelecedDB;
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int _SelectedIndex = -1;
        /// <summary>
        /// Column span of the list: 2 when the delete panel is hidden, 1 when it is shown.
        /// </summary>
        private int _GridSpan = 2;
        private bool _IsActiveDelete;
        private string _btntext = "Удалить";
        private string _VerDB;
        private string _VerPO;
        private string _DBPath;

        public ReactiveCommand<Unit, Unit> Select_Btn { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_From_List { get; }
        public ReactiveCommand<Unit, Unit> Del_From_Disc { get; }
        public ReactiveCommand<Unit, Unit> Del_Not_Existed { get; }
        public ReactiveCommand<Unit, Unit> Archive_Btn { get; }
        public ReactiveCommand<Unit, Unit> Sinc_Btn { get; }
        public ReactiveCommand<Unit, Unit> Sql_Btn { get; }

        public BaseManagerViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Select_Btn = ReactiveCommand.Create(Select_Btn_Click);
            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
            Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
            Del_From_List = ReactiveCommand.Create(Del_From_List_Click);
            Del_From_Disc = ReactiveCommand.Create(Del_From_Disc_Click);
            Del_Not_Existed = ReactiveCommand.Create(Del_Not_Existed_Click);
            Archive_Btn = ReactiveCommand.Create(() => _dialogService.ShowDialog_BackupRestoreDB(_mainWindow, null));
            Sinc_Btn = ReactiveCommand.Create(() => _dialogService.ShowDialog_UpdateDict(_mainWindow, null));
            Sql_Btn = ReactiveCommand.Create(() => _dialogService.ShowDialog_FormSQLScript(_mainWindow, null));
            // Version of the running assembly; null when it has none.
            VerPO = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            LoadList();
        }

        /// <summary>
        /// Reads the list again from the settings and selects the active entry.
        /// </summary>
        public void LoadList()
        {
            props.ReadXml();
            // A new collection replaces the old one, so the view rebinds to it. Its order matches
            // the settings list, which Edit_Btn_Click relies on.
            DBList = new ObservableCollection<DBEntry>(props.Fields.DBList);
            SelecedDB = DBList.FirstOrDefault(x => x.actual);
            // With no active entry both the selection and the index are cleared, so Edit and the
            // delete actions do nothing until a row is picked.
            SelectedIndex = SelecedDB == null ? -1 : DBList.IndexOf(SelecedDB);
        }

        private void SaveList()
        {
            // The whole settings list is replaced by the window's list, so removals and actual
            // flags reach the file together.
            props.Fields.DBList = DBList.ToList();
            props.WriteXml();
        }

        /// <summary>
        /// Makes the selected entry the only active database and closes the manager.
        /// </summary>
        public void Select_Btn_Click()
        {
            if (SelecedDB == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Выберите базу данных из списка.", "Ok", null);
                return;
            }
            // A missing file or an empty one (length 0) is refused, so an entry pointing at
            // nothing can't become the working database.
            if (string.IsNullOrWhiteSpace(SelecedDB.path) || !File.Exists(SelecedDB.path) || new FileInfo(SelecedDB.path).Length == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "По указанному пути база данных не найдена или повреждена!", "Ok", null);
                return;
            }
            // Exactly one entry ends up active: the selected one gets true and every other one
            // false.
            foreach (var item in DBList)
                item.actual = item == SelecedDB;
            // Set before the window closes so the rest of the program switches to the chosen
            // database.
            Options.DBActual = SelecedDB;
            SaveList();
            _mainWindow?.Close();
        }

        public void Add_Btn_Click()
        {
            // The edit window reads this mode when it is built, so it must be set before the
            // dialog opens.
            FormsOptions.Action = "add";
            // LoadList is passed along as the callback; it rereads the settings that the edit
            // window writes.
            _dialogService.ShowDialog_BaseManagerEdit(_mainWindow, LoadList);
        }

        /// <summary>
        /// The entry to edit is handed to BaseManagerEdit by its index in the settings list.
        /// </summary>
        public void Edit_Btn_Click()
        {
            if (SelecedDB == null)
                return;
            FormsOptions.Action = "edit";
            // SelectedIndex indexes DBList, which keeps the settings list's order. The edit window
            // reads the settings again and uses the same index.
            FormsOptions.RowIndex = SelectedIndex;
            _dialogService.ShowDialog_BaseManagerEdit(_mainWindow, LoadList);
        }

        /// <summary>
        /// Shows or hides the panel with the three delete actions; the list gives up its second
        /// column while the panel is shown.
        /// </summary>
        public void Del_Btn_Click()
        {
            // Example: the first click shows the panel with span 1 and the caption "Скрыть
            // удаление"; the second click restores span 2 and "Удалить".
            IsActiveDelete = !IsActiveDelete;
            GridSpan = IsActiveDelete ? 1 : 2;
            btntext = IsActiveDelete ? "Скрыть удаление" : "Удалить";
        }

        public void Del_From_List_Click()
        {
            if (SelecedDB == null)
                return;
            // Only the entry goes; the file stays on disk. The active entry can be removed too,
            // and after reloading no row is selected.
            DBList.Remove(SelecedDB);
            SaveList();
            LoadList();
        }

        public async void Del_From_Disc_Click()
        {
            if (SelecedDB == null)
                return;
            // Kept in a local because the selection may change while the confirmation dialog is
            // open.
            var entry = SelecedDB;
            if (entry.actual)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нельзя удалить активную базу данных.", "Ok", null);
                return;
            }
            bool yes = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Удаление", $"Удалить файл базы данных {entry.path} с диска?", "YesNo");
            if (!yes)
                return;
            try
            {
                // A file that is already gone is not an error; the entry is still removed.
                if (File.Exists(entry.path))
                    File.Delete(entry.path);
                DBList.Remove(entry);
                SaveList();
                LoadList();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", ex.Message, "Ok", null);
            }
        }

        public void Del_Not_Existed_Click()
        {
            // ToList takes a snapshot first, because removing from DBList while enumerating a
            // query over it would throw.
            foreach (var item in DBList.Where(x => string.IsNullOrWhiteSpace(x.path) || !File.Exists(x.path)).ToList())
                DBList.Remove(item);
            // Saved even when nothing was removed.
            SaveList();
            LoadList();
        }

        public ObservableCollection<DBEntry> DBList
        {
            get => _DBList;
            set { _DBList = value; OnPropertyChanged(nameof(DBList)); }
        }

        public DBEntry SelecedDB
        {
            get => _SelecedDB;
            set
            {
                _SelecedDB = value;
                OnPropertyChanged(nameof(SelecedDB));
                // Setting the selection also refreshes the path and version shown for it.
                DBPath = value?.path;
                // The version is read from the file each time the selection changes; with no
                // selection or a missing file it is empty.
                VerDB = value != null && File.Exists(value.path) ? DatabaseVersion.DBVersion(value.path, false).db_ver.ToString() : "";
            }
        }

        public int SelectedIndex
        {
            get => _SelectedIndex;
            set { _SelectedIndex = value; OnPropertyChanged(nameof(SelectedIndex)); }
        }

        public int GridSpan
        {
            get => _GridSpan;
            set { _GridSpan = value; OnPropertyChanged(nameof(GridSpan)); }
        }

        public bool IsActiveDelete
        {
            get => _IsActiveDelete;
            set { _IsActiveDelete = value; OnPropertyChanged(nameof(IsActiveDelete)); }
        }

        public string btntext
        {
            get => _btntext;
            set { _btntext = value; OnPropertyChanged(nameof(btntext)); }
        }

        public string VerDB
        {
            get => _VerDB;
            set { _VerDB = value; OnPropertyChanged(nameof(VerDB)); }
        }

        public string VerPO
        {
            get => _VerPO;
            set { _VerPO = value; OnPropertyChanged(nameof(VerPO)); }
        }

        public string DBPath
        {
            get => _DBPath;
            set { _DBPath = value; OnPropertyChanged(nameof(DBPath)); }
        }
    }
}
