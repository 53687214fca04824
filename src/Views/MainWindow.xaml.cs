/*
 * Code-behind for the main window, which manages the app's startup and shutdown around the active
 * SQLite database chosen in the settings that Props reads. On open it creates the report temp
 * folders, brings the active database's structure in line with the bundled template when a version
 * check says so, sets the title, shows the login dialog, and applies the theme. After a successful
 * login it shows the user name and asks for a database if the active one is missing or empty. On
 * closing it clears the temp folders and, when auto-backup is due, rotates old copies and writes a
 * new backup.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Platform;
using Avalonia.Input;
using PU.ViewModels;
using System.ComponentModel;
using PU.Services;
using Microsoft.EntityFrameworkCore;
using PU.Models;
using System.Collections.Generic;
using Avalonia.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Threading.Tasks;
using PU.Classes;
using SQLitePCL;
using PU.Converters;
using Avalonia.Data;

namespace PU.Views
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Dialog service used for the login, message-box and database-manager dialogs, always with
        /// _mainWindow as owner.
        /// </summary>
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        private MethodsNonStatic methodsNonStatic = new();
        /// <summary>
        /// Re-entrancy guard for MainWindow_Activated, because the Focus call made there can raise
        /// Activated again.
        /// </summary>
        private bool _isActivating;
        /// <summary>
        /// Backup files found in the target folder during closing, filled in creation-time order so
        /// the oldest can be picked for rotation.
        /// </summary>
        public ObservableCollection<FileModel> Files { get; } = new ObservableCollection<FileModel>();
        public MainWindow()
        {
            InitializeComponent();
            // Opened drives the startup sequence and Closing drives cleanup and auto-backup, so
            // both handlers must be attached before the window is shown.
            Opened += MainWindow_Opened;
            this.Closing += OnClosing;
            Activated += MainWindow_Activated;

            _mainWindow = this;
            _dialogService = new DialogService();
            // The view model receives the window itself, not the dialog service.
            DataContext = new MainWindowViewModel(this);
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void MainWindow_Activated(object? sender, EventArgs e)
        {
            // Предотвращаем рекурсивную активацию
            if (_isActivating)
                return;
            // The flag is set before Focus and cleared in finally, so an exception from Focus
            // cannot leave activation handling switched off for good.
            _isActivating = true;
            try
            {
                this.Focus();
            }
            finally
            {
                _isActivating = false;
            }
        }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
{
    // Temp cleanup has its own try so that a file that cannot be deleted is only logged and the
    // backup step below still runs.
    try
    {
        DeleteTemps();
    }
    catch (Exception exTemps)
    {
        new Logging().LogError($"{this.GetType().Name}_DeleteTemps_{exTemps.Message}");
    }

    // Выполняем резервное копирование при закрытии программы
    Logging log = new Logging();
    MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
    Classes.Props props = new Classes.Props();
    props.ReadXml();

    // A null Backup or autoBackup section counts as inactive, so no backup is attempted.
    if (props.Fields.Backup?.autoBackup?.active == true)
    {
        DateTime? dateAP = !string.IsNullOrWhiteSpace(props.Fields.BU_Date) &&
                           DateTime.TryParse(props.Fields.BU_Date, out DateTime dt) ? dt : null;
        DateTime dateAP_res = dateAP ?? DateTime.MinValue;
        // The backup becomes due autoBackup.value days after the last backup date. For example, a
        // BU_Date of 10.03.2024 with a value of 7 gives 17.03.2024. If BU_Date is empty or
        // unparsable, the earliest date is used, so a backup is due at once.
        DateTime dateAP_FINAL = dateAP_res.Date.AddDays(double.Parse(props.Fields.Backup.autoBackup.value.ToString()));

        // Compares whole dates only, so a backup due today runs on any close during that day.
        if (dateAP_FINAL <= DateTime.Now.Date)
        {
            // Получаем активную базу данных
            var activeDb = props.Fields.DBList?.FirstOrDefault(x => x.actual);
            // Without an active database entry whose file exists, closing ends here: no rotation,
            // no backup and no date update.
            if (activeDb == null || string.IsNullOrWhiteSpace(activeDb.path) || !File.Exists(activeDb.path))
                return;

            // Целевая папка для резервной копии
            var dbTarget = props.Fields.Backup.pathLast;

            BackupRestoreDBViewModel Backup = new BackupRestoreDBViewModel(null);

            try
            {
                // Удаляем старые резервные копии, если превышен лимит
                if (Directory.Exists(dbTarget))
                {
                    // Every file in the folder is counted as a backup, whatever its name or
                    // extension.
                    foreach (var file in Directory.GetFiles(dbTarget)
                                                  .Select(f => new FileModel
                                                  {
                                                      Name = Path.GetFileName(f),
                                                      CreationTime = File.GetCreationTime(f)
                                                  })
                                                  .OrderBy(f => f.CreationTime))
                    {
                        Files.Add(file);
                    }

                    // Deletes just the single oldest file when the count has reached the limit.
                    // For example, with maxCount 5 and 5 files present, the oldest is removed,
                    // leaving 4, and the new backup brings the total back to 5.
                    if (Files.Count() >= (int)props.Fields.Backup.maxCount.value && props.Fields.Backup.maxCount.active && Files.Count() > 0)
                    {
                        var loadDb_delete = Files.OrderBy(f => f.CreationTime).First();
                        File.Delete(Path.Combine(dbTarget.ToString(), loadDb_delete.Name));
                    }
                }

                // Создаем резервную копию
                Backup.Create_BU(activeDb, dbTarget);

                // Обновляем дату последней резервной копии
                PU.Classes.Options.BU_Date = DateTime.Now.Date.ToString("dd.MM.yyyy");
                // The date is written only after Create_BU returns normally; if any earlier step
                // throws, the catch logs it and the date stays old, so the backup is due again on
                // the next close.
                methodsNonStatic.writeSetting();
            }
            catch (Exception loadDB)
            {
                log.LogError($"{this.GetType().Name}_{MethodBase.GetCurrentMethod().Name}_{loadDB.Message}");
            }
        }
    }
}

        /// <summary>
        /// Creates both report folders under the application base directory if needed;
        /// CreateDirectory also creates the missing Temp and Reports parents. The Windows and Linux
        /// branches differ only in the path separator, and on other systems nothing is created.
        /// </summary>
        private void FolderCheck()
        {
            // Проверка наличия директорий Report и TempFiles
            if (OperatingSystem.IsWindows())
            {
                // Paths are built by plain concatenation, so BaseDirectory is expected to end with
                // a separator.
                string dir_path_report = AppDomain.CurrentDomain.BaseDirectory + @"Temp\Reports\Report";
                string dir_path_tempF = AppDomain.CurrentDomain.BaseDirectory + @"Temp\Reports\TempFiles";
                if (!Directory.Exists(dir_path_report))
                {
                    Directory.CreateDirectory(dir_path_report);
                }
                if (!Directory.Exists(dir_path_tempF))
                {
                    Directory.CreateDirectory(dir_path_tempF);
                }
            }
            else if (OperatingSystem.IsLinux())
            {
                // Директория для получения отчетов по NameUser (computerInfoData.GetFromDirectory) - Если включена опция - Сохранять копии отчетов в папке.
                string dir_path_report = AppDomain.CurrentDomain.BaseDirectory + @"Temp/Reports/Report";
                // Директория, в которой создаются pdf файлы, для просмотра в программе в окне PREVIEW
                string dir_path_tempF = AppDomain.CurrentDomain.BaseDirectory + @"Temp/Reports/TempFiles";

                if (!Directory.Exists(dir_path_report))
                {
                    Directory.CreateDirectory(dir_path_report);
                }
                if (!Directory.Exists(dir_path_tempF))
                {
                    Directory.CreateDirectory(dir_path_tempF);
                }
            }
        }

        /// <summary>
        /// Empties the two report folders that FolderCheck creates, deleting files but not
        /// subfolders. A missing folder is skipped. If a delete throws, the remaining files are
        /// left and the exception reaches the catch in OnClosing.
        /// </summary>
        private void DeleteTemps()
        {
            // Удаление временных файлов

            if (OperatingSystem.IsWindows())
            {
                // Директория для получения отчетов по NameUser (computerInfoData.GetFromDirectory) - Если включена опция - Сохранять копии отчетов в папке.
                string dir_path_report = AppDomain.CurrentDomain.BaseDirectory + @"Temp\Reports\Report";
                // Директория, в которой создаются pdf файлы, для просмотра в программе в окне PREVIEW
                string dir_path_tempF = AppDomain.CurrentDomain.BaseDirectory + @"Temp\Reports\TempFiles";
                if (Directory.Exists(dir_path_report))
                {
                    string[] Files_Report = Directory.GetFiles(dir_path_report);
                    if (Files_Report.Length >= 1)
                    {
                        foreach (String f in Files_Report)
                        {
                            File.Delete(f);
                        }
                    }
                }
                if (Directory.Exists(dir_path_tempF))
                {
                    string[] Files_Temp = Directory.GetFiles(dir_path_tempF);
                    if (Files_Temp.Length >= 1)
                    {
                        foreach (String f in Files_Temp)
                        {
                            File.Delete(f);
                        }
                    }
                }
            }
            else if (OperatingSystem.IsLinux())
            {
                // Директория для получения отчетов по NameUser (computerInfoData.GetFromDirectory) - Если включена опция - Сохранять копии отчетов в папке.
                string dir_path_report = AppDomain.CurrentDomain.BaseDirectory + @"Temp/Reports/Report";
                // Директория, в которой создаются pdf файлы, для просмотра в программе в окне PREVIEW
                string dir_path_tempF = AppDomain.CurrentDomain.BaseDirectory + @"Temp/Reports/TempFiles";
                if (Directory.Exists(dir_path_report))
                {
                    string[] Files_Report = Directory.GetFiles(dir_path_report);
                    if (Files_Report.Length >= 1)
                    {
                        foreach (String f in Files_Report)
                        {
                            File.Delete(f);
                        }
                    }
                }
                if (Directory.Exists(dir_path_tempF))
                {
                    string[] Files_Temp = Directory.GetFiles(dir_path_tempF);
                    if (Files_Temp.Length >= 1)
                    {
                        foreach (String f in Files_Temp)
                        {
                            File.Delete(f);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds the title from the active database name, for example "Документы ПУ - [ Main ]"
        /// for a base named Main, or plain "Документы ПУ" if no name is found. It is also called
        /// after the database manager closes, so it rereads the settings each time.
        /// </summary>
        public void UpdateActiveDbTitle()
        {
            try
            {
                var props = new Classes.Props();
                props.ReadXml();
                var activeDbName = props.Fields.DBList?.FirstOrDefault(x => x.actual)?.name;
                // Fallback на Options, если DBList не отдал имя
                if (string.IsNullOrWhiteSpace(activeDbName)) activeDbName = Options.DBActual?.name;
                // Any failure while reading the settings is swallowed, and the previous title
                // stays.
                Title = !string.IsNullOrWhiteSpace(activeDbName) ? $"Документы ПУ - [ {activeDbName} ]" : "Документы ПУ";
            }
            catch { /* не блокируем окно из-за заголовка */ }
        }

        /// <summary>
        /// Runs from the login dialog's success callback, so the database check happens only after
        /// authorization.
        /// </summary>
        private void usernameset()
        {
            // FindControl looks up the TextBlock named NameT declared in the window's markup.
            this.FindControl<TextBlock>("NameT").Text = PU.Classes.NameOfUser.Name;

            EnsureDatabaseReadyOrPrompt();
        }

        private void EnsureDatabaseReadyOrPrompt()
        {
            try
            {
                var props = new Classes.Props();
                props.ReadXml();
                // The DBList entry marked actual is preferred, and Options.DBActual is the
                // fallback, the same order used in MainWindow_Opened.
                var activeDbPath = props.Fields.DBList?.FirstOrDefault(x => x.actual)?.path ?? Options.DBActual?.path;

                // A zero-length file is treated like a missing one, because an empty SQLite file
                // holds no tables.
                bool needPrompt = string.IsNullOrWhiteSpace(activeDbPath)
                                  || !File.Exists(activeDbPath)
                                  || new FileInfo(activeDbPath).Length == 0;

                if (needPrompt)
                {
                    var reason = String.IsNullOrWhiteSpace(activeDbPath) ? "(путь не задан)" : activeDbPath;
                    // After the user confirms the message, the database manager opens, and the
                    // title is refreshed once it closes, so a newly chosen base shows in the
                    // title.
                    _dialogService.ShowDialog_MessageBox(
                        _mainWindow,
                        "Внимание!",
                        $"По указанному пути - {reason} рабочая база данных не найдена или повреждена!\r\n" +
                        $"Выберите существующую базу данных или создайте новую в «Менеджере баз данных».",
                        "Ok",
                        () =>
                        {
                            _dialogService.ShowDialog_BaseManager(_mainWindow, () =>
                            {
                                UpdateActiveDbTitle();
                            });
                        });
                }
                else
                {
                    UpdateActiveDbTitle();
                }
            }
            catch { }
        }

        /// <summary>
        /// Folders are created first, then the active database is migrated before any dialog runs,
        /// so the login and later screens see the updated schema.
        /// </summary>
        private void MainWindow_Opened(object? sender, EventArgs e)
        {
            // Запускать обязательно после закрытия! всех открытых окон!!! (Иначе не будет идти дальнейшая работа с экземпляром окна, далее)
            // Экземпляр _mainWindow создавать обязательно и передавать далее в стартовомм окне и во вне! (Инначе ничего не откроется)
            FolderCheck();

            // Синхронизация структуры БД с эмулятором
            try
            {
                // The template database shipped in Base_emp is the reference for both schema and
                // version.
                var sourcePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Base_emp", "pu6_emp.db3");
                var props = new Classes.Props();
                props.ReadXml();
                var targetPath = props.Fields.DBList?.FirstOrDefault(x => x.actual)?.path ?? Options.DBActual?.path;

                // Migration runs only when the target file exists and is not empty, the template
                // exists, and CheckVersion returns true. Otherwise the database is left as it is.
                if (!string.IsNullOrWhiteSpace(targetPath) && File.Exists(targetPath) &&
                    new FileInfo(targetPath).Length > 0 && File.Exists(sourcePath) &&
                    DatabaseVersion.CheckVersion(sourcePath, targetPath))
                {
                    DatabaseMigration.SynchronizeDatabases(sourcePath, targetPath);
                    // The version is recorded after the structure is synchronized, so a sync that
                    // throws leaves the version unchanged and the check can trigger again on the
                    // next start.
                    DatabaseVersion.ReadAndUpdateVersion(sourcePath, targetPath);
                }
            }
            catch (Exception ex)
            {
                // Migration errors are only logged; startup goes on to the title and the login
                // dialog.
                new Logging().LogError($"MainWindow_Opened_Migration_{ex.Message}");
            }

            UpdateActiveDbTitle();

            //Авторизация
            _dialogService.ShowDialog_LoginFrm(_mainWindow, () =>
            {
                // success callback
                usernameset();
            });

            // An AdministrationViewModel built with a null argument is used here only for its
            // CheckTheme call.
            AdministrationViewModel administrationVM = new AdministrationViewModel(null);
            administrationVM.CheckTheme();
        }


        // Wired to the "Синхронизация справочников" item of the main menu (MainWindow.axaml).
        private async void SincAsync(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // Получить список всех доступных баз данных
            Props props = new Props();
            props.ReadXml();
            List<DBEntry> lstDb = props.Fields.DBList;
            // Null when no entry is marked actual, and that null is passed on as the target.
            string dbTarget_path = lstDb.Where(x => x.actual).Select(x => x.path).FirstOrDefault();

            string sourceConnectionString = "";
            string targetConnectionString = "";

            if (lstDb.Count() > 0)
            {
                if (OperatingSystem.IsWindows())
                {
                    // Despite the variable names, the file paths themselves are passed as the
                    // source and target to the dictionary synchronization.
                    sourceConnectionString = @AppDomain.CurrentDomain.BaseDirectory + "\\Base_emp\\pu6_emp.db3";
                }
                else if (OperatingSystem.IsLinux())
                {
                    sourceConnectionString = @AppDomain.CurrentDomain.BaseDirectory + "/Base_emp/pu6_emp.db3";
                }

                targetConnectionString = dbTarget_path;

                // The synchronization runs on a thread-pool thread so the UI stays responsive. The
                // awaited task is the one returned by SynchronizeDatabasesAsync, so the handler
                // resumes only after that work finishes.
                await Task.Run(() => DictionariesSynchronization.SynchronizeDatabasesAsync(sourceConnectionString, targetConnectionString));
            }
        }
    }
}
