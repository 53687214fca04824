/*
 * Builds a PDF from one ADW-2 form record and shows it to the user. createReport loads the record
 * whose ID equals Transport.ID, fills the labels of an ADW2_Report with the employee's stored data
 * and the form's own fields, and exports the pages to Temp/Reports/ADW2.pdf under the application
 * base directory. The resulting path is kept in pathpdf, which OpenPDF returns. The file is then
 * opened by the shell's default program or a built-in viewer dialog, depending on the OS and
 * Windows version. Any exception in the process is logged, not rethrown.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using DevExpress.XtraReports.UI;
using ReactiveUI;
using PU.Services;
using PU.Classes;
using PU.Models;
using PU.Views.FormsADW_2.Report;

namespace PU.ViewModels
{
    public class ADW2_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// One data context per view-model instance, shared by every lookup in createReport.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        /// <summary>
        /// createReport appends one entry per call and nothing in this class removes entries, so a
        /// second call on the same instance loops over both records.
        /// </summary>
        public List<FormsADW_2> ADW2_List = new List<FormsADW_2>();
        public Insurer ins;
        /// <summary>
        /// Set by createReport before export; null until the first call reaches that point.
        /// </summary>
        public string pathpdf { get; set; }
        public FormsADW_2 ADW2_Data { get; set; }
        private string regNum { get; set; }

        private Logging log = new Logging();
        private Dictionary<byte, string> months = new Dictionary<byte, string>()
        {
            {1, "01 - январь"},
            {2, "02 - февраль"},
            {3, "03 - март"},
            {4, "04 - апрель"},
            {5, "05 - май"},
            {6, "06 - июнь"},
            {7, "07 - июль"},
            {8, "08 - август"},
            {9, "09 - сентябрь"},
            {10, "10 - октябрь"},
            {11, "11 - ноябрь"},
            {12, "12 - декабрь"}
        };
        public ADW2_PrintViewModel()
        {
        }

        /// <summary>
        /// Returns the path of the last export target; it does not check that the file exists.
        /// </summary>
        public string OpenPDF()
        {
            return pathpdf;
        }

        /// <summary>
        /// Being async void, callers cannot await completion or observe errors; every failure
        /// inside the try ends in the log entry below.
        /// </summary>
        public async void createReport(Window _mainwindow)
        {
            try{
                // The dialog service is created here rather than in the constructor, so it exists
                // only after this method has run.
                _dialogService = new DialogService();
                // The PDF viewer is opened over the calling window.
                _mainWindow = _mainwindow;
                // If no row matches Transport.ID, null is added and the first field access in the
                // loop throws, which the catch logs.
                ADW2_List.Add(db.FormsADW_2.FirstOrDefault(x => x.ID == Transport.ID));
                // On an OS other than Windows or Linux, pdfPath stays empty.
                string pdfPath = "";
                if (OperatingSystem.IsWindows())
                {
                    pdfPath = $"{AppDomain.CurrentDomain.BaseDirectory}\\Temp\\Reports\\";
                }
                else if (OperatingSystem.IsLinux())
                {
                    pdfPath = $"{AppDomain.CurrentDomain.BaseDirectory}/Temp/Reports/";
                }

                // The composite report only collects pages and is disposed once the loop ends.
                using (XtraReport compositeReport = new XtraReport())
                {
                    string filePath = Path.Combine(pdfPath, "ADW2.pdf");
                    // A single report instance serves every record; each pass overwrites the same
                    // labels before its pages are generated.
                    ADW2_Report report = new ADW2_Report();
                    pathpdf = filePath;
                    foreach (FormsADW_2 adw_2 in ADW2_List)
                    {
                        // First throws when the staff row is missing, so the old name and SNILS
                        // always come from an existing Staff record.
                        var Staff = db.Staff.First(x => x.ID == adw_2.StaffID);
                        ((report.FindControl("LN", true) as XRLabel)).Text = Staff.LastName;
                        ((report.FindControl("FN", true) as XRLabel)).Text = Staff.FirstName;
                        ((report.FindControl("MN", true) as XRLabel)).Text = Staff.MiddleName;
                        (report.FindControl("SNILS", true) as XRLabel).Text = (string.IsNullOrEmpty(Staff.InsuranceNumber)) ? "" : Utils.ParseSNILS(Staff.InsuranceNumber, (short)(Staff.ControlNumber ?? 100));
                        ((report.FindControl("LNnew", true) as XRLabel)).Text = adw_2.LastName;
                        ((report.FindControl("FNnew", true) as XRLabel)).Text = adw_2.FirstName;
                        ((report.FindControl("MNnew", true) as XRLabel)).Text = adw_2.MiddleName;
                        (report.FindControl("Sex", true) as XRLabel).Text = (adw_2.Sex != null) ? (adw_2.Sex.ToString() == "0" ? "М" : "Ж") : "";
                        // Empty defaults clear the three birth-date labels when neither date
                        // source is set.
                        string d = "", m = "", y = "";
                        // When Type_DateBirth is 1, the date comes from separate day, month and
                        // year fields instead of DateBirth.
                        if (adw_2.Type_DateBirth != null && adw_2.Type_DateBirth == 1)
                        {
                            // The day is zero-padded to two digits, e.g. 5 becomes "05"; a null
                            // day prints as empty.
                            d = adw_2.DateBirthDay_Os?.ToString().PadLeft(2, '0') ?? "";
                            // A month from 1 to 12 becomes the ru-RU month name, e.g. 3 gives
                            // "март"; any other value is printed as its number, e.g. 13 gives
                            // "13".
                            m = adw_2.DateBirthMonth_Os >= 1 && adw_2.DateBirthMonth_Os <= 12 ? CultureInfo.CreateSpecificCulture("ru-RU").DateTimeFormat.GetMonthName((int)adw_2.DateBirthMonth_Os) : adw_2.DateBirthMonth_Os?.ToString() ?? "";
                            y = adw_2.DateBirthYear_Os != null ? adw_2.DateBirthYear_Os?.ToString() : "";
                        }
                        else if (adw_2.DateBirth != null)
                        {
                            // Same zero padding as above, e.g. the 7th gives "07".
                            d = adw_2.DateBirth.Value.Day.ToString().PadLeft(2, '0');
                            // The month name is formatted with the ru-RU culture regardless of the
                            // current thread culture.
                            m = string.Format(CultureInfo.CreateSpecificCulture("ru-RU"), "{0:MMMM}", adw_2.DateBirth.Value);
                            y = adw_2.DateBirth.Value.Year.ToString();
                        }
                        ((report.FindControl("date_birth_d", true) as XRLabel)).Text = d;
                        ((report.FindControl("date_birth_m", true) as XRLabel)).Text = m;
                        ((report.FindControl("date_birth_y", true) as XRLabel)).Text = y;
                        ((report.FindControl("punkt", true) as XRLabel)).Text = adw_2.Punkt;
                        ((report.FindControl("distr", true) as XRLabel)).Text = adw_2.Distr;
                        ((report.FindControl("region", true) as XRLabel)).Text = adw_2.Region;
                        ((report.FindControl("country", true) as XRLabel)).Text = adw_2.Country;
                        ((report.FindControl("citizenship", true) as XRLabel)).Text = adw_2.Citizenship;
                        ((report.FindControl("reg_index", true) as XRLabel)).Text = adw_2.Reg_Index != null ? adw_2.Reg_Index : "";
                        ((report.FindControl("reg_addr", true) as XRLabel)).Text = adw_2.Reg_Addr;
                        ((report.FindControl("fakt_index", true) as XRLabel)).Text = adw_2.Fakt_Index != null ? adw_2.Fakt_Index : "";
                        ((report.FindControl("fakt_addr", true) as XRLabel)).Text = adw_2.Fakt_Addr;
                        ((report.FindControl("phone", true) as XRLabel)).Text = adw_2.Phone;
                        (report.FindControl("docname", true) as XRLabel).Text = adw_2.Doc_Type_ID != null ? db.DocumentTypes.FirstOrDefault(x => x.ID == adw_2.Doc_Type_ID.Value).Code : adw_2.Doc_Name;
                        (report.FindControl("sernum", true) as XRLabel).Text = adw_2.Ser_Lat + "-" + adw_2.Ser_Rus + " № " + adw_2.Doc_Num;
                        //date_vyd
                        if (adw_2.Doc_Date != null)
                        {
                            (report.FindControl("date_vyd_d", true) as XRLabel).Text = adw_2.Doc_Date.Value.Day.ToString("d");
                            (report.FindControl("date_vyd_m", true) as XRLabel).Text = adw_2.Doc_Date.Value.ToString("MMMM");
                            (report.FindControl("date_vyd_y", true) as XRLabel).Text = adw_2.Doc_Date.Value.Year.ToString();
                        }
                        (report.FindControl("kem_vyd", true) as XRLabel).Text = adw_2.Doc_Kem_Vyd;
                        (report.FindControl("akt_num", true) as XRLabel).Text = adw_2.Akt_Num;
                        (report.FindControl("akt_org", true) as XRLabel).Text = adw_2.Akt_Org;
                        //akt_dat
                        if (adw_2.Akt_Date != null)
                        {
                            (report.FindControl("akt_date_d", true) as XRLabel).Text = adw_2.Akt_Date.Value.Day.ToString("d");
                            (report.FindControl("akt_date_m", true) as XRLabel).Text = adw_2.Akt_Date.Value.ToString("MMMM");
                            (report.FindControl("akt_date_y", true) as XRLabel).Text = adw_2.Akt_Date.Value.Year.ToString();
                        }
                        (report.FindControl("INN", true) as XRLabel).Text = adw_2.INN;
                        //FillDate
                        if (adw_2.DateFilling != null)
                        {
                            (report.FindControl("dateFilling_d", true) as XRLabel).Text = adw_2.DateFilling.Value.Day.ToString("d");
                            (report.FindControl("dateFilling_m", true) as XRLabel).Text = adw_2.DateFilling.Value.ToString("MMMM");
                            (report.FindControl("dateFilling_y", true) as XRLabel).Text = adw_2.DateFilling.Value.Year.ToString();
                        }
                        // The output folder is created on demand before export, since the export
                        // writes into it.
                        if (!Directory.Exists(pdfPath))
                        {
                            Directory.CreateDirectory(pdfPath);
                        }
                        // CreateDocument turns the label values set above into pages; it must run
                        // after all labels are filled.
                        report.CreateDocument();
                        XtraReport pg = report;
                        // Pages accumulate in the composite report across records.
                        compositeReport.Pages.AddRange(pg.Pages);
                        // Every pass exports to the same file, so the final file holds all pages
                        // gathered so far.
                        await compositeReport.ExportToPdfAsync(filePath);
                    }
                }

                //Ниже - открытие pdf файла сразу после создания
                if (OperatingSystem.IsWindows())
                {
                    // If the version string does not parse, winVersion stays 0 and the first
                    // branch is taken.
                    int.TryParse(new CheckOSVersion().Windows(), out int winVersion);
                    // Version 7 matches this branch, so the branch below only handles versions
                    // above 7.
                    if (winVersion <= 7)
                    {
                        if (File.Exists(pathpdf))
                        {
                            // UseShellExecute makes the OS open the file with whatever program is
                            // associated with .pdf.
                            Process.Start(new ProcessStartInfo(pathpdf) { UseShellExecute = true });
                        }
                        else
                        {
                            // Shown when the exported file is not on disk.
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok");
                        }
                    }
                    else if(winVersion >= 7){
                        // Newer Windows versions use the application's own PDF viewer dialog over
                        // the calling window.
                        _dialogService.ShowDialog_PDFViewer(_mainWindow, null ,pathpdf);
                    }

                }
                else if (OperatingSystem.IsLinux())
                {
                    // Linux always uses the built-in viewer dialog.
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
                }
                pdfPath = null;
            }
            catch (Exception ex)
            {
                // The entry has the form ClassName_MethodName_ExceptionMessage.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
    }
}
