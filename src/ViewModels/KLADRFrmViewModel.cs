/*
 * Imports KLADR reference tables from DBF files into the database through Entity Framework Core.
 * Folder lets the user pick a directory, collects every .DBF path under it, and PreImport turns
 * those paths into name/path pairs in SelectedFile. Sync then walks those pairs on a background
 * thread and routes each file by its exact name to a column mapping. ImportTableAsync and
 * ImportStreetAsync read records one at a time and pass 2000-row batches to SaveBatchAsync, which
 * inserts them and detaches them. Folder must run before Sync, or SelectedFile is empty and Sync
 * imports nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Avalonia.Controls;
using Microsoft.Win32;
using PU.Models;
using PU.Services;
using ReactiveUI;
using Microsoft.EntityFrameworkCore;
using DbfDataReader;
namespace PU.ViewModels
{
    public class KLADRFrmViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        private readonly Window _mainWindow;

        public ReactiveCommand<Unit, Unit> Sync { get; }


        private string _radTextBoxSQL;
        private string _radTextBoxResult;
        private string _Faq;
        private string _PATH;

        /// <summary>
        /// One dialog instance is kept and reused on every Folder click.
        /// </summary>
        private OpenFolderDialog folderBrowser = new OpenFolderDialog();

        public ReactiveCommand<Unit, Unit> Folder { get; }

        /// <summary>
        /// Holds full paths from the last folder scan; PreImport reads it to rebuild SelectedFile.
        /// </summary>
        private List<String> fileList = new List<String>();

        /// <summary>
        /// Name/path pairs that Sync_Click iterates; the name alone decides which table a file goes
        /// to.
        /// </summary>
        private List<SelectedFileList> SelectedFile = new List<SelectedFileList>();


        PU.Models.pukladr db = new PU.Models.pukladr();


        public KLADRFrmViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            Sync = ReactiveCommand.CreateFromTask(Sync_Click);
            Folder = ReactiveCommand.CreateFromTask(Folder_Click);

            // Each key is a heading and each value is its text. An entry with an empty value is
            // written as a bare heading line. Every other entry gets a bullet, its text and a
            // blank line.
            var notices = new Dictionary<string, string>
            { { "Инструкция по импорту КЛАДР", $"" },
                { "Шаг 1", $"Перейти на сайт \"https://fias.nalog.ru/Frontend\"" },
                { "Шаг 2", $"Выбрать вкладку \"Формат КЛАДР 4.0.\"" },
                { "Шаг 3", $"Выбрать последнюю версию и скачать в формате \"7Z\"" },
                { "Шаг 4", $"Извлечь (разархивировать) скачанный файл" },
                { "Шаг 5", $"Выбрать папку (указать путь к разархивированой папке)" },
                { "Шаг 6", $"Нажмите кнопку \"Импортировать\" и ожидайте окончания импорта" },

            };
            foreach (var kvp in notices)
            {
                if (kvp.Value == "")
                {
                    Faq += $"{kvp.Key}" + "\n";
                }
                else
                    Faq += $"•{kvp.Key}" + "\n" + $"{kvp.Value}" + "\n" + "\n";
                
            }
            
        }

        /// <summary>
        /// When the dialog is cancelled, ShowAsync returns null and nothing changes. Otherwise PATH
        /// is set and all *.DBF files in the folder and its subfolders are listed. PreImport runs
        /// only when at least one file was found.
        /// </summary>
        public async Task Folder_Click()
        {
            OpenFolderDialog fbd = folderBrowser;
            var result = await fbd.ShowAsync(_mainWindow);
            if (result != null)
            {
                PATH = result;
                IEnumerable<string> files = System.IO.Directory.EnumerateFiles(result, "*.DBF", System.IO.SearchOption.AllDirectories);
                fileList = files.ToList();
                if (fileList.Count > 0)
                {
                    PreImport();
                }
            }
        }


        /// <summary>
        /// Clears and refills SelectedFile from fileList, so a second folder choice replaces the
        /// first list rather than adding to it. A file found in two subfolders gives two entries,
        /// and both are imported.
        /// </summary>
        public void PreImport()
        {
            SelectedFile.Clear();
            foreach (string filePath in fileList)
            {

                string fileName = Path.GetFileName(filePath);

                SelectedFile.Add(new SelectedFileList { name = fileName, path = filePath });

            }

        }

        /// <summary>
        /// Runs the whole import inside Task.Run so the DBF reading and database writes happen off
        /// the calling thread.
        /// </summary>
        public async Task Sync_Click()
        {
            await Task.Run(async () =>
            {
                try
                {
                    foreach (var file in SelectedFile)
                    {
                        // Each file gets its own context, which is disposed at the end of that
                        // loop pass.
                        using var db = new pukladr();

                        // 优化 EF Core 配置
                        db.ChangeTracker.AutoDetectChangesEnabled = false;
                        // Change detection and query tracking are turned off because rows are only
                        // inserted. AddRange in SaveBatchAsync still marks them as Added.
                        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
                        // The match is exact and case-sensitive, so a file named "kladr.dbf" or
                        // any unlisted name is skipped silently. Each mapping copies DBF columns
                        // into string properties; a null column value becomes null through ?. .
                        switch (file.name)
                        {
                            case "SOCRBASE.DBF":
                                await ImportTableAsync<SOCRBASE>(db, file.path, (reader, entity) => {
                                    entity.LEVEL = reader["LEVEL"]?.ToString();
                                    entity.SCNAME = reader["SCNAME"]?.ToString();
                                    entity.SOCRNAME = reader["SOCRNAME"]?.ToString();
                                    entity.KOD_T_ST = reader["KOD_T_ST"]?.ToString();
                                });
                                break;
                            case "DOMA.DBF":
                                await ImportTableAsync<DOMA>(db, file.path, (reader, entity) => {
                                    entity.NAME = reader["NAME"]?.ToString();
                                    entity.KORP = reader["KORP"]?.ToString();
                                    entity.SOCR = reader["SOCR"]?.ToString();
                                    entity.CODE = reader["CODE"]?.ToString();
                                    // The DBF column INDEX is stored in the INDEX_ property; the
                                    // same holds in the FLAT, KLADR and STREET mappings.
                                    entity.INDEX_ = reader["INDEX"]?.ToString();
                                    entity.GNINMB = reader["GNINMB"]?.ToString();
                                    entity.UNO = reader["UNO"]?.ToString();
                                    entity.OCATD = reader["OCATD"]?.ToString();
                                });
                                break;
                            case "FLAT.DBF":
                                await ImportTableAsync<FLAT>(db, file.path, (reader, entity) => {
                                    entity.CODE = reader["CODE"]?.ToString();
                                    entity.NP = reader["NP"]?.ToString();
                                    entity.GNINMB = reader["GNINMB"]?.ToString();
                                    entity.NAME = reader["NAME"]?.ToString();
                                    entity.INDEX_ = reader["INDEX"]?.ToString();
                                    entity.UNO = reader["UNO"]?.ToString();
                                });
                                break;
                            case "KLADR.DBF":
                                await ImportTableAsync<KLADR>(db, file.path, (reader, entity) => {
                                    entity.NAME = reader["NAME"]?.ToString();
                                    entity.SOCR = reader["SOCR"]?.ToString();
                                    entity.CODE = reader["CODE"]?.ToString();
                                    entity.INDEX_ = reader["INDEX"]?.ToString();
                                    entity.GNINMB = reader["GNINMB"]?.ToString();
                                    entity.UNO = reader["UNO"]?.ToString();
                                    entity.OCATD = reader["OCATD"]?.ToString();
                                    entity.STATUS = reader["STATUS"]?.ToString();
                                });
                                break;
                            case "ALTNAMES.DBF":
                                await ImportTableAsync<ALTNAMES>(db, file.path, (reader, entity) => {
                                    entity.OLDCODE = reader["OLDCODE"]?.ToString();
                                    entity.NEWCODE = reader["NEWCODE"]?.ToString();
                                    entity.LEVEL = reader["LEVEL"]?.ToString();
                                });
                                break;
                            case "NAMEMAP.DBF":
                                await ImportTableAsync<NAMEMAP>(db, file.path, (reader, entity) => {
                                    entity.CODE = reader["CODE"]?.ToString();
                                    entity.NAME = reader["NAME"]?.ToString();
                                    entity.SHNAME = reader["SHNAME"]?.ToString();
                                    entity.SCNAME = reader["SCNAME"]?.ToString();
                                });
                                break;
                            case "STREET.DBF":
                                await ImportStreetAsync(db, file.path);
                                break;

                        }

                    }


                }
                catch (Exception e)
                {
                    // Batches saved before the failure stay in the database, because each batch is
                    // committed separately. The rethrow stops the remaining files and passes the
                    // error on to whoever awaits Sync_Click.
                    Console.WriteLine($"Import Error: {e.Message}");
                    throw;
                }
            });
        }

        // 通用表导入方法
        private async Task ImportTableAsync<T>(pukladr db, string path, Action<DbfDataReader.DbfDataReader, T> mapAction) where T : class, new()
        {
            // Rows are collected into batches of 2000. For example, 4500 records are saved as
            // 2000, then 2000, then the last 500 after the loop.
            const int batchSize = 2000;
            var batch = new List<T>(batchSize);
            using (var dbfReader = new DbfDataReader.DbfDataReader(path))
            {
                while (dbfReader.Read())
                {
                    // T needs a parameterless constructor; mapAction fills in the new instance
                    // from the current record.
                    var entity = new T();
                    mapAction(dbfReader, entity); // 映射逻辑委托

                    batch.Add(entity);
                    if (batch.Count >= batchSize)
                    {
                        await SaveBatchAsync(db, batch);
                        // Clearing is needed so the next batch does not add the rows already saved
                        // again.
                        batch.Clear();
                    }
                }
            }

            // Saves the remainder, which is smaller than a full batch; an empty file saves
            // nothing.
            if (batch.Count > 0) await SaveBatchAsync(db, batch);

        }
        /// <summary>
        /// Works like ImportTableAsync for STREET.DBF, except for the first record: if its CODE is
        /// null or empty, that record is dropped.
        /// </summary>
        private async Task ImportStreetAsync(pukladr db, string path)
        {
            const int batchSize = 2000;
            var batch = new List<STREET>(batchSize);
            bool isFirst = true;
            using (var dbfReader = new DbfDataReader.DbfDataReader(path))
            {
                while (dbfReader.Read())
                {
                    string codeStr = dbfReader["CODE"]?.ToString();
                    if (isFirst && string.IsNullOrEmpty(codeStr))
                    {
                        isFirst = false;
                        continue;
                    }
                    // After the first record, isFirst stays false, so later records with an empty
                    // CODE are still imported.
                    isFirst = false;
                    var entity = new STREET
                    {
                        NAME = dbfReader["NAME"]?.ToString(),
                        SOCR = dbfReader["SOCR"]?.ToString(),
                        CODE = codeStr,
                        INDEX_ = dbfReader["INDEX"]?.ToString(),
                        GNINMB = dbfReader["GNINMB"]?.ToString(),
                        UNO = dbfReader["UNO"]?.ToString(),
                        OCATD = dbfReader["OCATD"]?.ToString()
                    };
                    batch.Add(entity);
                    if (batch.Count >= batchSize)
                    {
                        await SaveBatchAsync(db, batch);
                        batch.Clear();
                    }
                }
            }

            if (batch.Count > 0) await SaveBatchAsync(db, batch);

        }
        // 批量保存方法
        private async Task SaveBatchAsync<T>(pukladr db, List<T> batch) where T : class
        {
            // The batch is inserted and then every tracked entity is detached. This keeps the
            // context from growing across batches and lets the caller reuse the list.
            db.AddRange(batch);
            await db.SaveChangesAsync();
            db.ChangeTracker.Clear(); // 每批次后清除跟踪
        }


        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name, or bound controls
        /// will not update; the same applies to the three properties below.
        /// </summary>
        public string radTextBoxSQL
        {
            get { return _radTextBoxSQL; }
            set
            {
                _radTextBoxSQL = value;
                OnPropertyChanged("radTextBoxSQL");
            }
        }

        public string radTextBoxResult
        {
            get { return _radTextBoxResult; }
            set
            {
                _radTextBoxResult = value;
                OnPropertyChanged("radTextBoxResult");
            }
        }

        public string Faq
        {
            get { return _Faq; }
            set
            {
                _Faq = value;
                OnPropertyChanged("Faq");
            }
        }

        public string PATH
        {
            get { return _PATH; }
            set
            {
                _PATH = value;
                OnPropertyChanged("PATH");
            }
        }

        /// <summary>
        /// One selected DBF file: name is the bare file name used for routing, and path is the full
        /// path opened by the reader.
        /// </summary>
        public class SelectedFileList
        {
            public string name { get; set; }
            public string path { get; set; }
        }
    }


}
