/*
 * Turns a fund's pre-pension certificate XML into a PDF table and opens it in the viewer. The
 * constructor restores the last chosen file from Options.formParams, looking it up by the window
 * title. SelectFileBtn lets the user pick an XML file, starting in that file's folder. PrintBtn
 * checks that the file exists, CreatePdf builds a DevExpress report of a heading and a two-column
 * table, and the PDF viewer opens the file that CreatePdf left in pathpdf. Save_Settings writes
 * the current path back into the stored window settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Avalonia.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using ReactiveUI;
using PU.Classes;
using PU.Models;
using PU.Services;

using Font = System.Drawing.Font;

namespace PU.ViewModels
{
    /// <summary>
    /// Prints a pre-pension certificate (СППВ) received from the fund as XML: every filled element
    /// of the file becomes a row "name / value" of a PDF, shown in the PDF viewer. The chosen path
    /// is kept in the window settings like PredPensZapros_CreateXMLViewModel keeps its folder.
    /// </summary>
    public class PredPensSpravka_ImportXMLViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public ReactiveCommand<Unit, Unit> SelectFileBtn { get; }
        public ReactiveCommand<Unit, Unit> PrintBtn { get; }

        private string _CurrentPath;
        public string CurrentPath { get => _CurrentPath; set { _CurrentPath = value; OnPropertyChanged(nameof(CurrentPath)); } }
        /// <summary>
        /// Set by CreatePdf and read by PrintBtn right after it.
        /// </summary>
        public string pathpdf { get; set; }

        public PredPensSpravka_ImportXMLViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SelectFileBtn = ReactiveCommand.CreateFromTask(SelectFileBtn_Click);
            PrintBtn = ReactiveCommand.Create(PrintBtn_Click);
            try
            {
                // Settings are matched by the window's Title; if there is no entry or an error
                // occurs, CurrentPath stays empty.
                FormParams formParams = Options.formParams?.FirstOrDefault(x => x.name == _mainWindow.Title);
                WindowData path = formParams?.windowData?.FirstOrDefault(x => x.control == "CurrentPath");
                if (path != null) { CurrentPath = path.value; }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void Save_Settings()
        {
            MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
            Props props = new Props();
            // Reads the stored settings before putting this window's CurrentPath entry into them
            // and writing them out.
            props.ReadXml();
            props.setFormParams(_mainWindow, new List<WindowData> { new WindowData { control = "CurrentPath", value = CurrentPath } });
            methodsNonStatic.writeSetting();
        }

        private async Task SelectFileBtn_Click()
        {
            try
            {
                var dialog = new OpenFileDialog { AllowMultiple = false };
                // Both letter cases are listed so the filter accepts .xml and .XML.
                dialog.Filters.Add(new FileDialogFilter { Name = "XML", Extensions = { "xml", "XML" } });
                // The dialog opens in the folder of the last chosen file.
                if (!string.IsNullOrEmpty(CurrentPath)) { dialog.Directory = Path.GetDirectoryName(CurrentPath); }
                string[] result = await dialog.ShowAsync(_mainWindow);
                // A cancelled dialog returns null or nothing, and the previous path is kept.
                if (result != null && result.Length > 0) { CurrentPath = result[0]; }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        private void PrintBtn_Click()
        {
            // Requires a chosen path that still exists on disk.
            if (string.IsNullOrEmpty(CurrentPath) || !File.Exists(CurrentPath))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Выберите XML-файл справки СППВ!", "Ok", null);
                return;
            }
            try
            {
                CreatePdf(CurrentPath);
                // Only reached if CreatePdf did not throw, so pathpdf points to the file just
                // written.
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Не удалось прочитать файл справки: " + ex.Message, "Ok", null);
            }
        }

        /// <summary>
        /// Builds the PDF of the certificate in xmlPath and returns its path. A file that is not
        /// XML throws.
        /// </summary>
        public string CreatePdf(string xmlPath)
        {
            XDocument doc = XDocument.Load(xmlPath);
            // The folder sits under the application directory; CreateDirectory also succeeds when
            // it already exists.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
            Directory.CreateDirectory(folder);
            // A fixed file name, so each print overwrites the previous PDF.
            pathpdf = Path.Combine(folder, "СППВ.pdf");
            using (XtraReport report = new XtraReport())
            {
                DetailBand detail = new DetailBand();
                report.Bands.Add(detail);
                detail.Controls.Add(new XRLabel
                {
                    Text = "Сведения об отнесении гражданина к категории граждан предпенсионного возраста (" + Path.GetFileName(xmlPath) + ")",
                    Font = new Font("Arial", 11F),
                    WidthF = 650,
                    HeightF = 40,
                    Multiline = true,
                });
                // The table starts at 50, just below the 40-high heading.
                XRTable table = new XRTable { WidthF = 650, LocationF = new System.Drawing.PointF(0, 50) };
                // Service parts of the envelope (signature, service information) are not printed.
                foreach (XElement el in doc.Root.Descendants().Where(x => !x.HasElements && !string.IsNullOrWhiteSpace(x.Value)
                    && !x.Ancestors().Any(a => a.Name.LocalName == "Signature" || a.Name.LocalName == "СлужебнаяИнформация")))
                {
                    XRTableRow row = new XRTableRow();
                    // The label is parent and element local names without namespaces: an element B
                    // inside A gives "A / B", and a direct child of the root shows only its own
                    // name.
                    string name = el.Parent != null && el.Parent != doc.Root ? el.Parent.Name.LocalName + " / " + el.Name.LocalName : el.Name.LocalName;
                    row.Cells.Add(new XRTableCell { Text = name, WidthF = 250, Borders = BorderSide.All, Font = new Font("Arial", 9F) });
                    // The value column is wider and multiline so long texts wrap.
                    row.Cells.Add(new XRTableCell { Text = el.Value.Trim(), WidthF = 400, Borders = BorderSide.All, Font = new Font("Arial", 9F), Multiline = true });
                    table.Rows.Add(row);
                }
                detail.Controls.Add(table);
                // The document is generated before export; the report is disposed by the using
                // block once the PDF is written.
                report.CreateDocument();
                report.ExportToPdf(pathpdf);
            }
            return pathpdf;
        }
    }
}
