/*
 * Builds a PDF printout of an SZV-TD 2020 form and opens it for viewing. createReport loads the
 * form selected by Classes.Transport.ID, with its staff and their events, and the insurer selected
 * by Options.InsID. For each chosen staff record it fills a fresh report template with the
 * insurer, optional assignee, person and event rows, renders it, and appends its pages to one
 * combined book. The book is exported to a per-registration-number file under the application's
 * Temp/Reports/Report folder, then opened through the shell or an in-app viewer depending on
 * platform. The private helpers turn event fields into the multi-line text of individual table
 * columns.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using WindowStartupLocation = Avalonia.Controls.WindowStartupLocation;
using System.IO.Compression;
using PU.Views.FormsSZV_TD;
using PU.Views.FormsSZV_TD.Report;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    /// <summary>
    /// View model behind the SZV-TD print action: set `one` (and the Transport IDs) before calling
    /// createReport, which does all loading, rendering, export and display in one pass.
    /// </summary>
    public class SZV_TD_PrintViewModel : ViewModelBase
    {
        /// <summary>
        /// Created inside createReport rather than in the constructor, so it stays null until a
        /// report has been requested.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Owner window handed to every dialog that createReport opens.
        /// </summary>
        private Window _mainWindow;
        public string pathpdf { get; set; }
        public XtraReport report { get; set; }
        public Insurer ins;
        /// <summary>
        /// When true, createReport prints only the staff record whose ID equals
        /// Classes.Transport.TrasnportID; when false it prints every staff record on the form.
        /// </summary>
        public bool one { get; set; }
        /// <summary>
        /// Filled by createReport with the form and its eagerly loaded staff and events, and
        /// replaced on each call.
        /// </summary>
        public FormsSZV_TD_2020 SZV_TD { get; set; }
        /// <summary>
        /// Parsed once per createReport call and reused both in the output file name and on the
        /// report's regNum label.
        /// </summary>
        private string regNum { get; set; }
        public List<FormsSZV_DSO_Staff> DSOStaff = new List<FormsSZV_DSO_Staff>();
        /// <summary>
        /// Receives the message of any exception caught in createReport.
        /// </summary>
        private Logging log = new Logging();

        private Dictionary<byte, string> months = new Dictionary<byte, string>
        {
            { 01, "01 - январь"},
            { 02, "02 - февраль"},
            { 03, "03 - март"},
            { 04, "04 - апрель"},
            { 05, "05 - май"},
            { 06, "06 - июнь"},
            { 07, "07 - июль"},
            { 08, "08 - август"},
            { 09, "09 - сентябрь"},
            { 10, "10 - октябрь"},
            { 11, "11 - ноябрь"},
            { 12, "12 - декабрь"},
        };
        /// <summary>
        /// One database context kept for the view model's lifetime; createReport queries it for the
        /// form, the insurer, the assignee and each event's type name.
        /// </summary>
        private pu6Entities db = new pu6Entities();

        /// <summary>
        /// Only stores the owner window; no data is read until createReport runs.
        /// </summary>
        public SZV_TD_PrintViewModel(Window window)
        {
            _mainWindow = window;
        }
        /// <summary>
        /// async void, so callers cannot await it or see its exceptions; every failure inside ends
        /// in the catch at the bottom and is only logged, with no message shown to the user.
        /// </summary>
        public async void createReport()
        {
            try
            {
                _dialogService = new DialogService();

                // Eager loading pulls Staff and each event's type in one query so the loops below
                // can read them. If no form has the ID, SZV_TD is null and the first member access
                // throws into the catch.
                SZV_TD = db.FormsSZV_TD_2020.Where(x => x.ID == Classes.Transport.ID).Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.Staff).Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents).FirstOrDefault();


                ins = db.Insurer.Where(x => x.ID == Options.InsID).FirstOrDefault();
                
                // The parsed number is used both in the file name below and on the report label.
                regNum = Utils.ParseRegNum(ins.RegNum);


                // Stays empty on platforms other than Linux and Windows. For example, regNum "R"
                // on Linux gives BaseDirectory + "Temp/Reports/Report/СЗВ-ТД_R.pdf", so each call
                // for the same insurer writes over the same file.
                string path = "";
                if (OperatingSystem.IsLinux())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/Report/СЗВ-ТД_" + regNum + ".pdf";
                }
                else if (OperatingSystem.IsWindows())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Temp\\Reports\\Report\\СЗВ-ТД_" + regNum + ".pdf";
                }
                List<FormsSZV_TD_2020_Staff> toAdd = new List<FormsSZV_TD_2020_Staff>();
                // Chooses between every staff record and only the one matching
                // Transport.TrasnportID; a non-matching ID leaves toAdd empty and the book gets no
                // pages.
                if (!one)
                {
                    toAdd = SZV_TD.FormsSZV_TD_2020_Staff.ToList();
                }
                else toAdd = SZV_TD.FormsSZV_TD_2020_Staff.Where(x => x.ID == Classes.Transport.TrasnportID).ToList();

                // Acts only as a container: each staff report's rendered pages are added to it,
                // and it is disposed once the PDF is written.
                using (XtraReport Book = new XtraReport())
                {

                    foreach (var item in toAdd)
                    {
                        // A new template instance for each staff record, so event rows added to
                        // its table4 do not carry over from one person to the next.
                        var report = new SZV_TD_Rep_New();

                        (report.FindControl("regNum", true) as XRLabel).Text = regNum;
                        (report.FindControl("nameShort", true) as XRLabel).Text = ins.Name;
                        (report.FindControl("INN", true) as XRLabel).Text = ins.INN;
                        (report.FindControl("KPP", true) as XRLabel).Text = ins.KPP;
                        // The assignee block is filled only when the form names an assignee, and
                        // it is re-queried for each staff record; otherwise those labels keep
                        // their template text.
                        if (SZV_TD.AssigneeID != null)
                        {
                            var childIns = db.Insurer.Where(x => x.ID == SZV_TD.AssigneeID).FirstOrDefault();
                            var regNumChild = Utils.ParseRegNum(childIns.RegNum);
                            (report.FindControl("regNumChild", true) as XRLabel).Text = regNumChild;
                            (report.FindControl("nameShortChild", true) as XRLabel).Text = childIns.Name;
                            (report.FindControl("INNChild", true) as XRLabel).Text = childIns.INN;
                            (report.FindControl("KPPChild", true) as XRLabel).Text = childIns.KPP;
                        }
                        (report.FindControl("lastName", true) as XRLabel).Text = item.Staff.LastName;
                        (report.FindControl("firstName", true) as XRLabel).Text = item.Staff.FirstName;
                        (report.FindControl("middleName", true) as XRLabel).Text = item.Staff.MiddleName;
                        (report.FindControl("dateBirth", true) as XRLabel).Text = item.Staff.DateBirth == null ? "" : item.Staff.DateBirth.Value.ToString("dd.MM.yyyy");
                        (report.FindControl("SNILS", true) as XRLabel).Text = Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber == null ? (short?)null : (short)item.Staff.ControlNumber);

                        (report.FindControl("ZayavOProdoljDate", true) as XRLabel).Text = item.ZayavOProdoljDate == null ? "" : item.ZayavOProdoljDate.Value.ToString("dd.MM.yyyy");
                        (report.FindControl("ZayavOPredostDate", true) as XRLabel).Text = item.ZayavOPredostDate == null ? "" : item.ZayavOPredostDate.Value.ToString("dd.MM.yyyy");
                        // A mark appears only for state value 2: "X" for 2, empty for any other
                        // value or for null.
                        string ZayavOProdoljState = "";
                        string ZayavOPredostState = "";

                        if (item.ZayavOProdoljState != null)
                        {
                            if (item.ZayavOProdoljState == 2)
                            {
                                ZayavOProdoljState = "X";
                            }
                            else ZayavOProdoljState = "";
                        }

                        if (item.ZayavOPredostState != null)
                        {
                            if (item.ZayavOPredostState == 2)
                            {
                                ZayavOPredostState = "X";
                            }
                            else ZayavOPredostState = "";
                        }

                        (report.FindControl("ZayavOProdoljState", true) as XRLabel).Text = item.ZayavOProdoljState != null ? ZayavOProdoljState : "";
                        (report.FindControl("ZayavOPredostState", true) as XRLabel).Text = item.ZayavOPredostState != null ? ZayavOPredostState : "";

                        // Event numbering restarts at 1 for each staff record and follows the
                        // order of the loaded event collection.
                        int i = 1;
                        foreach (var item2 in item.FormsSZV_TD_2020_Staff_Events)
                        {
                            // Row 3 of table4 is the layout template: its cell count decides how
                            // many cells each new row gets, and its widths are copied so added
                            // rows line up with the columns. The table needs at least four rows.
                            var table = report.FindControl("table4", true) as XRTable;
                            XRTableRow xtr = new XRTableRow();
                            XRTableRow xtr1 = table.Rows[3];
                            // Collects the formatted values for one event. Formatting the date as
                            // dd.MM.yyyy and parsing it back drops the time of day. TrudFunction
                            // is blank for event types 9 and 10, PrichUvoln is blank for type 10,
                            // and the type name comes from a separate query per event.
                            var seblock = new StaffEventGridViewModel
                            {
                                Number = i,
                                DateOfEvent = DateTime.Parse(item2.DateOfEvent.ToString("dd.MM.yyyy")),
                                Svedenia = db.FormsSZV_TD_2020_TypesOfEvents.Where(x => x.ID == item2.TypesOfEvents_ID).FirstOrDefault().Name,
                                TrudFunction = item2.TypesOfEvents_ID == 9 || item2.TypesOfEvents_ID == 10 ? "" : TrudFunctionToString(item2),
                                KodVypFunction = (item2.DictionaryGPH == null ? (!string.IsNullOrWhiteSpace(item2.KodVypFunc) ? item2.KodVypFunc + " " : "") : item2.DictionaryGPH.Code + " ") + (string.IsNullOrEmpty(item2.KodVypFuncOKZ) ? item2.KodVypFunc : item2.KodVypFuncOKZ),
                                PrichUvoln = item2.TypesOfEvents_ID == 10 ? "" : $"{(item2.DictionaryReasonFired != null ? "Код: " + item2.DictionaryReasonFired.Code + " " : "")}{(!string.IsNullOrEmpty(item2.Prichina) ? "Причина: " + item2.Prichina : "")}{PrichUvolnToString(item2)}",
                                OsnNameFull = OsnNameToString(item2),
                                OsnName = item2.OsnName1 + (string.IsNullOrEmpty(item2.OsnName2) ? "" : "\r\n\r\n" + item2.OsnName2),
                                OsnDate = item2.OsnDate1 == null ? "" : item2.OsnDate1.Value.ToShortDateString() + (string.IsNullOrEmpty(item2.OsnName2) ? "" : "\r\n\r\n" + (item2.OsnDate2 == null ? "" : item2.OsnDate2.Value.ToShortDateString())),
                                OsnNumber = (!string.IsNullOrEmpty(item2.OsnNum1) ? "№" + item2.OsnNum1.Trim() : "") + (!string.IsNullOrEmpty(item2.OsnSer1) ? " Серия: " + item2.OsnSer1.Trim() : "") + (string.IsNullOrEmpty(item2.OsnName2) ? "" : ("\r\n\r\n№ " + item2.OsnNum2?.Trim() + (!string.IsNullOrEmpty(item2.OsnSer2) ? " Серия: " + item2.OsnSer2.Trim() : ""))),
                                PriznakOtmeni = item2.Annuled == null || !item2.Annuled.Value ? "" : "X" + (item2.AnnuleDate == null ? "" : ("\r\n" + item2.AnnuleDate.Value.ToShortDateString())),
                                NorthRegion = item2.NorthRegion

                            };
                            // Advances the row number only after it has been copied into seblock.
                            i++;
                            // Num, Num2, OsnNumber and OsnNum2 build the date and number columns.
                            // The second basis is added only when OsnName2 is non-empty, after a
                            // blank line. Example: OsnNum1 " 12 " and OsnSer1 "А" give "№12 Серия:
                            // А".
                            var Num = item2.OsnDate1 == null ? "" : item2.OsnDate1.Value.ToShortDateString();
                            var Num2 = string.IsNullOrEmpty(item2.OsnName2) ? "" : "\r\n\r\n" + (item2.OsnDate2 == null ? "" : item2.OsnDate2.Value.ToShortDateString());
                            var OsnNumber = (!string.IsNullOrEmpty(item2.OsnNum1) ? "№" + item2.OsnNum1.Trim() : "") + (!string.IsNullOrEmpty(item2.OsnSer1) ? " Серия: " + item2.OsnSer1.Trim() : "");
                            var OsnNum2 = (string.IsNullOrEmpty(item2.OsnName2) ? "" : ("\r\n\r\n№ " + item2.OsnNum2?.Trim() + (!string.IsNullOrEmpty(item2.OsnSer2) ? " Серия: " + item2.OsnSer2.Trim() : "")));
                            // Builds one new cell per template cell; indices 0 to 10 get column
                            // text, and any cell past 10 stays empty but still gets the styling
                            // below.
                            for (int s = 0; s < xtr1.Cells.Count; s++)
                            {
                                var xtc = new XRTableCell();
                                switch (s)
                                {
                                    case 0:
                                        xtc.Text = seblock.Number.ToString();
                                        break;
                                    case 1:
                                        xtc.Text = seblock.DateOfEvent.ToString("dd.MM.yyyy");
                                        break;
                                    case 2:
                                        xtc.Text = seblock.Svedenia;
                                        break;
                                    case 3:
                                        xtc.Text = seblock.NorthRegion;
                                        break;
                                    case 4:
                                        xtc.Text = seblock.TrudFunction;
                                        break;
                                    case 5:
                                        xtc.Text = item2.KodVypFuncOKZ;
                                        break;
                                    case 6:
                                        xtc.Text = seblock.PrichUvoln;
                                        break;
                                    case 7:
                                        xtc.Text = item2.OsnName1 + "\n" + item2.OsnName2;
                                        break;
                                    case 8:
                                        xtc.Text = Num + Num2;
                                        break;
                                    case 9:
                                        xtc.Text = OsnNumber + OsnNum2;
                                        break;
                                    case 10:
                                        // Annulled events show a mark, with the annulment date on
                                        // the next line when one is set; unannulled or null gives
                                        // an empty cell.
                                        xtc.Text = item2.Annuled == null || !item2.Annuled.Value ? "" : "Х" + (item2.AnnuleDate == null ? "" : ("\r\n" + item2.AnnuleDate.Value.ToShortDateString()));
                                        break;

                                }
                                // Full borders, a copied width, centred 6pt Arial and multiline
                                // text make the added rows match the printed grid. CanShrink lets
                                // short rows collapse in height.
                                xtc.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
                                xtc.WidthF = xtr1.Cells[s].WidthF;
                                xtc.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                xtc.Font = new System.Drawing.Font("Arial", 6);
                                xtc.Multiline = true;
                                xtc.CanShrink = true;
                                xtr.Cells.Add(xtc);
                            }
                            xtr.CanShrink = true;
                            // Rows are appended after the template rows, so each event lands below
                            // the header in loop order.
                            table.Rows.Add(xtr);
                        }


                        (report.FindControl("ConfirmDolgn", true) as XRLabel).Text = SZV_TD.ConfirmDolgn;
                        (report.FindControl("ConfirmFIO", true) as XRLabel).Text = $"{SZV_TD.ConfirmLastName} {SZV_TD.ConfirmFirstName} {SZV_TD.ConfirmMiddleName}";
                        (report.FindControl("DateFilling", true) as XRLabel).Text = SZV_TD.DateFilling.ToString("dd.MM.yyyy");
                        // Rendering must happen before the pages are copied; without it
                        // report.Pages would have nothing to add to the book.
                        report.CreateDocument();
                        Book.Pages.AddRange(report.Pages);

                    }

                    // Exported once, after all staff pages are collected, so several people end up
                    // in a single PDF.
                    await Book.ExportToPdfAsync(path);
                }
                // The Windows version string is parsed to an int, and a failed parse leaves 0. A
                // value of 7 or less opens the file with the shell; a greater value uses the
                // in-app viewer. Linux always uses the viewer.
                if (OperatingSystem.IsWindows())
                {
                    CheckOSVersion gg = new CheckOSVersion();
                    int.TryParse(gg.Windows(), out int res);
                    if (res <= 7)
                    {
                        if (System.IO.File.Exists(path))
                        {
                            // UseShellExecute lets the operating system pick the program
                            // associated with .pdf files; the existence check covers a failed
                            // export that left no file at the path.
                            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                        }
                        else _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok");
                    }
                    else if (res >= 7)
                    {
                        // Shows the exported file in the application's own PDF viewer dialog.
                        _dialogService.ShowDialog_PDFViewer(_mainWindow, null, path);
                    };
                }
                else if (OperatingSystem.IsLinux()) { _dialogService.ShowDialog_PDFViewer(_mainWindow, null, path); return; }
            }
            catch (Exception ex)
            {
                // The entry has the form ClassName_MethodName_ExceptionMessage.
                log.LogError($"{this.GetType().Name}_{System.Reflection.MethodBase.GetCurrentMethod().Name}_{ex.Message}");
            }
        }
        /// <summary>
        /// Builds the legal-basis suffix of the dismissal column in one of two modes. If Statya or
        /// Punkt is set, it writes the labour-code form: Statya "81" with Punkt "3" gives
        /// "\r\nСтатья 81Пункт 3 Трудового кодекса РФ". If only Punkt is set, nothing is added and
        /// the result is empty.
        /// </summary>
        private string PrichUvolnToString(FormsSZV_TD_2020_Staff_Events item)
        {

            var StatPunkt = (!string.IsNullOrEmpty(item.Statya) || !string.IsNullOrEmpty(item.Punkt));

            var list = new List<string>();
            var str = "";
            if (StatPunkt)
            {
                if (!string.IsNullOrEmpty(item.Statya))
                {
                    list.Add("\r\nСтатья " + item.Statya.Trim());
                    if (!string.IsNullOrEmpty(item.Punkt))
                    {
                        list.Add("Пункт " + item.Punkt.Trim() + " Трудового кодекса РФ");
                    }
                    else
                    {
                        list.Add(" Трудового кодекса РФ");
                    }
                }
                str = string.Join("", list);
            }
            else
            {
                // OsnUvolName is used only when there is no dictionary reason, since the caller
                // already prints the dictionary code ahead of this text.
                if (item.DictionaryReasonFired == null && !string.IsNullOrEmpty(item.OsnUvolName))
                {
                    list.Add(item.OsnUvolName.Trim());
                }
                if (!string.IsNullOrEmpty(item.OsnUvolStartya))
                {
                    list.Add("Статья " + item.OsnUvolStartya.Trim());
                }
                if (!string.IsNullOrEmpty(item.OsnUvolChyast))
                {
                    list.Add("Часть " + item.OsnUvolChyast.Trim());
                }
                if (!string.IsNullOrEmpty(item.OsnUvolPunkt))
                {
                    list.Add("Пункт " + item.OsnUvolPunkt.Trim());
                }
                if (!string.IsNullOrEmpty(item.OsnUvolPodPunkt))
                {
                    list.Add("Подпункт " + item.OsnUvolPodPunkt.Trim());
                }
                if (!string.IsNullOrEmpty(item.OsnUvolParagraph))
                {
                    list.Add("Абзац " + item.OsnUvolParagraph.Trim());
                }
                // The parts are reversed before joining, so the most specific comes first.
                // Example: OsnUvolStartya "77" and OsnUvolPunkt "1" give "\r\nПункт 1,Статья 77".
                // If no part is set, the result is empty.
                if (list.Count > 0)
                {
                    list.Reverse();
                    str = "\r\n" + string.Join(",", list);
                }
            }

            return str;
        }
        /// <summary>
        /// Joins each non-empty job field (position, work type, department, details, part-time
        /// flag, start and end dates) into one value per line, skipping missing ones. Sovmestitel
        /// prints only for "0" (НЕТ) or "1" (ДА), and the dates use the current culture's short
        /// format.
        /// </summary>
        private string TrudFunctionToString(FormsSZV_TD_2020_Staff_Events item)
        {
            var list = new List<string>();
            if (!string.IsNullOrEmpty(item.Dolgn))
            {
                list.Add(item.Dolgn);
            }
            if (!string.IsNullOrEmpty(item.VydPoruchRaboty))
            {
                list.Add(item.VydPoruchRaboty);
            }
            if (!string.IsNullOrEmpty(item.Department))
            {
                list.Add(item.Department);
            }
            if (!string.IsNullOrEmpty(item.Svedenia))
            {
                list.Add(item.Svedenia);
            }
            if (item.Sovmestitel != null)
            {
                if (item.Sovmestitel == "0")
                {
                    list.Add("Совместитель: НЕТ");
                }
                else if (item.Sovmestitel == "1")
                {
                    list.Add("Совместитель: ДА");
                }
            }
            if (item.DateFrom != null)
            {
                list.Add("с - " + item.DateFrom.Value.ToShortDateString());
            }
            if (item.DateTo != null)
            {
                list.Add("по - " + item.DateTo.Value.ToShortDateString());
            }
            var trudfunc = string.Join("\r\n", list);
            return trudfunc;
        }

        /// <summary>
        /// Combines the two basis documents into one text, with each formatted by
        /// StaffEventReasonGridViewModel.ToString. The second is added after a blank line only when
        /// its name is non-empty.
        /// </summary>
        private string OsnNameToString(FormsSZV_TD_2020_Staff_Events staffevent)
        {
            var rev1 = new StaffEventReasonGridViewModel()
            {
                Name = staffevent.OsnName1,
                Date = staffevent.OsnDate1,
                Number = staffevent.OsnNum1,
                Series = staffevent.OsnSer1,
            };
            var rev2 = new StaffEventReasonGridViewModel()
            {
                Name = staffevent.OsnName2,
                Date = staffevent.OsnDate2,
                Number = staffevent.OsnNum2,
                Series = staffevent.OsnSer2,
            };
            var result = rev1.ToString() + (string.IsNullOrEmpty(rev2.Name) ? "" : "\r\n\r\n" + rev2.ToString());
            return result;
        }
        /// <summary>
        /// Holds one event's formatted column values while createReport turns them into a table
        /// row.
        /// </summary>
        public class StaffEventGridViewModel
        {
            public Guid UUID { get; set; }
            public int Number { get; set; }
            public DateTime DateOfEvent { get; set; }
            public string Svedenia { get; set; }
            public string NorthRegion { get; set; }
            public string TrudFunction { get; set; }
            public string KodVypFunction { get; set; }
            public string PrichUvoln { get; set; }
            public string OsnNameFull { get; set; }
            public string OsnName { get; set; }
            public string OsnNumber { get; set; }
            public string OsnDate { get; set; }
            public string PriznakOtmeni { get; set; }

        }
    }
}
