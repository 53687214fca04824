/*
 * Lets the user pick XML files or a folder, then reads them on a BackgroundWorker while the view
 * shows an indeterminate progress bar. Both pickers fill fileList and call startLoadFiles, which
 * passes a copy of the list to loadToGrid; the completion handler clears progress and reports
 * messages gathered in errBox. The isImporting and isLoadingFiles flags stop a new selection while
 * work runs.
 */
using Avalonia.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        async Task selectFilesBtn_Click()
        {

            // Clicks are ignored during an import or load; isLoadingFiles is cleared only in the
            // completion handler.
            if (isImporting || isLoadingFiles) return;

            var result = await openDialog.ShowAsync(_mainWindow);
            if (result != null && result.Length > 0)
            {
                // The first chosen file's folder becomes the current directory and the dialog's
                // start folder for the next pick.
                currDirPath = Path.GetDirectoryName(result[0]);
                openDialog.Directory = currDirPath;
                fileList = result.ToList();
                StatusText = "чтение данных...";
                StatusColor = "Orange";

                startLoadFiles();
            }
        }

        async Task selectFolderBtn_Click()
        {
            if (isImporting || isLoadingFiles) return;

            var result = await folderBrowser.ShowAsync(_mainWindow);
            if (result != null)
            {
                //нормализуем путь
                String cleanedPath = result;
                if (result.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    cleanedPath = new Uri(result).LocalPath;
                }


                DirectoryText = cleanedPath;
                currDirPath = cleanedPath;

                var parentDir = Path.GetDirectoryName(folderBrowser.Directory);
                

                //получаем только XML-файлы
                var xmlFiles = Directory.GetFiles(currDirPath, "*.*", SearchOption.TopDirectoryOnly)
                    .Where(f =>
                        string.Equals(Path.GetExtension(f), ".xml", StringComparison.OrdinalIgnoreCase)
                    ).ToArray();
                // Only the top folder is searched and the extension test ignores case, so "A.XML"
                // is kept; with no match, fileList keeps its old contents.
                if (xmlFiles.Length > 0)
                {
                    openDialog.Directory = currDirPath;
                    fileList = xmlFiles.ToList();
                    StatusText = "чтение данных...";
                    StatusColor = "Orange";

                    startLoadFiles();
                }
                else
                {
                    StatusText = "XML файлы не найдены";
                    StatusColor = "Red";
                }

            }

        }

        void startLoadFiles()
        {
            isLoadingFiles = true;
            _lastProgressTick = 0;
            ProgressValue = 0;
            IsProgressIndeterminate = true;
            IsProgressVisible = true;
            ProgressText = "Чтение XML-файлов...";
            // A fresh list per run keeps messages from an earlier load out of this one's status.
            errBox = new List<string>();

            // The worker gets its own copy, so later changes to fileList do not touch the running
            // load.
            var paths = fileList.ToList();


            var bw = new BackgroundWorker
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = true
            };
            bw.DoWork += new DoWorkEventHandler(loadToGrid);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted_loadFiles);

            bw.RunWorkerAsync(paths);

        }

        private void  bw_RunWorkerCompleted_loadFiles(object? sender, RunWorkerCompletedEventArgs e)
        {
            isLoadingFiles = false;
            IsProgressIndeterminate = false;
            IsProgressVisible = false;
            ProgressValue = 0;
            ProgressText = "";
            // e.Error is set when loadToGrid threw; then errBox is not reported.
            if (e.Error != null)
            {
                StatusText = "ошибка чтения файлов";
                StatusColor = "Red";
            }
            else
            {
                StatusText = "данные готовы к загрузке";
                StatusColor = "Orange";

                // Collected messages go one per line under the status and turn it red, though the
                // data is still marked ready.
                if (errBox.Count() > 0)
                {
                    StringBuilder messages = new StringBuilder();
                    foreach (var s in errBox)
                    {
                        messages.AppendLine(s);
                    }
                    StatusText += Environment.NewLine + messages.ToString().TrimEnd();
                    StatusColor = "Red";
                }
            }
        }

        public static Encoding GetFileEncoding(string filePath)
        {
            using (var reader = new StreamReader(filePath, Encoding.Default, true))
            {
                // Peek forces the first read so byte-order-mark detection runs; without a BOM the
                // result stays Encoding.Default.
                reader.Peek(); //отступ определения encding т.к. это ленивая загрузка
                return reader.CurrentEncoding;
            }
        }
    }

}
