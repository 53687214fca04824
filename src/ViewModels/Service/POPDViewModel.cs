/*
 * Runs an external checker executable on a chosen XML file, reads the protocol file it writes, and
 * shows each failed check as a row in Errors. It can also export that protocol to HTML and open
 * the result. The constructor wires the commands, whose enabled state follows the two paths,
 * IsProcessing and the CanSaveHtml/CanOpenHtml flags. CheckFileAsync sets _protocolPath, which
 * SaveHtmlAsync needs; SaveHtmlAsync sets _htmlPath, which OpenHtml needs. Every check run first
 * clears both paths and flags, so an export from an earlier run cannot be saved or opened again.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using PU.Classes;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using PU.Views;


namespace PU.ViewModels.Service
{
    /// <summary>
    /// One row in the error list: a failed check's result code, the check's ID attribute and its
    /// description, with change notification so bound views refresh.
    /// </summary>
    public class PopdErrorItem : ReactiveObject
    {
        private string _errorCode;
        private string _checkId;
        private string _description;

        public string ErrorCode
        {
            get => _errorCode;
            set => this.RaiseAndSetIfChanged(ref _errorCode, value);
        }

        public string CheckId
        {
            get => _checkId;
            set => this.RaiseAndSetIfChanged(ref _checkId, value);
        }

        public string Description
        {
            get => _description;
            set => this.RaiseAndSetIfChanged(ref _description, value);
        }
    }

    public class POPDViewModel : ReactiveObject
    {
        private readonly Window _mainWindow;
        private string _popdExecutablePath;
        private string _inputFilePath;
        private bool _isProcessing;
        private string _statusMessage;
        private bool _canSaveHtml;
        private bool _canOpenHtml;
        /// <summary>
        /// Protocol file written by the last check run that produced one; null until then and reset
        /// at the start of every run.
        /// </summary>
        private string _protocolPath;
        /// <summary>
        /// HTML file written by the last successful save; OpenHtml opens only this path.
        /// </summary>
        private string _htmlPath;
        public string PopdExecutablePath
        {
            get => _popdExecutablePath;
            set => this.RaiseAndSetIfChanged(ref _popdExecutablePath, value);
        }
        public string InputFilePath
        {
            get => _inputFilePath;
            set => this.RaiseAndSetIfChanged(ref _inputFilePath, value);
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set => this.RaiseAndSetIfChanged(ref _isProcessing, value);
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set => this.RaiseAndSetIfChanged(ref _statusMessage, value);
        }

        public bool CanSaveHtml
        {
            get => _canSaveHtml;
            set => this.RaiseAndSetIfChanged(ref _canSaveHtml, value);
        }

        public bool CanOpenHtml
        {
            get => _canOpenHtml;
            set => this.RaiseAndSetIfChanged(ref _canOpenHtml, value);
        }

        public ReactiveCommand<Unit, Unit> CheckCommand { get; }
        public ReactiveCommand<Unit, Unit> SaveHtmlCommand { get; }
        public ReactiveCommand<Unit, Unit> OpenHtmlCommand { get; }
        public ReactiveCommand<Unit, Unit> ClearErrorsCommand { get; }
        public ReactiveCommand<Unit,Unit>OnSelectPopdClicks {get;}
        public ReactiveCommand<Unit,Unit>OnSelectXmlClicks {get;}

        public ObservableCollection<PopdErrorItem> Errors { get; } = new ObservableCollection<PopdErrorItem>();
        /// <summary>
        /// Settings store used only when the checker executable is picked, to persist its path.
        /// </summary>
        Props props = new Props();

        public POPDViewModel(Avalonia.Controls.Window mainWindow, string inputFilePath = null)
        {
            _mainWindow = mainWindow;

            // Starts from the checker path in the runtime options, which OnSelectPopdClick also
            // updates.
            PopdExecutablePath = Options.pathCheckPfr;

            // A null, blank or whitespace argument leaves InputFilePath unset, so Check stays
            // disabled until a file is picked.
            if (!string.IsNullOrWhiteSpace(inputFilePath))
            {
                InputFilePath = inputFilePath;
            }
            OnSelectPopdClicks = ReactiveCommand.Create(OnSelectPopdClick);
            OnSelectXmlClicks = ReactiveCommand.Create(OnSelectXmlClick);

          
            // Check is enabled only when both paths are non-blank, no run is in progress and the
            // executable exists; File.Exists is re-evaluated only when one of the three properties
            // changes, not when the file system changes.
            var canCheck = this.WhenAnyValue(
                x => x.PopdExecutablePath,
                x => x.InputFilePath,
                x => x.IsProcessing,
                (popd, file, processing) =>
                    !string.IsNullOrWhiteSpace(popd) &&
                    !string.IsNullOrWhiteSpace(file) &&
                    !processing &&
                    File.Exists(popd));

            CheckCommand = ReactiveCommand.CreateFromTask(CheckFileAsync, canCheck);

            // Save needs a protocol from a finished run and is disabled while a run is in
            // progress.
            var canSave = this.WhenAnyValue(
                x => x.CanSaveHtml,
                x => x.IsProcessing,
                (canSaveVal, processing) => canSaveVal && !processing);

            SaveHtmlCommand = ReactiveCommand.CreateFromTask(SaveHtmlAsync, canSave);

            // Open follows CanOpenHtml alone; CheckFileAsync clears that flag at the start of each
            // run.
            OpenHtmlCommand = ReactiveCommand.Create(
                OpenHtml,
                this.WhenAnyValue(x => x.CanOpenHtml));

            ClearErrorsCommand = ReactiveCommand.Create(() => { Errors.Clear(); });
            StatusMessage = "Ожидание запуска...";
        }
        /// <summary>
        /// The command is created with ReactiveCommand.Create, so it completes at the first await,
        /// before the dialog closes; a cancelled dialog gives null or an empty array and leaves the
        /// path unchanged.
        /// </summary>
        private async void OnSelectXmlClick()
        {
             var dialog=new OpenFileDialog{Title="Выберите XML файл ЕФС-1",AllowMultiple=false};
             var result=await dialog.ShowAsync(_mainWindow);
              if(result is { Length:>0})
            {
                SetInputPath(result[0]);
            }

        }

        /// <summary>
        /// Same dialog flow as OnSelectXmlClick, but the chosen executable path is also saved for
        /// later sessions.
        /// </summary>
        private async void OnSelectPopdClick()
        {
            var dialog=new OpenFileDialog{Title="Выберите исполняемый файл popd-checker",AllowMultiple=false};
            var result=await dialog.ShowAsync(_mainWindow);
              if(result is { Length:>0})
            {
                SetPopdPath(result[0]);
                // The path is stored in both the runtime options and the settings file, so the
                // next constructor starts with it. The file is read first so that only this
                // setting changes in it.
                props.ReadXml();
                props.Fields.pathCheckPfr = PopdExecutablePath;
                Options.pathCheckPfr = PopdExecutablePath;
                props.WriteXml();
            }

        }
        /// <summary>
        /// Paths set from other code go through the same properties as dialog picks, so canCheck
        /// reacts to them too.
        /// </summary>
        public void SetPopdPath(string path)
        {
              PopdExecutablePath = path;
        }

        public void SetInputPath(string path)
        {
            InputFilePath = path;
        }

        /// <summary>
        /// Resets all results, runs the checker with --in and --out, accepts exit codes 0 and 1,
        /// then parses the protocol into Errors.
        /// </summary>
        private async Task CheckFileAsync()
        {
            IsProcessing = true;
            CanSaveHtml = false;
            CanOpenHtml = false;
            _protocolPath = null;
            _htmlPath = null;
            Errors.Clear();
            StatusMessage = "Запуск проверки...";

            try
            {
                // Output goes to a Temp folder under the application directory, created on first
                // use.
                var tempDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }

                string sourceFileName = Path.GetFileName(InputFilePath);
                // The output name is the input file name with a prefix, e.g. input.xml becomes
                // УПП_input.xml in Temp, so inputs with the same name share one output path.
                string outputFileName = "УПП_" + sourceFileName;
                string outputPath = Path.Combine(tempDir, outputFileName);

                var start = new ProcessStartInfo
                {
                    FileName = PopdExecutablePath,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                start.ArgumentList.Add("--in");
                start.ArgumentList.Add(InputFilePath);
                start.ArgumentList.Add("--out");
                start.ArgumentList.Add(outputPath);

                using var process = new Process { StartInfo = start };
                process.Start();

                // Stderr is read concurrently with stdout, because reading one pipe to the end
                // while the process fills the other can block both sides.
                var stdErrTask = process.StandardError.ReadToEndAsync();
                string stdOut = await process.StandardOutput.ReadToEndAsync();
                string stdErr = await stdErrTask;
                // Both streams have ended by now, and waiting for exit makes ExitCode available.
                process.WaitForExit();

                // Any exit code other than 0 or 1 is reported together with the stderr text, and
                // no protocol is read.
                if (process.ExitCode != 0 && process.ExitCode != 1)
                {
                    StatusMessage = $"Ошибка запуска ПО ПД (Код: {process.ExitCode}). {stdErr}";
                    return;
                }

                // Even with an accepted exit code, the run counts as failed if no protocol file
                // exists at outputPath.
                if (!File.Exists(outputPath))
                {
                    StatusMessage = "Файл протокола проверки (УПП) не был создан.";
                    return;
                }

                _protocolPath = outputPath;
                // Save becomes available as soon as the protocol exists, even if parsing it below
                // throws.
                CanSaveHtml = true;

                // Only the XML parsing moves to a pool thread; the collection bound to the view is
                // changed after the await.
                var items = await Task.Run(() => ReadProtocolErrors(outputPath));

                Errors.Clear();
                foreach (var item in items)
                {
                    Errors.Add(item);
                }

                StatusMessage = items.Count > 0
                    ? $"Проверка завершена. Найдено ошибок: {items.Count}"
                    : "Проверка завершена успешно. Ошибок нет.";
            }
            catch (Exception ex)
            {
                // Any exception ends up here as status text, for example when Start cannot launch
                // the executable or the protocol is not valid XML; CanSaveHtml stays true if the
                // protocol was already found.
                StatusMessage = "Критическая ошибка: " + ex.Message;
                return;
            }
            finally
            {
                // Runs on every path, including the early returns, so the commands are enabled
                // again.
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Asks for a destination, converts the stored protocol with UppHtmlConverter and writes
        /// the result.
        /// </summary>
        private async Task SaveHtmlAsync()
        {
            // The protocol may have been deleted since the check; Save is then disabled instead of
            // failing.
            if (string.IsNullOrEmpty(_protocolPath) || !File.Exists(_protocolPath))
            {
                CanSaveHtml = false;
                StatusMessage = "Файл протокола УПП не найден.";
                return;
            }

            var saveDialog = new SaveFileDialog
            {
                Title = "Сохранить протокол УПП как HTML",
                InitialFileName = Path.GetFileNameWithoutExtension(_protocolPath) + ".html",
                Filters = new List<FileDialogFilter>
                {
                    new FileDialogFilter
                    {
                        Name = "HTML",
                        Extensions = new List<string> { "html" }
                    }
                }
            };

            string destinationPath = await saveDialog.ShowAsync(_mainWindow);
            // Cancelling the dialog gives null or empty and changes nothing.
            if (string.IsNullOrEmpty(destinationPath))
            {
                return;
            }

            try
            {
                string html = UppHtmlConverter.ToHtml(_protocolPath);
                // The file is written as UTF-8 with a byte-order mark.
                File.WriteAllText(destinationPath, html, new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
                _htmlPath = destinationPath;
                CanOpenHtml = true;
                StatusMessage = "Протокол сохранён: " + destinationPath;
            }
            catch (Exception ex)
            {
                StatusMessage = "Не удалось сохранить HTML: " + ex.Message;
            }
        }

        /// <summary>
        /// Opens the exported file through the shell, that is, with the system's default handler
        /// for its extension.
        /// </summary>
        private void OpenHtml()
        {
            // If the file was removed after saving, Open is disabled instead of starting the shell
            // with a missing path.
            if (string.IsNullOrEmpty(_htmlPath) || !File.Exists(_htmlPath))
            {
                CanOpenHtml = false;
                StatusMessage = "Файл HTML не найден.";
                return;
            }

            Process.Start(new ProcessStartInfo
            {
                FileName = _htmlPath,
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Collects every element named Проверка at any depth, matching on the local name so
        /// namespaces do not matter. Each check whose КодРезультата is not "00" becomes an item; a
        /// check with no such child gets an empty code and is therefore listed. An empty
        /// description is shown as "Нет описания".
        /// </summary>
        private static List<PopdErrorItem> ReadProtocolErrors(string filePath)
        {
            var document = XDocument.Load(filePath);

            return document.Descendants()
                .Where(element => element.Name.LocalName == "Проверка")
                .Select(check =>
                {
                    string code = ChildText(check, "КодРезультата");
                    if (code == "00")
                    {
                        return null;
                    }

                    string description = ChildText(check, "ОписаниеПроверки");
                    return new PopdErrorItem
                    {
                        ErrorCode = code,
                        CheckId = AttributeText(check, "ID"),
                        Description = string.IsNullOrEmpty(description) ? "Нет описания" : description
                    };
                })
                .Where(item => item != null)
                .ToList();
        }

        /// <summary>
        /// Trimmed text of the first direct child with that local name, or an empty string if there
        /// is none; Value joins all text inside that child.
        /// </summary>
        private static string ChildText(XElement parent, string name)
        {
            return (parent.Elements()
                .FirstOrDefault(element => element.Name.LocalName == name)?.Value ?? "").Trim();
        }

        /// <summary>
        /// Tries the attribute with no namespace first, then any attribute with that local name;
        /// returns an empty string if neither exists.
        /// </summary>
        private static string AttributeText(XElement element, string name)
        {
            return (element.Attribute(name) ?? element.Attributes().FirstOrDefault(a => a.Name.LocalName == name))?.Value ?? "";
        }
    }
}
