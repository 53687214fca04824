/*
 * Builds a printable PDF of an ADW-3 form for one staff member and opens it for viewing.
 * createReport loads the FormsADW_3 record whose ID matches Transport.ID, then fills the labels of
 * an ADW3_Report. For each blank field it falls back to the newest ADW-2 form, then an ADW-1 form,
 * and for a few fields the Staff row. The filled report is rendered and exported to
 * Temp/Reports/ADW3.pdf under the application folder, then shown by the OS or by the in-app viewer
 * depending on the platform. The export path is kept in pathpdf, which OpenPDF returns later, and
 * any exception is only logged.
 */
namespace PU.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Platform;
    using DevExpress.XtraReports.UI;
    using PU.Classes;
    using PU.Models;
    using PU.Services;
    using PU.Views.FormsADW_3.Report;

    /// <summary>
    /// createReport needs the calling window so dialogs can be parented to it, and it must run
    /// before OpenPDF returns a path.
    /// </summary>
    public class ADW3_PrintViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned inside createReport on each call rather than in the constructor, so it is null
        /// until the first report is built.
        /// </summary>
        private IDialogService _dialogService;

        private Window _mainWindow;

        /// <summary>
        /// Full path of the exported PDF, set by createReport before the export starts.
        /// </summary>
        public string pathpdf { get; set; }

        public FormsADW_3 ADW3_Data { get; set; }

        public Insurer ins;
#pragma warning disable SA1401
        /// <summary>
        /// createReport appends to this list and never clears it, so a second call on the same
        /// instance adds another record and the loop visits both.
        /// </summary>
        public List<FormsADW_3> ADW3_List = new List<FormsADW_3>();
