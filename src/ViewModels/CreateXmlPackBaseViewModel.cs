/*
 * Holds the shared state and the save path for windows that write one XML document to a folder.
 * The constructor fills the office code from the insurer's registration number and takes the next
 * pack number from the settings. It then lets values saved under the window's title override them.
 * SaveBtn_Click asks the derived class for the document and file name through CreateDocument,
 * writes the file in the encoding named in its declaration and moves the pack number on.
 * SaveSettings is left for the derived window to call.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PU.ViewModels
{
    /// <summary>
    /// What the XML windows of the one-document forms of 2014-2015 (RSW-2, RW-3) share: the folder,
    /// the office code, the page count, the pack number, and the settings kept per window title.
    /// The form's own view model builds the document in CreateDocument.
    /// </summary>
    public abstract class CreateXmlPackBaseViewModel : ViewModelBase, INotifyPropertyChanged
    {
        protected IDialogService _dialogService;
        protected Window _mainWindow;
        protected Logging log = new Logging();

        public Action CloseAction { get; set; }

        private string _pathBrowser;
        public string pathBrowser { get => _pathBrowser; set { _pathBrowser = value; OnPropertyChanged(nameof(pathBrowser)); } }
        private bool _remainChkbox;
        public bool remainChkbox { get => _remainChkbox; set { _remainChkbox = value; OnPropertyChanged(nameof(remainChkbox)); } }
        /// <summary>
        /// Used as it is when the insurer's registration number isn't 12 characters long and no
        /// saved code exists.
        /// </summary>
        private string _codeTOPFRTextBox = "000000";
        public string codeTOPFRTextBox { get => _codeTOPFRTextBox; set { _codeTOPFRTextBox = value; OnPropertyChanged(nameof(codeTOPFRTextBox)); } }
        private decimal _cntSheetsSpin = 1;
        public decimal cntSheetsSpin { get => _cntSheetsSpin; set { _cntSheetsSpin = value; OnPropertyChanged(nameof(cntSheetsSpin)); } }
        private string _cntDocsLabel = "0";
        public string cntDocsLabel { get => _cntDocsLabel; set { _cntDocsLabel = value; OnPropertyChanged(nameof(cntDocsLabel)); } }
        private decimal _packNumSpin = 1;
        public decimal packNumSpin { get => _packNumSpin; set { _packNumSpin = value; OnPropertyChanged(nameof(packNumSpin)); } }

        /// <summary>Path of the last file written.</summary>
        public string pathBrowserXML { get; set; }

        public ReactiveCommand<Unit, Unit> OpenPath { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        /// <summary>Form name under which the next pack number is kept (Props.getPackNum).</summary>
        protected abstract string FormName { get; }

        protected CreateXmlPackBaseViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
            try
            {
                using (var db = new pu6Entities())
                {
                    string regNum = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID)?.RegNum;
                    // Example: the 12-character number 123456789012 gives the code 123456; any
                    // other length leaves the default.
                    if (regNum != null && regNum.Length == 12) codeTOPFRTextBox = regNum.Substring(0, 6);
                }
                // FormName is read here, in the base constructor, before the derived constructor
                // runs, so overrides must not depend on fields the derived class sets.
                packNumSpin = new Props().getPackNum(FormName);
                // Settings are matched by the window's title, so windows with the same title share
                // them.
                var fp = Options.formParams?.FirstOrDefault(x => x.name == _mainWindow?.Title);
                if (fp != null)
                    foreach (WindowData x in fp.windowData)
                        switch (x.control)
                        {
                            case "remainChkbox": remainChkbox = x.value == "true"; break;
                            // The folder is restored only if remainChkbox was read first and is
                            // true; SaveSettings writes remainChkbox first, which this order
                            // depends on.
                            case "pathBrowser": if (remainChkbox) pathBrowser = x.value; break;
                            case "codeTOPFRTextBox": if (!string.IsNullOrEmpty(x.value)) codeTOPFRTextBox = x.value; break;
                        }
            }
            catch (Exception ex)
            {
                // Any failure here is only logged; the window still opens with whatever values
                // were reached so far.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private async Task OpenPath_Click()
        {
            string result = await new OpenFolderDialog().ShowAsync(_mainWindow);
            // A cancelled dialog returns null and keeps the current folder.
            if (result != null) pathBrowser = result;
        }

        /// <summary>Saves the folder (when it is to be remembered) and the office code under the window's title.</summary>
        public void SaveSettings()
        {
            // The folder is always written, but the constructor reads it back only when
            // remainChkbox is true.
            var wd = new List<WindowData>
            {
                new WindowData { control = "remainChkbox", value = remainChkbox ? "true" : "false" },
                new WindowData { control = "pathBrowser", value = pathBrowser },
                new WindowData { control = "codeTOPFRTextBox", value = codeTOPFRTextBox },
            };
            new Props().setFormParams(_mainWindow, wd);
        }

        /// <summary>The document and its file name, for the pack number given.</summary>
        protected abstract (XDocument doc, string fileName) CreateDocument(int packNum);

        public void SaveBtn_Click()
        {
            // A folder that no longer exists is refused, as well as an empty one.
            if (string.IsNullOrEmpty(pathBrowser) || !Directory.Exists(pathBrowser))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
                return;
            }
            try
            {
                // The spin value is truncated to an integer. That number goes into the document,
                // and that number plus one goes into the settings.
                int packNum = (int)packNumSpin;
                var (doc, fileName) = CreateDocument(packNum);
                pathBrowserXML = Path.Combine(pathBrowser, fileName);
                // Registering the code page provider lets Encoding.GetEncoding resolve
                // windows-1251 and other legacy code pages on .NET; without it that call throws.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                // The file is written in the encoding the declaration names, so bytes and
                // declaration agree; a document without a declaration is written as UTF-8.
                string enc = doc.Declaration?.Encoding ?? "UTF-8";
                using (var writer = new StreamWriter(pathBrowserXML, false, System.Text.Encoding.GetEncoding(enc)))
                    doc.Save(writer);
                // Reached only after the file is written, so a failed build or write leaves the
                // stored number unchanged. Example: pack 7 is written, then 8 is stored and shown.
                new Props().setPackNum(new numPackSettings { FormName = FormName, Number = packNum + 1 });
                packNumSpin = packNum + 1;
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Информация", "Файл сохранен: " + pathBrowserXML, "Ok");
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка при записи XML-файла: " + ex.Message, "Ok");
            }
        }

        /// <summary>Insurer's name as the forms print it: the organisation's name, or the person's full name.</summary>
        protected static string InsurerName(Insurer ins) =>
            ins.TypePayer == 0 ? (ins.Name ?? ins.NameShort ?? "") : (ins.LastName + " " + ins.FirstName + " " + ins.MiddleName).Trim();

        /// <summary>Sum as the files write it: two decimals with a point; null as 0.00.</summary>
        protected static string Sum(decimal? d) => Utils.decToStr(d ?? 0);
    }
}
