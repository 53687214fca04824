/*
 * Builds the printable ADW1 form as a PDF for a staff member and then shows it. createReport looks
 * up the staff record by Transport.ID and fills the labels of an ADW1_Report from that record and
 * from its FormsADW_1 row. It renders the pages into a combined XtraReport and exports them to
 * ADW1.pdf under the application's Temp/Reports folder. It then opens the file either with the
 * system's default PDF program or with the dialog service's PDF viewer, depending on the platform
 * and the Windows version. OpenPDF returns the path that the last createReport call stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using ReactiveUI;
using PU.Models;
using PU.Services;
using PU.ViewModels;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Data;
using Avalonia.Styling;
using Avalonia.Media;
using Avalonia.Controls;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using PU.Classes;
using Avalonia;
using Avalonia.Platform;

using Avalonia.Controls.Selection;
using DynamicData;
using DevExpress.Docs;
using System.ComponentModel;
using DevExpress.XtraPrinting.Export.Web;
using System.Runtime.Versioning;
using System.Xml.Serialization;
using PU.Views.FormsADW_1.Report;

namespace PU.ViewModels
{
    /// <summary>
    /// Keeps one database context and one staff list for the life of the view model, so OpenPDF
    /// only has a path after createReport has run.
    /// </summary>
    public class ADW1_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public Insurer ins;
        public string pathpdf { get; set; }
        public FormsADW_1 ADW1_Data { get; set; }
        private string regNum { get; set; }
        /// <summary>
        /// Nothing in this class clears the list, so each createReport call appends one more entry,
        /// and the loop renders every entry added so far.
        /// </summary>
        public List<Staff> Staff_List = new List<Staff>();
        Logging log = new Logging();

        //ПЕРЕВОД В ДАТУ
        Dictionary<byte, string> months = new Dictionary<byte, string>() { { 1, "01 - январь" }, { 2, "02 - февраль" }, { 3, "03 - март" }, { 4, "04 - апрель" }, { 5, "05 - май" }, { 6, "06 - июнь" }, { 7, "07 - июль" }, { 8, "08 - август" }, { 9, "09 - сентябрь" }, { 10, "10 - октябрь" }, { 11, "11 - ноябрь" }, { 12, "12 - декабрь" } };

        /// <summary>
        /// A single context serves every query in this view model, including the document type
        /// lookup inside the loop.
        /// </summary>
        pu6Entities db = new pu6Entities();

        public ADW1_PrintViewModel()
        {
        }

        /// <summary>
        /// Returns null until createReport has stored the export path.
        /// </summary>
        public string OpenPDF()
        {
            return pathpdf;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or receive its errors. Every exception
        /// is caught and logged at the end, and control returns to the caller at the first awaited
        /// export.
        /// </summary>
        public async void createReport(Window _mainwindow)
        {
            try
            {
                _dialogService = new PU.Services.DialogService();
                var mainwindow = _mainwindow;
                // The PDF viewer is opened over the calling window.
                _mainWindow = _mainwindow;
                // Only the staff row whose ID equals Transport.ID is added on each call.
                Staff_List.Add(db.Staff.FirstOrDefault(x => x.ID == Transport.ID));

                //объединенный печатный документ
                string path = "";
                // Only Windows and Linux get a folder under the application base directory, and
                // the two branches differ only in the path separator.
                if (OperatingSystem.IsWindows())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "\\Temp\\Reports\\";
                }
                else if (OperatingSystem.IsLinux())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "/Temp/Reports/";
                }

                // Rep_Book collects the rendered pages of every staff entry and is disposed once
                // the loop ends.
                using (XtraReport Rep_Book = new XtraReport())
                {
                    string PathPDF = System.IO.Path.Combine(path, "ADW1.pdf");

                    ADW1_Report adw1 = new ADW1_Report();
                    pathpdf = PathPDF;
                    foreach (Staff staff in Staff_List)
                    {
                        // Takes the first form row for this staff member, or null. A null row
                        // leaves the address, document and act labels unset and makes the birth
                        // date come from Staff.DateBirth. In the sex label below, a value of 0
                        // prints М, any other value prints Ж, and a missing value prints nothing.
                        ADW1_Data = db.FormsADW_1.Where(x => x.StaffID == staff.ID).FirstOrDefault();

                        (adw1.FindControl("LN", true) as XRLabel).Text = staff.LastName;
                        (adw1.FindControl("FN", true) as XRLabel).Text = staff.FirstName;
                        (adw1.FindControl("MN", true) as XRLabel).Text = staff.MiddleName;
                        (adw1.FindControl("Sex", true) as XRLabel).Text = staff.Sex.HasValue ? staff.Sex.Value.ToString() == "0" ? "М" : "Ж" : "";

                        // Day, Russian month name and year each come from one of two sources, and
                        // they stay empty when neither source has a value.
                        string d = "", m = "", y = "";
                        if (ADW1_Data == null)
                        {
                            if (staff.DateBirth.HasValue)
                            {
                                // Pads the day to two digits, so 5 becomes 05.
                                d = staff.DateBirth.Value.Day.ToString().PadLeft(2, '0');
                                m = string.Format(new System.Globalization.CultureInfo("ru-RU"), "{0:MMMM}", staff.DateBirth.Value);
                                y = staff.DateBirth.Value.Year.ToString();
                            }
                        }
                        else
                        {
                            // Type_DateBirth 1 selects the separately stored day, month and year
                            // parts, any of which may be missing. For example, a month of 3 prints
                            // март, while a month outside 1 to 12, such as 13, prints as 13.
                            if (ADW1_Data.Type_DateBirth.HasValue && ADW1_Data.Type_DateBirth.Value == 1)
                            {
                                d = ADW1_Data.DateBirthDay_Os.HasValue ? ADW1_Data.DateBirthDay_Os.Value.ToString().PadLeft(2, '0') : "";
                                m = ADW1_Data.DateBirthMonth_Os >= 1 && ADW1_Data.DateBirthMonth_Os <= 12 ? new System.Globalization.CultureInfo("ru-RU").DateTimeFormat.GetMonthName(ADW1_Data.DateBirthMonth_Os.Value) : ADW1_Data.DateBirthMonth_Os?.ToString() ?? "";
                                y = ADW1_Data.DateBirthYear_Os.HasValue ? ADW1_Data.DateBirthYear_Os.Value.ToString() : "";
                            }
                            else if (staff.DateBirth.HasValue)
                            {
                                // Any other type uses the staff member's full birth date, in the
                                // same way as when no form row exists.
                                d = staff.DateBirth.Value.Day.ToString().PadLeft(2, '0');
                                m = string.Format(new System.Globalization.CultureInfo("ru-RU"), "{0:MMMM}", staff.DateBirth.Value);
                                y = staff.DateBirth.Value.Year.ToString();
                            }
                        }
                        (adw1.FindControl("date_birth_d", true) as XRLabel).Text = d;
                        (adw1.FindControl("date_birth_m", true) as XRLabel).Text = m;
                        (adw1.FindControl("date_birth_y", true) as XRLabel).Text = y;

                        // These fields exist only on the form row. The document name is the code
                        // of the matching DocumentTypes row when a type ID is set, and otherwise
                        // the free-text Doc_Name.
                        if (ADW1_Data != null)
                        {
                            (adw1.FindControl("punkt", true) as XRLabel).Text = ADW1_Data.Punkt;
                            (adw1.FindControl("distr", true) as XRLabel).Text = ADW1_Data.Distr;
                            (adw1.FindControl("region", true) as XRLabel).Text = ADW1_Data.Region;
                            (adw1.FindControl("country", true) as XRLabel).Text = ADW1_Data.Country;
                            (adw1.FindControl("citizenship", true) as XRLabel).Text = ADW1_Data.Citizenship;

                            (adw1.FindControl("reg_index", true) as XRLabel).Text = ADW1_Data.Reg_Index != null ? ADW1_Data.Reg_Index : "";
                            (adw1.FindControl("reg_addr", true) as XRLabel).Text = ADW1_Data.Reg_Addr;

                            (adw1.FindControl("fakt_index", true) as XRLabel).Text = ADW1_Data.Fakt_Index != null ? ADW1_Data.Fakt_Index : "";
                            (adw1.FindControl("fakt_addr", true) as XRLabel).Text = ADW1_Data.Fakt_Addr;

                            (adw1.FindControl("phone", true) as XRLabel).Text = ADW1_Data.Phone;
                            (adw1.FindControl("docname", true) as XRLabel).Text = ADW1_Data.Doc_Type_ID.HasValue ? db.DocumentTypes.Where(x => x.ID == ADW1_Data.Doc_Type_ID.Value).FirstOrDefault().Code : ADW1_Data.Doc_Name;
                            (adw1.FindControl("sernum", true) as XRLabel).Text = ADW1_Data.Ser_Lat + "-" + ADW1_Data.Ser_Rus + " № " + ADW1_Data.Doc_Num;
                            // Unlike the birth date, these dates take the month name from the
                            // current culture and print the day unpadded, so 5 stays 5.
                            if (ADW1_Data.Doc_Date.HasValue)
                            {
                                (adw1.FindControl("date_vyd_d", true) as XRLabel).Text = ADW1_Data.Doc_Date.Value.Day.ToString("d");
                                (adw1.FindControl("date_vyd_m", true) as XRLabel).Text = ADW1_Data.Doc_Date.Value.ToString("MMMM");
                                (adw1.FindControl("date_vyd_y", true) as XRLabel).Text = ADW1_Data.Doc_Date.Value.Year.ToString();
                            }
                            (adw1.FindControl("kem_vyd", true) as XRLabel).Text = ADW1_Data.Doc_Kem_Vyd;
                            (adw1.FindControl("akt_num", true) as XRLabel).Text = ADW1_Data.Akt_Num;
                            (adw1.FindControl("akt_org", true) as XRLabel).Text = ADW1_Data.Akt_Org;
                            (adw1.FindControl("INN", true) as XRLabel).Text = staff.INN;
                            if (ADW1_Data.Akt_Date.HasValue)
                            {
                                (adw1.FindControl("akt_date_d", true) as XRLabel).Text = ADW1_Data.Akt_Date.Value.Day.ToString("d");
                                (adw1.FindControl("akt_date_m", true) as XRLabel).Text = ADW1_Data.Akt_Date.Value.ToString("MMMM");
                                (adw1.FindControl("akt_date_y", true) as XRLabel).Text = ADW1_Data.Akt_Date.Value.Year.ToString();
                            }

                            if (ADW1_Data.DateFilling.HasValue)
                            {
                                (adw1.FindControl("dateFilling_d", true) as XRLabel).Text = ADW1_Data.DateFilling.Value.Day.ToString("d");
                                (adw1.FindControl("dateFilling_m", true) as XRLabel).Text = ADW1_Data.DateFilling.Value.ToString("MMMM");
                                (adw1.FindControl("dateFilling_y", true) as XRLabel).Text = ADW1_Data.DateFilling.Value.Year.ToString();
                            }
                        }
                        // Creates the folder before rendering so that the export has somewhere to
                        // write the file.
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }

                        // Renders the filled template and appends its pages to Rep_Book.
                        adw1.CreateDocument();
                        XtraReport _rep = (XtraReport)adw1;
                        Rep_Book.Pages.AddRange(_rep.Pages);
                        // The export runs inside the loop, so each pass rewrites ADW1.pdf with all
                        // pages collected so far, and the last pass leaves the complete set.
                        await Rep_Book.ExportToPdfAsync(PathPDF);
                    }
                }


                if (OperatingSystem.IsWindows())
                {
                    CheckOSVersion? osver = new CheckOSVersion();

                    // A version string that does not parse yields 0, which takes the first branch.
                    int.TryParse(osver.Windows(), out int ver);
                    // Windows 7 or lower opens the PDF with the shell's default program for that
                    // file type.
                    if (ver <= 7)
                    {
                        if (File.Exists(pathpdf))
                        {
                            ProcessStartInfo ppi = new ProcessStartInfo(pathpdf)
                            { UseShellExecute = true };
                            Process.Start(ppi);
                        }
                        else
                        {
                            // Shown when no exported file exists at pathpdf.
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok");
                        }
                    }
                    else if (ver >= 7)
                    {
                        // Later versions show the file in the application's own PDF viewer over
                        // the calling window.
                        _dialogService.ShowDialog_PDFViewer(mainwindow, null, pathpdf);
                    }
                }
                else if (OperatingSystem.IsLinux())
                {
                    // On Linux the built-in viewer is always used.
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
                }
            }
            catch (Exception ex)
            {
                // Logs the class name, the method name and the message joined by underscores, and
                // then swallows the error.
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
    }
}