#pragma warning restore SA1401

        private string regNum { get; set; }

        /// <summary>
        /// Used only by the catch block in createReport, which records type name, method name and
        /// exception message.
        /// </summary>
        private Logging log = new Logging();

        // Создаем словарь
        private Dictionary<byte, string> months = new Dictionary<byte, string>()
        {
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

        public ADW3_PrintViewModel()
        {
        }

        /// <summary>
        /// One context is created per view model, and every lookup in createReport (forms, staff,
        /// document types) runs through it.
        /// </summary>
        private pu6Entities db = new pu6Entities();

        #region Методы

        /// <summary>
        /// Returns the path stored by the last createReport call, or null if it has not run yet.
        /// </summary>
        public string OpenPDF()
        {
            return pathpdf;
        }

        /// <summary>
        /// All work runs inside one try block, so a failure at any step stops the rest, including
        /// opening the viewer, and leaves only a log entry.
        /// </summary>
        public void createReport(Window _mainwindow)
        {
            try
            {
                // A fresh DialogService is made on each call and kept in the field for the viewer
                // or error box opened at the end.
                _dialogService = new DialogService();
                // The PDF viewer is opened over the calling window.
                _mainWindow = _mainwindow;

                // If no record has this ID, FirstOrDefault adds null, and the loop's first read of
                // ad3.StaffID throws into the catch below.
                ADW3_List.Add(db.FormsADW_3.FirstOrDefault(x => x.ID == PU.Classes.Transport.ID));

                // On a platform that is neither Windows nor Linux this stays empty, and
                // Path.Combine then yields just the file name with no folder.
                string tempPath = string.Empty;

                if (OperatingSystem.IsWindows())
                {
                    // Both platform branches build the same folder under the application's base
                    // directory.
                    tempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                }
                else if (OperatingSystem.IsLinux())
                {
                    tempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                }

                // This outer report only collects rendered pages from the filled template so they
                // can be exported together; the using block disposes it after export.
                using (var xtraReport = new XtraReport())
                {
                    string pathPDF = Path.Combine(tempPath, "ADW3.pdf");
                    // A single template instance serves every record; each pass overwrites its
                    // labels before rendering.
                    ADW3_Report report = new ADW3_Report();

                    // The path is stored before any export, so OpenPDF returns it even if the
                    // export below fails.
                    pathpdf = pathPDF;

                    foreach (FormsADW_3 ad3 in ADW3_List)
                    {
                        Staff staff = null;

                        // First, unlike FirstOrDefault, throws when no Staff row matches, which
                        // ends the whole report through the catch.
                        staff = db.Staff.First(x => x.ID == ad3.StaffID);

                        // Ordering by descending ID picks the ADW-2 form with the highest ID for
                        // this person; ADW_2 stays null if none exists.
                        FormsADW_2 ADW_2 = db.FormsADW_2.OrderByDescending(x => x.ID).FirstOrDefault(x => x.StaffID == staff.ID);
                        // No ordering here, so whichever matching ADW-1 row the query returns
                        // first is used. The text fields below all chain ad3, ADW_2, ADW_1 and
                        // treat null or whitespace as missing; for example, a Phone of "  " in ad3
                        // falls through to ADW_2.Phone, and an empty string prints if all three
                        // are blank.
                        FormsADW_1 ADW_1 = db.FormsADW_1.FirstOrDefault(x => x.StaffID == staff.ID);

                        ((report.FindControl("LN", true) as XRLabel)).Text = staff.LastName;
                        ((report.FindControl("FN", true) as XRLabel)).Text = staff.FirstName;
                        ((report.FindControl("MN", true) as XRLabel)).Text = staff.MiddleName;

                        (report.FindControl("SNILS", true) as XRLabel).Text = !string.IsNullOrEmpty(staff.InsuranceNumber) ? Utils.ParseSNILS(staff.InsuranceNumber, (short?)(staff.ControlNumber ?? 100)) : string.Empty;
                        ((report.FindControl("Sex", true) as XRLabel)).Text = staff.Sex != null ? (staff.Sex == 0 ? "М" : "Ж") : "";

                        // День, месяц, год по умолчанию
                        string date_birth_d = "";
                        string date_birth_m = "";
                        string date_birth_y = "";

                        // Приоритет форм: ADW-3(1), ADW-2(2), ADW-1(3), Staff(4)
                        // ADW3 Данные дня рождения: полные (1) или по частям (2-частичные, 3-отсутствуют)
                        if (ad3.Type_DateBirth != null && ad3.Type_DateBirth == 1)
                        {
                            // A stored day of 5 prints as "05"; a null day leaves the label empty.
                            date_birth_d = (ad3.DateBirthDay_Os != null) ? ad3.DateBirthDay_Os.ToString().PadLeft(2, '0') : "";
                            // A month of 3 becomes the ru-RU month name, while an out-of-range
                            // value such as 13 prints as the raw number "13", and null gives an
                            // empty string.
                            date_birth_m = ad3.DateBirthMonth_Os >= 1 && ad3.DateBirthMonth_Os <= 12 ? CultureInfo.CreateSpecificCulture("ru-RU").DateTimeFormat.GetMonthName((int)ad3.DateBirthMonth_Os) : ad3.DateBirthMonth_Os?.ToString() ?? "";
                            date_birth_y = (ad3.DateBirthMonth_Os != null) ? ad3.DateBirthYear_Os.Value.ToString() : "";
                        }
                        // ADW2 Данные дня рождения: полные (1) или по частям (2-частичные, 3-отсутствуют)
                        else if (ADW_2 != null && ADW_2.Type_DateBirth != null && ADW_2.Type_DateBirth == 1)
                        {
                            // The null check on ADW_2 comes first because a person may have no
                            // ADW-2 form at all; the conversions match the ad3 branch.
                            date_birth_d = (ADW_2.DateBirthDay_Os != null) ? ADW_2.DateBirthDay_Os.ToString().PadLeft(2, '0') : "";
                            date_birth_m = ADW_2.DateBirthMonth_Os >= 1 && ADW_2.DateBirthMonth_Os <= 12 ? CultureInfo.CreateSpecificCulture("ru-RU").DateTimeFormat.GetMonthName((int)ADW_2.DateBirthMonth_Os) : ADW_2.DateBirthMonth_Os?.ToString() ?? "";
                            date_birth_y = (ADW_2.DateBirthMonth_Os != null) ? ADW_2.DateBirthYear_Os.Value.ToString() : "";
                        }
                        // ADW1 Данные дня рождения: полные (1) или по частям (2-частичные, 3-отсутствуют)
                        else if (ADW_1 != null && ADW_1.Type_DateBirth != null && ADW_1.Type_DateBirth == 1)
                        {
                            // Same conversions as the ad3 branch, used only when neither ad3 nor
                            // ADW_2 is marked with type 1.
                            date_birth_d = (ADW_1.DateBirthDay_Os != null) ? ADW_1.DateBirthDay_Os.ToString().PadLeft(2, '0') : "";
                            date_birth_m = ADW_1.DateBirthMonth_Os >= 1 && ADW_1.DateBirthMonth_Os <= 12 ? CultureInfo.CreateSpecificCulture("ru-RU").DateTimeFormat.GetMonthName((int)ADW_1.DateBirthMonth_Os) : ADW_1.DateBirthMonth_Os?.ToString() ?? "";
                            date_birth_y = (ADW_1.DateBirthMonth_Os != null) ? ADW_1.DateBirthYear_Os.Value.ToString() : "";
                        }
                        else if (staff.DateBirth != null)
                        {
                            // The Staff date is a full DateTime, so all three parts are always
                            // filled here; day 7 prints as "07".
                            date_birth_d = staff.DateBirth.Value.Day.ToString().PadLeft(2, '0');
                            // Formats only the month part of the date with the ru-RU culture to
                            // get its name.
                            date_birth_m = string.Format(CultureInfo.CreateSpecificCulture("ru-RU"), "{0:MMMM}", staff.DateBirth.Value);
                            date_birth_y = staff.DateBirth.Value.Year.ToString();
                        }

                        ((report.FindControl("date_birth_d", true) as XRLabel)).Text = date_birth_d;
                        ((report.FindControl("date_birth_m", true) as XRLabel)).Text = date_birth_m;
                        ((report.FindControl("date_birth_y", true) as XRLabel)).Text = date_birth_y;

                        ((report.FindControl("punkt", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Punkt) ? ad3?.Punkt : (!string.IsNullOrWhiteSpace(ADW_2?.Punkt) ? ADW_2?.Punkt : (!string.IsNullOrWhiteSpace(ADW_1?.Punkt) ? ADW_1?.Punkt : "")));
                        ((report.FindControl("distr", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Distr) ? ad3?.Distr : (!string.IsNullOrWhiteSpace(ADW_2?.Distr) ? ADW_2?.Distr : (!string.IsNullOrWhiteSpace(ADW_1?.Distr) ? ADW_1?.Distr : "")));
                        ((report.FindControl("region", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Region) ? ad3?.Region : (!string.IsNullOrWhiteSpace(ADW_2?.Region) ? ADW_2?.Region : (!string.IsNullOrWhiteSpace(ADW_1?.Region) ? ADW_1?.Region : "")));
                        ((report.FindControl("country", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Country) ? ad3?.Country : (!string.IsNullOrWhiteSpace(ADW_2?.Country) ? ADW_2?.Country : (!string.IsNullOrWhiteSpace(ADW_1?.Country) ? ADW_1?.Country : "")));
                        ((report.FindControl("citizenship", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Citizenship) ? ad3?.Citizenship : (!string.IsNullOrWhiteSpace(ADW_2?.Citizenship) ? ADW_2?.Citizenship : (!string.IsNullOrWhiteSpace(ADW_1?.Citizenship) ? ADW_1?.Citizenship : "")));

                        ((report.FindControl("reg_index", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Reg_Index) ? ad3?.Reg_Index : (!string.IsNullOrWhiteSpace(ADW_2?.Reg_Index) ? ADW_2?.Reg_Index : (!string.IsNullOrWhiteSpace(ADW_1?.Reg_Index) ? ADW_1?.Reg_Index : "")));
                        ((report.FindControl("reg_addr", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Reg_Addr) ? ad3?.Reg_Addr : (!string.IsNullOrWhiteSpace(ADW_2?.Reg_Addr) ? ADW_2?.Reg_Addr : (!string.IsNullOrWhiteSpace(ADW_1?.Reg_Addr) ? ADW_1?.Reg_Addr : "")));

                        ((report.FindControl("fakt_index", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Fakt_Index) ? ad3?.Fakt_Index : (!string.IsNullOrWhiteSpace(ADW_2?.Fakt_Index) ? ADW_2?.Fakt_Index : (!string.IsNullOrWhiteSpace(ADW_1?.Fakt_Index) ? ADW_1?.Fakt_Index : "")));
                        ((report.FindControl("fakt_addr", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Fakt_Addr) ? ad3?.Fakt_Addr : (!string.IsNullOrWhiteSpace(ADW_2?.Fakt_Addr) ? ADW_2?.Fakt_Addr : (!string.IsNullOrWhiteSpace(ADW_1?.Fakt_Addr) ? ADW_1?.Fakt_Addr : "")));

                        ((report.FindControl("phone", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Phone) ? ad3?.Phone : (!string.IsNullOrWhiteSpace(ADW_2?.Phone) ? ADW_2?.Phone : (!string.IsNullOrWhiteSpace(ADW_1?.Phone) ? ADW_1?.Phone : "")));

                        (report.FindControl("docname", true) as XRLabel).Text = ad3?.Doc_Type_ID != null ? db.DocumentTypes.FirstOrDefault(x => x.ID == ad3.Doc_Type_ID).Code : (string.IsNullOrWhiteSpace(ad3?.Doc_Name) ? (ADW_2?.Doc_Type_ID != null ? db.DocumentTypes.FirstOrDefault(x => x.ID == ADW_2.Doc_Type_ID).Code : (string.IsNullOrWhiteSpace(ADW_2?.Doc_Name) ? (ADW_1?.Doc_Type_ID != null ? db.DocumentTypes.FirstOrDefault(x => x.ID == ADW_1.Doc_Type_ID).Code : (string.IsNullOrWhiteSpace(ADW_1?.Doc_Name) ? "" : ADW_1.Doc_Name)) : ADW_2?.Doc_Name)) : ad3?.Doc_Name);

                        (report.FindControl("sernum", true) as XRLabel).Text = ad3 != null && !string.IsNullOrWhiteSpace(ad3.Doc_Num) ? ad3.Ser_Lat + "-" + ad3.Ser_Rus + " № " + ad3.Doc_Num : (ADW_2 != null && !string.IsNullOrWhiteSpace(ADW_2.Doc_Num) ? ADW_2.Ser_Lat + "-" + ADW_2.Ser_Rus + " № " + ADW_2.Doc_Num : (ADW_1 != null ? ADW_1.Ser_Lat + "-" + ADW_1.Ser_Rus + " № " + ADW_1.Doc_Num : ""));

                        // Unlike the birth date, the day here is not padded (day 5 prints "5"),
                        // and the month name follows the current culture rather than ru-RU. If no
                        // form has a date, these labels are emptied.
                        if (ad3.Doc_Date != null)
                        {
                            (report.FindControl("date_vyd_d", true) as XRLabel).Text = ad3.Doc_Date.Value.Day.ToString("d");
                            (report.FindControl("date_vyd_m", true) as XRLabel).Text = ad3.Doc_Date.Value.ToString("MMMM");
                            (report.FindControl("date_vyd_y", true) as XRLabel).Text = ad3.Doc_Date.Value.Year.ToString();
                        }
                        else if (ADW_2 != null && ADW_2.Doc_Date != null)
                        {
                            (report.FindControl("date_vyd_d", true) as XRLabel).Text = ADW_2.Doc_Date.Value.Day.ToString("d");
                            (report.FindControl("date_vyd_m", true) as XRLabel).Text = ADW_2.Doc_Date.Value.ToString("MMMM");
                            (report.FindControl("date_vyd_y", true) as XRLabel).Text = ADW_2.Doc_Date.Value.Year.ToString();
                        }
                        else if (ADW_1 != null && ADW_1.Doc_Date != null)
                        {
                            (report.FindControl("date_vyd_d", true) as XRLabel).Text = ADW_1.Doc_Date.Value.Day.ToString("d");
                            (report.FindControl("date_vyd_m", true) as XRLabel).Text = ADW_1.Doc_Date.Value.ToString("MMMM");
                            (report.FindControl("date_vyd_y", true) as XRLabel).Text = ADW_1.Doc_Date.Value.Year.ToString();
                        }
                        else
                        {
                            (report.FindControl("date_vyd_d", true) as XRLabel).Text = "";
                            (report.FindControl("date_vyd_m", true) as XRLabel).Text = "";
                            (report.FindControl("date_vyd_y", true) as XRLabel).Text = "";
                        }

                        ((report.FindControl("kem_vyd", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Doc_Kem_Vyd) ? ad3?.Doc_Kem_Vyd : (!string.IsNullOrWhiteSpace(ADW_2?.Doc_Kem_Vyd) ? ADW_2?.Doc_Kem_Vyd : (!string.IsNullOrWhiteSpace(ADW_1?.Doc_Kem_Vyd) ? ADW_1?.Doc_Kem_Vyd : "")));
                        ((report.FindControl("akt_num", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Akt_Num) ? ad3?.Akt_Num : (!string.IsNullOrWhiteSpace(ADW_2?.Akt_Num) ? ADW_2?.Akt_Num : (!string.IsNullOrWhiteSpace(ADW_1?.Akt_Num) ? ADW_1?.Akt_Num : "")));

                        // Same ad3, ADW_2, ADW_1 order as the issue date. ad3 itself is known to
                        // be non-null here because ad3.StaffID was already read.
                        if (ad3.Akt_Date != null)
                        {
                            (report.FindControl("akt_date_d", true) as XRLabel).Text = ad3.Akt_Date.Value.Day.ToString("d");
                            (report.FindControl("akt_date_m", true) as XRLabel).Text = ad3.Akt_Date.Value.ToString("MMMM");
                            (report.FindControl("akt_date_y", true) as XRLabel).Text = ad3.Akt_Date.Value.Year.ToString();
                        }
                        else if (ADW_2 != null && ADW_2.Akt_Date != null)
                        {
                            (report.FindControl("akt_date_d", true) as XRLabel).Text = ADW_2.Akt_Date.Value.Day.ToString("d");
                            (report.FindControl("akt_date_m", true) as XRLabel).Text = ADW_2.Akt_Date.Value.ToString("MMMM");
                            (report.FindControl("akt_date_y", true) as XRLabel).Text = ADW_2.Akt_Date.Value.Year.ToString();
                        }
                        else if (ADW_1 != null && ADW_1.Akt_Date != null)
                        {
                            (report.FindControl("akt_date_d", true) as XRLabel).Text = ADW_1.Akt_Date.Value.Day.ToString("d");
                            (report.FindControl("akt_date_m", true) as XRLabel).Text = ADW_1.Akt_Date.Value.ToString("MMMM");
                            (report.FindControl("akt_date_y", true) as XRLabel).Text = ADW_1.Akt_Date.Value.Year.ToString();
                        }
                        else
                        {
                            (report.FindControl("akt_date_d", true) as XRLabel).Text = "";
                            (report.FindControl("akt_date_m", true) as XRLabel).Text = "";
                            (report.FindControl("akt_date_y", true) as XRLabel).Text = "";
                        }

                        ((report.FindControl("akt_org", true) as XRLabel)).Text = (!string.IsNullOrWhiteSpace(ad3?.Akt_Org) ? ad3?.Akt_Org : (!string.IsNullOrWhiteSpace(ADW_2?.Akt_Org) ? ADW_2?.Akt_Org : (!string.IsNullOrWhiteSpace(ADW_1?.Akt_Org) ? ADW_1?.Akt_Org : "")));
                        ((report.FindControl("INN", true) as XRLabel)).Text = (ADW_2 != null && !string.IsNullOrWhiteSpace(ADW_2.INN) ? ADW_2.INN : staff != null && !string.IsNullOrWhiteSpace(staff.INN) ? staff.INN : string.Empty);

                        // There is no fallback to the older forms here; a null DateFilling empties
                        // these labels.
                        if (ad3.DateFilling != null)
                        {
                            (report.FindControl("dateFilling_d", true) as XRLabel).Text = ad3.DateFilling.Value.Day.ToString("d");
                            (report.FindControl("dateFilling_m", true) as XRLabel).Text = ad3.DateFilling.Value.ToString("MMMM");
                            (report.FindControl("dateFilling_y", true) as XRLabel).Text = ad3.DateFilling.Value.Year.ToString();
                        }
                        else
                        {
                            (report.FindControl("dateFilling_d", true) as XRLabel).Text = "";
                            (report.FindControl("dateFilling_m", true) as XRLabel).Text = "";
                            (report.FindControl("dateFilling_y", true) as XRLabel).Text = "";
                        }

                        (report.FindControl("label14", true) as XRLabel).Text = !string.IsNullOrEmpty(staff.InsuranceNumber) ? Utils.ParseSNILS(staff.InsuranceNumber, (short?)(staff.ControlNumber ?? 100)) : string.Empty;

                        // Checked inside the loop just before export, so the folder exists by the
                        // time the first record is written.
                        if (!Directory.Exists(tempPath))
                        {
                            Directory.CreateDirectory(tempPath);
                        }

                        // CreateDocument renders the template with the label values set above, so
                        // every label must be filled before this call.
                        report.CreateDocument();
                        XtraReport cRpt = report;
                        // The rendered pages are appended to the outer report, so it accumulates
                        // one set of pages per record in the list.
                        xtraReport.Pages.AddRange(cRpt.Pages);
                        // Each pass exports all pages gathered so far to the same path, so the
                        // file left after the last pass holds every record.
                        xtraReport.ExportToPdf(pathPDF);
                    }
                }

                // Viewing depends on the platform: older Windows hands the file to the OS, while
                // newer Windows and Linux use the in-app viewer.
                if (OperatingSystem.IsWindows())
                {
                    // If the version text does not parse, TryParse leaves win_version at 0, which
                    // falls into the first branch below.
                    int.TryParse(new CheckOSVersion().Windows(), out int win_version);

                    // Version 7 and below, including the 0 from a failed parse, open the file
                    // outside the app, so only versions above 7 reach the viewer branch.
                    if (win_version <= 7)
                    {
                        // An error box is shown instead of launching when the exported file is not
                        // on disk.
                        if (File.Exists(pathpdf))
                        {
                            // UseShellExecute is needed so the OS opens the PDF with whatever
                            // program is registered for the file type instead of trying to run it.
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(pathpdf) { UseShellExecute = true });
                        }
                        else
                        {
                            // The message box is parented to the window passed into createReport.
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok", null);
                        }
                    }
                    else if (win_version >= 7)
                    {
                        // Passes the stored path straight to the viewer dialog without checking
                        // that the file exists.
                        _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
                    }
                }
                else if (OperatingSystem.IsLinux())
                {
                    // On Linux the viewer is always used, with no file existence check.
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed after logging, so callers get no signal that the PDF
                // was not built or shown.
                this.log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        #endregion
    }
}
