/*
 * Imports pension-fund XML files picked by the user into the database. importBtn_Click resets the
 * progress state and loads the lookup tables once into lists. It then starts a BackgroundWorker
 * that runs preImport over a fixed copy of Files. For each row, preImport calls importing, which
 * opens a fresh pu6Entities context in db and sends the row to the ImportXML_ method for its type.
 * The finally block disposes db whatever the outcome. Progress is posted to the UI thread no more
 * than once every 120 ms unless forced, and bw_RunWorkerCompleted shows either the error or the
 * count of loaded files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Data.SQLite;
using System.IO;
using System.ComponentModel;
using System.Reactive;
using ReactiveUI;
using Microsoft.EntityFrameworkCore;
using System.Transactions;
using System.Collections.ObjectModel;
using PU.Models;
using System.Linq.Expressions;
using Avalonia.Controls;
using PU.Services;
using PU.Views;
using Avalonia.Collections;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        /// <summary>
        /// Guard flags read by importBtn_Click to refuse a second start; volatile so the worker and
        /// UI threads see each other's latest write. isImporting is set when an import starts and
        /// cleared in bw_RunWorkerCompleted.
        /// </summary>
        private volatile bool isImporting = false;
        private volatile bool isLoadingFiles = false;
        /// <summary>
        /// Context for the file being imported: importing creates it and preImport's finally
        /// disposes it and sets it to null, so it never outlives one file.
        /// </summary>
        private pu6Entities db;
        /// <summary>
        /// Set to bwPre by preImport so that importing checks CancellationPending on the worker
        /// that is actually running.
        /// </summary>
        private BackgroundWorker bw;
        private BackgroundWorker bwPre;
        public ReactiveCommand<Unit, Unit> selectFolderBtn { get; }
        public ReactiveCommand<Unit, Unit> selectFilesBtn { get; }
        public ReactiveCommand<Unit, Unit> importBtn { get; }
        public ReactiveCommand<Unit, Unit> errorListBtn { get; }
        private OpenFolderDialog folderBrowser = new OpenFolderDialog();
        private OpenFileDialog openDialog = new OpenFileDialog();
        private string currDirPath = "";
        /// <summary>
        /// Replaced with a new list at the start of every import, so errors shown by
        /// errorListBtn_Click belong to the latest run only.
        /// </summary>
        private List<ErrList> errList = new List<ErrList>();
        private List<string> fileList = new List<string>();
        private List<string> errBox = new List<string>();
        private XDocument doc = new XDocument();
        private bool newInsurer = true;
        /// <summary>
        /// These lookup lists are reloaded at each importBtn_Click with AsNoTracking, so they are
        /// plain detached objects that the per-file contexts never track; PlatCatList keeps only
        /// rows with PlatCategoryRaschPerID == 4.
        /// </summary>
        private List<PlatCategory> PlatCatList = new List<PlatCategory>();
        private List<TerrUsl> TerrUsl_list = new List<TerrUsl>();
        private List<OsobUslTruda> OsobUslTruda_list = new List<OsobUslTruda>();
        private List<KodVred_2> KodVred_2_list = new List<KodVred_2>();
        private List<IschislStrahStajOsn> IschislStrahStajOsn_list = new List<IschislStrahStajOsn>();
        private List<IschislStrahStajDop> IschislStrahStajDop_list = new List<IschislStrahStajDop>();
        private List<UslDosrNazn> UslDosrNazn_list = new List<UslDosrNazn>();
        private List<SpecOcenkaUslTruda> SpecOcenkaUslTruda_list = new List<SpecOcenkaUslTruda>();
        private List<TypeInfo> typeInfo_ = new List<TypeInfo>();
        private SQLiteConnection destination = new SQLiteConnection();
        private List<string> sovmestitel_values = new List<string> { "0", "1", "0.1", "1.1", "0.2", "1.2" };
        private List<string> MonthesList = new List<string> { "Янв", "Фев", "Мрт", "Апр", "Май", "Июн", "Июл", "Авг", "Сен", "Окт", "Нбр", "Дек" };
        private int rowIndex;

        private IDialogService _dialogService;
        private Window _mainWindow;

        public ImportXMLViewModel(Window mainWindow)
        {
            // Registers the code-pages provider so that Encoding.GetEncoding(1251) works on .NET,
            // where only a few encodings are built in by default.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // The folder and file pickers open async dialogs and so use CreateFromTask; import and
            // error list run synchronously because the import itself is handed off to a
            // BackgroundWorker.
            selectFolderBtn = ReactiveCommand.CreateFromTask(selectFolderBtn_Click);
            selectFilesBtn = ReactiveCommand.CreateFromTask(selectFilesBtn_Click);
            importBtn = ReactiveCommand.Create(importBtn_Click);
            errorListBtn = ReactiveCommand.Create(errorListBtn_Click);
            preload();
        }

        /// <summary>
        /// Loads XML with fallback encoding detection (XDocument.Load fails on some ПФР files with XmlException).
        /// </summary>
        private static XDocument LoadXmlDocument(string filePath)
        {
            // XDocument.Load: encoding in the XML declaration and file stream must match.
            // Many ПФР exports are windows-1251 while the declaration may say UTF-8 — re-read as windows-1251, then with the detected encoding.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // First try the normal load, which trusts the encoding given in the XML declaration.
            try
            {
                return XDocument.Load(filePath);
            }
            catch
            {
                // GetFileEncoding runs once here, before the windows-1251 attempt, so its result
                // is ready for the last fallback.
                var enc = GetFileEncoding(filePath);
                try
                {
                    // XDocument.Parse works on an already decoded string, so the declared encoding
                    // no longer matters and only the reader's encoding decides how the bytes are
                    // read.
                    using (StreamReader sr = new StreamReader(filePath, System.Text.Encoding.GetEncoding(1251)))
                    {
                        string content = sr.ReadToEnd();
                        // Soft hyphens (U+00AD) are removed from the text before parsing, so they
                        // never reach element or attribute values.
                        content = content.Replace("\u00AD", ""); // remove soft hyphen
                        return XDocument.Parse(content);
                    }
                }
                catch
                {
                    // Last resort: if this parse also throws, the exception goes to the caller
                    // and, through importing, ends the worker with e.Error.
                    using (StreamReader sr = new StreamReader(filePath, enc, detectEncodingFromByteOrderMarks: true))
                    {
                        string content = sr.ReadToEnd();
                        content = content.Replace("\u00AD", ""); // remove soft hyphen
                        return XDocument.Parse(content);
                    }
                }
            }
        }

        /// <summary>
        /// Removes default and prefixed namespaces from all descendant elements and attributes in-place.
        /// This permits using plain element names for fast Descendants()/Element() selections regardless of prefixes.
        /// </summary>
        private static void StripNamespaces(XDocument xmlDoc)
        {
            // A document with no root is left untouched.
            if (xmlDoc == null || xmlDoc.Root == null)
            {
                return;
            }

            var root = xmlDoc.Root;
            // XDocument.Descendants includes the root element, so the root's name is also
            // stripped, but the root keeps its xmlns attributes because of the check below.
            foreach (var el in xmlDoc.Descendants())
            {
                // Remove namespace definitions (xmlns and xmlns:prefix)
                if (el != root && el.HasAttributes)
                {
                    // The declarations are copied to a list first because removing attributes
                    // while enumerating Attributes() would change the sequence being enumerated.
                    var nsDecls = el.Attributes().Where(a => a.IsNamespaceDeclaration).ToList();
                    for (int i = 0; i < nsDecls.Count; i++)
                    {
                        nsDecls[i].Remove();
                    }
                }

                // Reset element name to local name without namespace
                if (el.Name.Namespace != XNamespace.None)
                {
                    // Assigning a string converts it to an XName with no namespace, e.g.
                    // {urn:x}FIO becomes FIO; attribute names keep their namespaces.
                    el.Name = el.Name.LocalName;
                }

                // Do not touch attributes here to avoid NullReference-like errors with null-valued attributes
            }
        }

        /// <summary>Build dictionary with first-wins; skips duplicate keys and null keys.</summary>
        private static Dictionary<TKey, TValue> ToFirstDictionary<TSource, TKey, TValue>(
            IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            Func<TSource, TValue> valueSelector) where TKey : notnull
        {
            // Example: for keys A, B, A the result holds A with the first item's value and B; a
            // later duplicate never overwrites.
            var dictionary = new Dictionary<TKey, TValue>();
            foreach (var item in source)
            {
                var key = keySelector(item);
                // Null keys are skipped because Dictionary throws on a null key; for value-type
                // keys this check is never true.
                if (key == null) continue;
                if (!dictionary.ContainsKey(key))
                {
                    dictionary[key] = valueSelector(item);
                }
            }
            return dictionary;
        }

        /// <summary>Flush tracked changes, save, then detach the graph so the context can be disposed without leaving state behind.</summary>
        private static void FlushAndDetach(pu6Entities context, params object[] keepTracked)
        {
            // DetectChanges runs before SaveChanges so that changes made to tracked entities are
            // picked up for the save.
            context.ChangeTracker.DetectChanges();
            // If SaveChanges throws, nothing below runs and every entity stays tracked.
            context.SaveChanges();

            HashSet<object>? keepSet = null;
            if (keepTracked != null && keepTracked.Length > 0)
            {
                // Reference equality keeps exactly the passed instances tracked, even if an entity
                // type overrides Equals.
                keepSet = new HashSet<object>(ReferenceEqualityComparer.Instance);
                for (int i = 0; i < keepTracked.Length; i++)
                {
                    if (keepTracked[i] != null) keepSet.Add(keepTracked[i]);
                }
            }

            // Entries() is copied with ToList because changing an entry's State to Detached
            // changes the tracker during enumeration.
            foreach (var entry in context.ChangeTracker.Entries().ToList())
            {
                if (keepSet == null || !keepSet.Contains(entry.Entity))
                {
                    entry.State = EntityState.Detached;
                }
            }
        }

        /// <summary>
        /// Shared throttle timestamp for SetProgressUI and ReportRecordProgress, so the two also
        /// throttle each other; it is reset to 0 at import start so the first update always passes.
        /// </summary>
        private long _lastProgressTick;

        private void SetProgressUI(double value, bool indeterminate, bool visible, string text, bool force = false)
        {
            var now = Environment.TickCount64;
            // Unforced updates within 120 ms of the previous one are dropped, not queued.
            if (!force && now - _lastProgressTick < 120) return;
            _lastProgressTick = now;
            // Called from the worker thread, so the bound properties are set through the UI
            // dispatcher.
            Avalonia.Threading.Dispatcher.UIThread.Post(() =>
            {
                ProgressValue = value;
                IsProgressIndeterminate = indeterminate;
                IsProgressVisible = visible;
                ProgressText = text;
            }, Avalonia.Threading.DispatcherPriority.Normal);
        }

        /// <summary>Общий % по всем выбранным файлам: (текущий индекс + доля по записям) / всего файлов</summary>
        private void ReportRecordProgress(int current, int total, FileViewModel? row = null)
        {
            // A zero or negative total has no meaningful fraction and is ignored.
            if (total <= 0) return;
            var now = Environment.TickCount64;
            // The final record (current >= total) bypasses the throttle so the last count is
            // always shown.
            if (current < total && now - _lastProgressTick < 120) return;
            _lastProgressTick = now;
            double recordFrac = Math.Min(1.0, (double)current / total);
            int nFiles = Math.Max(1, _totalFilesCount);
            // Example: _currentFileIndex 1, 4 files, 60 of 200 records gives (1 + 0.3) / 4 * 100 =
            // 32.5 overall, shown as "Файл 2 из 4: 30% (60 / 200)".
            double overallPercent = Math.Round((_currentFileIndex + recordFrac) / nFiles * 100.0, 1);
            int recordPercent = (int)Math.Round(recordFrac * 100.0);
            string text = $"Файл {_currentFileIndex + 1} из {nFiles}: {recordPercent}% ({current} / {total})";
            Avalonia.Threading.Dispatcher.UIThread.Post(() =>
            {
                ProgressValue = overallPercent;
                IsProgressIndeterminate = false;
                IsProgressVisible = true;
                ProgressText = text;
                // The row's imported count is set inside the posted action so the row is changed
                // on the UI thread.
                if (row != null)
                    row.cntImported = current;
            }, Avalonia.Threading.DispatcherPriority.Normal);
        }

        public void preload()
        {
            // The transaction option starts checked, and the status starts red until an import
            // succeeds.
            transactionCheckBox = true;
            DirectoryText = "не выбран";
            errorListBtn_Visible = false;
            StatusText = "ожидание действий пользователя";
            StatusColor = "Red";
            ProgressValue = 0;
            IsProgressIndeterminate = false;
            IsProgressVisible = false;
            ProgressText = "";
        }

        private void errorListBtn_Click()
        {
            // An empty list shows a message box instead of an empty error form.
            if (errList.Count() == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "В ходе импорта данных из XML-файлов ПФР ошибок не выявлено!", "Ok", null);
                return;
            }
            _dialogService.ShowDialog_ErrorFrm(_mainWindow, null, errList);
        }
        /// <summary>
        /// cnt counts files whose ImportXML_ method returned true; cnt_records_imported is reset to
        /// 0 before each file in preImport.
        /// </summary>
        private int cnt, cnt_records_imported;
        /// <summary>
        /// When true, bw_RunWorkerCompleted skips the success message and status.
        /// </summary>
        bool cancel_work = false;
        /// <summary>
        /// Set to the start time of each import run.
        /// </summary>
        DateTime d;


        public ObservableCollection<FileViewModel> Files
        {
            get => _Files;
            set
            {
                _Files = value;
                OnPropertyChanged(nameof(Files));
            }
        }
        private ObservableCollection<FileViewModel> _Files = new ObservableCollection<FileViewModel>();


        public void importBtn_Click()
        {
            if (isImporting || isLoadingFiles)
            {
                return;
            }
            if (Files == null || Files.Count == 0)
            {
                return;
            }

            isImporting = true;
            // The worker gets a copy, so adding or removing rows in Files during the import does
            // not affect the running loop.
            var rows = Files.ToList();
            foreach (FileViewModel item in rows) item.cntImported = 0;
            _totalFilesCount = rows.Count;
            _currentFileIndex = 0;
            _lastProgressTick = 0;
            ProgressValue = 0;
            IsProgressIndeterminate = true;
            IsProgressVisible = true;
            ProgressText = "Подготовка к импорту...";
            StatusText = "загрузка...";
            StatusColor = "Blue";

            d = DateTime.Now;
            errList = new List<ErrList>();
            cnt = 0;

            // The lookup tables are read synchronously on the calling thread in a short-lived
            // context that is disposed before the worker starts.
            using (pu6Entities context = new pu6Entities())
            {
                PlatCatList = context.PlatCategory.AsNoTracking().Where(x => x.PlatCategoryRaschPerID == 4).ToList();
                TerrUsl_list = context.TerrUsl.AsNoTracking().ToList();
                OsobUslTruda_list = context.OsobUslTruda.AsNoTracking().ToList();
                KodVred_2_list = context.KodVred_2.AsNoTracking().ToList();
                IschislStrahStajOsn_list = context.IschislStrahStajOsn.AsNoTracking().ToList();
                IschislStrahStajDop_list = context.IschislStrahStajDop.AsNoTracking().ToList();
                UslDosrNazn_list = context.UslDosrNazn.AsNoTracking().ToList();
                SpecOcenkaUslTruda_list = context.SpecOcenkaUslTruda.AsNoTracking().ToList();
                typeInfo_ = context.TypeInfo.AsNoTracking().ToList();
            }

            bwPre = new BackgroundWorker();
            bwPre.WorkerReportsProgress = true;
            bwPre.WorkerSupportsCancellation = true;
            bwPre.DoWork += new DoWorkEventHandler(preImport);
            bwPre.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // The row list goes to preImport as e.Argument; bw_RunWorkerCompleted handles the end,
            // whether the run succeeded or threw.
            bwPre.RunWorkerAsync(rows);
        }
        private void bwPre_ProgressChanged(object? sender, ProgressChangedEventArgs e)
        {
        }

        private void bw_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            isImporting = false;
            // e.Error is set when preImport threw, for example when an ImportXML_ method or
            // LoadXmlDocument failed; files already imported before it stay counted in cnt.
            if (e.Error != null)
            {
                IsProgressIndeterminate = false;
                IsProgressVisible = false;
                ProgressText = "";
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка импорта!", "В процессе импорта произошла критическая ошибка:\n" + e.Error.Message, "Ok", null);
                StatusText = "ошибка загрузки";
                StatusColor = "Red";
                return;
            }
            // If preImport stops early on CancellationPending, it does not set e.Cancel, so that
            // case also reaches this branch unless cancel_work is set.
            if (!cancel_work)
            {
                IsProgressIndeterminate = false;
                ProgressValue = 100;
                IsProgressVisible = true;
                ProgressText = $"Готово: загружено файлов {cnt} из {Math.Max(1, _totalFilesCount)}";
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Результат импорта файлов", "Успешно загружено " + cnt + " файлов.", "Ok", null);
                errorListBtn_Visible = true;
                StatusText = "загрузка окончена";
                StatusColor = "Green";
            }
        }

        /// <summary>
        /// Zero-based index of the file preImport is processing; it is reset to 0 at the start of
        /// each run.
        /// </summary>
        public int co { get; set; }

        private void preImport(object? sender, DoWorkEventArgs e)
        {
            // A missing or wrong argument becomes an empty list, so the loop does nothing and the
            // run completes as a success with cnt 0.
            if (e.Argument is not List<FileViewModel> filesList || filesList.Count == 0)
            {
                filesList = new List<FileViewModel>();
            }

            int totalFiles = filesList.Count;
            bw = bwPre;
            int processedFiles = 0;
            co = 0;
            foreach (FileViewModel row in filesList)
            {
                cnt_records_imported = 0;
                // The index is set before importing so that ReportRecordProgress calls made during
                // this file compute the overall percent from the right file.
                this.rowIndex = co;
                _currentFileIndex = co;
                // Cancellation is checked only between files; a file already started runs to the
                // end.
                if (bwPre.CancellationPending)
                {
                    return;
                }
                // Example: starting file 3 of 4 (co = 2) shows 50% with an indeterminate bar while
                // the XML is read.
                double overallPercent = totalFiles > 0 ? Math.Round((double)co / totalFiles * 100.0, 1) : 0;
                SetProgressUI(overallPercent, true, true, $"Файл {co + 1} из {Math.Max(1, totalFiles)}: чтение XML ({row.name})...", force: true);
                try
                {
                    importing(row);
                }
                finally
                {
                    db?.Dispose();
                    db = null;
                    doc = null;
                }
                processedFiles++;
                if (totalFiles > 0)
                {
                    // Example: after the third of 4 files, 75% is shown; rows of unknown type are
                    // counted here too, although cnt is not increased for them.
                    double doneFilePercent = Math.Round((double)processedFiles / totalFiles * 100.0, 1);
                    SetProgressUI(doneFilePercent, false, true, $"Файл {processedFiles} из {totalFiles}: обработано", force: true);
                }
                co++;
            }
        }

        private void importing(FileViewModel row)
        {
            // A new context for each file keeps entities from one file out of the next; preImport
            // disposes it.
            db = new pu6Entities();

            // Every branch ends by leaving the switch, so a case's only effects are the import
            // call and, when it returns true, the cnt increment; any other type is skipped.
            switch (row.type)
            {
                case "ЕФС-1":
                    if (ImportXML_EFS(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "СЗВ-ДСО":
                    if (ImportXML_DSO(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "ОДВ-1 СЗВ-СТАЖ":
                    if (ImportXML_SZV_STAJ(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "ОДВ-1 СЗВ-ИСХ":
                    if (ImportXML_SZV_ISH(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "ОДВ-1 СЗВ-КОРР":
                    if (ImportXML_SZV_KORR(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "СЗВ-М 2016":
                    if (ImportXML_SZVM_2016(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "ДСВ-3":
                    if (ImportXML_DSW3(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                case "СЗВ-ТД":
                    if (ImportXML_SZVTD(row))
                    {
                        cnt++;
                        if (bw.CancellationPending) break;
                        else if (errList.Any()) break;
                    }
                    else if (bw.CancellationPending) break;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Zero-based index and count of the files in the current run; ReportRecordProgress
        /// combines them with the record fraction to get the overall percent.
        /// </summary>
        private int _currentFileIndex;
        private int _totalFilesCount;
        /// <summary>
        /// Overall progress percent, from 0 to 100, bound to the progress bar.
        /// </summary>
        private double _progressValue;
        private bool _isProgressVisible;
        private bool _isProgressIndeterminate;
        private bool _updateInsData;
        private bool _updateStaffData;
        private string _progressText = "";
        private bool _transactionCheckBox;
        private int _updateEFSDDL;
        private string _directoryText;
        private bool _errorListBtn_Visible;
        private string _StatusText;
        private string _StatusColor;
        private int _updateSZVTD_DDL;
        private int _updateSZVM_DDL;
        private int _updateDSW3_DDL;
        private int _updateODV_1_DDL;
        private bool _ODV1Enabled;
        private bool _updatePayFeeSZV_STAJ;
        private bool _updateStajSZV_STAJ;
        private int _updateDSODDL;
    }
}
