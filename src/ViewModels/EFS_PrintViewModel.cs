/*
 * Produces an empty EFS report form as a PDF file and keeps that file's path for a caller to
 * fetch. EFS_Blank builds the path under the application's Temp/Reports folder, clears every
 * filled-in label on the report, lays out the document, exports it and only then records the path.
 * OpenPDF simply returns that recorded path, so it should be called after EFS_Blank. Any failure
 * along the way is caught and written to the log instead of being thrown.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using PU.Models;
using PU.Services;
using Avalonia.Platform;
using Avalonia;
using PU.Views.FormsSZV_TD;
using System.Reflection;
using System;
using System.ComponentModel.DataAnnotations;
using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using static System.Net.Mime.MediaTypeNames;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using DevExpress.XtraPrinting;

namespace PU.ViewModels

{
    public partial class EFS_PrintViewModel: ViewModelBase ,INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        /// <summary>
        /// Holds the window passed to the constructor.
        /// </summary>
        private Window _mainWindow;

        public Insurer ins;
        public bool razd1 { get; set; }
        /// <summary>
        /// Written only by EFS_Blank after a successful export. It stays null before the first
        /// success, and it keeps the previous value if a later export fails.
        /// </summary>
        public string pathpdf { get; set; }

        public FormsEFS_2023 EFS_Data { get; set; }

        private string regNum { get; set; }
        
        public List<Staff> Staff_List = new List<Staff>();
        public List<FormsSZV_TD_2020_Staff> SZV_TD_2020_List = new List<FormsSZV_TD_2020_Staff>();
        public List<FormsSZV_TD_2020_Staff> listSZVTD = new List<FormsSZV_TD_2020_Staff>();
        public List<FormsSZV_STAJ_2023> STAJ_LIST = new List<FormsSZV_STAJ_2023>();
        public List<FormsZP_Razd_1_Staff> SIOZP_LIST = new List<FormsZP_Razd_1_Staff>();
        public List<FormsDNP_2023> DNP_LIST = new List<FormsDNP_2023>();
       public List<FormsDSW_2023> DSW_LIST = new List<FormsDSW_2023>();
        public List<FormsOSS_2023> OSS_LIST = new List<FormsOSS_2023>();
        Logging log = new Logging();
        /// <summary>
        /// Maps a month number from 1 to 12 to a display label made of the two-digit number and the
        /// Russian month name, for example 3 to "03 - март".
        /// </summary>
        Dictionary<byte, string> months = new Dictionary<byte, string>{
            { 1, "01 - январь" },
            { 2, "02 - февраль" },
            { 3, "03 - март" },
            { 4, "04 - апрель" },
            { 5, "05 - май" },
            { 6, "06 - июнь" },
            { 7, "07 - июль" },
            { 8, "08 - август" },
            { 9, "09 - сентябрь" },
            { 10, "10 - октябрь" },
            { 11, "11 - ноябрь" },
            { 12, "12 - декабрь" },
        };

        // контекст данных
        Models.pu6Entities db = new Models.pu6Entities();

        /// <summary>
        /// Only stores the owning window; the report itself is not built until EFS_Blank runs.
        /// </summary>
        public EFS_PrintViewModel(Window window)
        {
            _mainWindow = window;
        }

        /// <summary>
        /// Returns whatever EFS_Blank last stored, or null if no blank has been exported yet.
        /// </summary>
        public string OpenPDF()
        {
            return pathpdf;
        }

        public void EFS_Blank()
        {
            try
            {
                string reportsPath = "";
                // Both platform branches build the same folder. On any other system reportsPath
                // stays empty, and Path.Combine then gives the bare relative name "EFS_Blank.pdf".
                if (OperatingSystem.IsWindows())
                {
                    reportsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                }
                else
                if (OperatingSystem.IsLinux())
                {
                    reportsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                }


                // The fixed file name means each call overwrites the blank produced by the
                // previous call.
                string filePath = Path.Combine(reportsPath, "EFS_Blank.pdf");

                // Each label below is looked up by name in the whole control tree and its text is
                // cleared to give an empty form. If a name is missing or is not an XRLabel, the
                // cast yields null, and setting Text throws, which sends control to the catch
                // block before any export.
                PU.Views.FormsEFS.Report.EFS report_usu = new PU.Views.FormsEFS.Report.EFS();

                (report_usu.FindControl("regNum", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("inn", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("kpp", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okfs", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okogu", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okpo", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okwed", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("phone", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("label16", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("ogrn", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("kks", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("nameShort", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";

                (report_usu.FindControl("regNum2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("inn2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("kpp2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okfs2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okogu2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okpo2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("okwed2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("ogrn2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("kks2", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";

                (report_usu.FindControl("label20", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("Post", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("FIO", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("DateFillingDay", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("DateFillingMonth", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("DateFillingYear", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";
                (report_usu.FindControl("textBox164", true) as DevExpress.XtraReports.UI.XRLabel).Text = "";

                // The document must be laid out with the cleared labels before ExportToPdf writes
                // it; the labels are all set first so the export reflects them.
                report_usu.CreateDocument();
                report_usu.ExportToPdf(filePath);
                // Set after the export so that pathpdf only ever points at a file that was
                // actually written.
                pathpdf = filePath;

            }
            catch (Exception ex)
            {
                // The logged text joins the class name, method name and message with underscores,
                // for example "EFS_PrintViewModel_EFS_Blank_" followed by the exception message.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        
      
    }

}
