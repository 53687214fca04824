/*
 * Builds a printable PDF of one monthly staff report form and shows it to the user. createReport
 * loads the form selected by Transport.ID, with its staff links, and the insurer selected by
 * Options.InsID, all through the shared db context. It fills the labels and the staff table of an
 * SZVM_Report, renders it, copies its pages into an empty XtraReport and exports that as a PDF
 * under the application's Temp/Reports/Report folder. The file is then opened externally or in the
 * in-app viewer, depending on the operating system. The private helpers turn staff event records
 * into multi-line text for grid columns shaped like StaffEventGridViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Avalonia.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Microsoft.EntityFrameworkCore;
using Avalonia.Platform;
using Avalonia;
using PU.Services;
using System.Diagnostics;
using PU.Models;
using PU.Classes;
using PU.Views.FormsSZVM_2016.Report;

using Font = System.Drawing.Font;

namespace PU.ViewModels
{
    public class SZV_M_2016_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Created at the start of createReport, so it is null until the first call.
        /// </summary>
        private IDialogService _dialogService;

        /// <summary>
        /// Owner window passed to the dialogs so they open over it.
        /// </summary>
        private Window _mainWindow;
        /// <summary>
        /// Insurer row loaded by createReport; its names, codes and signer fields fill the report
        /// header and footer.
        /// </summary>
        public Insurer ins;
        public string pathpdf { get; set; }
        public XtraReport report {get; set;}
        /// <summary>
        /// Form loaded with its staff links by createReport. It is null if no form matches
        /// Transport.ID; reading its fields then throws, and the error is only logged.
        /// </summary>
        public FormsSZV_M_2016 FormsSZV { get; set; }
        /// <summary>
        /// Parsed insurer registration number, used only in the output file name.
        /// </summary>
        private string regNum { get; set; }
        public List<FormsSZV_DSO_Staff> DSOStaff = new List<FormsSZV_DSO_Staff>();
        private Logging log = new Logging();

        /// <summary>
        /// Maps a month number from 1 to 12 to its two-digit display label.
        /// </summary>
        private Dictionary<byte, string> months = new Dictionary<byte, string>()
        {
            {1, "01 - январь" },
            {2, "02 - февраль" },
            {3, "03 - март" },
            {4, "04 - апрель" },
            {5, "05 - май" },
            {6, "06 - июнь" },
            {7, "07 - июль" },
            {8, "08 - август" },
            {9, "09 - сентябрь" },
            {10, "10 - октябрь" },
            {11, "11 - ноябрь" },
            {12, "12 - декабрь" }
        };

        /// <summary>
        /// One context serves every query of this view model, so the entities it loads stay tracked
        /// for its lifetime.
        /// </summary>
        private pu6Entities db = new pu6Entities();

        public SZV_M_2016_PrintViewModel(Window window)
        {
            _mainWindow = window;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its errors; those are caught
        /// below and written to the log instead.
        /// </summary>
        public async void createReport()
        {
            try
            {
                _dialogService = new DialogService();
                // Include and ThenInclude bring the staff links and their Staff rows in one query,
                // but the loop below still reads each Staff again by StaffID.
                FormsSZV = db.FormsSZV_M_2016.Where(x => x.ID == Transport.ID)
                    .Include(x => x.FormsSZV_M_2016_Staff)
                    .ThenInclude(x => x.Staff)
                    .FirstOrDefault();

                ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
                regNum = Utils.ParseRegNum(ins.RegNum);
                string path = "";
                // Only the separator differs between the two paths; the base directory comes from
                // the running application.
                if(OperatingSystem.IsWindows())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Temp\\Reports\\Report\\СЗВ-М_" + regNum +".pdf";
                }
                else if(OperatingSystem.IsLinux())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/Report/СЗВ-М_" + regNum +".pdf";
                }

                // Book is an empty container: the rendered pages of szvm are copied into it and
                // exported, and it is disposed at the end of the block.
                using (XtraReport Book = new XtraReport())
                {
                    SZVM_Report szvm = new SZVM_Report();
                    var insname = string.Empty;

                    // With TypePayer null the name stays empty.
                    if (ins.TypePayer != null)
                    {
                        // TypePayer 0 takes the short name and falls back to the full name when
                        // the short one is empty.
                        if (ins.TypePayer == 0)
                        { //Если страхователь ЮЛ
                            if (!String.IsNullOrEmpty(ins.NameShort)) { insname = ins.NameShort; }
                            if (String.IsNullOrEmpty(insname) && !String.IsNullOrEmpty(ins.Name)) { insname = ins.Name; }
                        }
                        else
                        {
                            // Any other TypePayer builds the name from last, first and middle
                            // name, with the short name and then the full name as fallbacks.
                            insname = ins.LastName + " " + ins.FirstName + " " + ins.MiddleName;
                            if (String.IsNullOrEmpty(insname) && !String.IsNullOrEmpty(ins.NameShort)) { insname = ins.NameShort; }
                            if (String.IsNullOrEmpty(insname) && !String.IsNullOrEmpty(ins.Name)) { insname = ins.Name; }
                        }
                    }

                    var RegNumberString = Utils.ParseRegNum(ins.RegNum);
                    // A parsed number of length 10 is replaced by the parsed RegNumOld, so the
                    // header then shows the older number.
                    if (RegNumberString.Length == 10)
                    {
                        RegNumberString = Utils.ParseRegNum(ins.RegNumOld);
                    }

                    (szvm.FindControl("RegNum", true) as XRLabel).Text = RegNumberString;
                    (szvm.FindControl("nameShort", true) as XRLabel).Text = insname;
                    (szvm.FindControl("INN", true) as XRLabel).Text = ins.INN;
                    (szvm.FindControl("KPP", true) as XRLabel).Text = ins.KPP;
                    (szvm.FindControl("Month", true) as XRLabel).Text = FormsSZV.MONTH.ToString();
                    (szvm.FindControl("Year", true) as XRLabel).Text = FormsSZV.YEAR.ToString();

                    var InfoTypeStr = "";
                    // TypeInfoID 1, 2 and 3 map to the three labels; any other value leaves the
                    // TypeInfo label blank.
                    switch (FormsSZV.TypeInfoID)
                    {
                        case 1:
                            InfoTypeStr = "Исходная";
                            break;
                        case 2:
                            InfoTypeStr = "Дополняющая";
                            break;
                        case 3:
                            InfoTypeStr = "Отменяющая";
                            break;
                        default:
                            InfoTypeStr = "";
                            break;
                    }

                    (szvm.FindControl("TypeInfo", true) as XRLabel).Text = InfoTypeStr;
                    
                    // Running row number for the first column, starting at 1 and increased once
                    // per staff entry.
                    var count = 1;
                    foreach (FormsSZV_M_2016_Staff item in FormsSZV.FormsSZV_M_2016_Staff)
                    {
                        // table2 in the template is looked up on every pass. Its first row is the
                        // pattern whose cell count and widths each new row copies.
                        XRTable table = szvm.FindControl("table2", true) as XRTable;

                        // Добавление новой строки
                        XRTableRow newRow = new XRTableRow();

                        //Ищем строку для образца для копирования ширины ячейки
                        XRTableRow r1 = table.Rows[0];
                        // Reads the Staff row by StaffID. If none exists, stf is null and building
                        // the name throws, which ends the whole report in the catch block.
                        var stf = db.Staff.FirstOrDefault(x => x.ID == item.StaffID);

                        // Добавление ячеек в новую строку, со значениями из таблицы.
                        for (int i = 0; i < r1.Cells.Count; i++)
                        {
                            // Create a new table cell.
                            XRTableCell xtc = new XRTableCell();

                            // Cells 0 to 3 get the row number, the full name, the text from
                            // Utils.ParseSNILS and the INN. Any further cells of the pattern row
                            // stay empty but keep their width.
                            switch (i)
                            {
                                case 0: // № п/п
                                    xtc.Text = count.ToString();
                                    break;
                                case 1:
                                    xtc.Text = stf.LastName + " " + stf.FirstName + " " + stf.MiddleName;
                                    break;
                                case 2:
                                    xtc.Text = Utils.ParseSNILS(stf.InsuranceNumber, stf.ControlNumber);
                                    break;
                                case 3:
                                    xtc.Text = stf.INN;
                                    break;
                            }

                            //Присвоить ячейке формат образца
                            xtc.Borders = DevExpress.XtraPrinting.BorderSide.Left | BorderSide.Right
                            | BorderSide.Bottom;
                            // Copying the pattern's width keeps the new columns aligned with the
                            // header. Each cell gets left, right and bottom borders, so stacked
                            // rows form a grid under the row above.
                            xtc.WidthF = r1.Cells[i].WidthF;
                            xtc.TextAlignment = TextAlignment.MiddleCenter;
                            xtc.Font = new Font("Arial", 8.5F);
                            xtc.Multiline = true;
                            
                            xtc.CanShrink = true;

                            // Добавление ячейки в строку
                            newRow.Cells.Add(xtc);
                        }

                        // CanShrink on the row and its cells lets a row with short content render
                        // lower than the pattern height.
                        newRow.CanShrink = true;

                        // Добавление строки в таблицу
                        table.Rows.Add(newRow);

                        count++;
                    }
                    
                    // The signer name and position are filled only when BossPrint is true; null or
                    // false leaves those labels as they are in the template.
                    if (ins.BossPrint != null)
                    {
                        if (ins.BossPrint != null && ins.BossPrint.Value)
                        {
                            (szvm.FindControl("rukName1", true) as XRLabel).Text = ins.BossFIO;
                            (szvm.FindControl("rukDolgn1", true) as XRLabel).Text = ins.BossDolgn;
                        }
                    }
                    (szvm.FindControl("DateFilling", true) as XRLabel).Text = FormsSZV.DateFilling.ToString("dd.MM.yyyy");

                    // CreateDocument renders the filled template. It must run after all labels and
                    // rows are set, because later changes would not reach the pages copied next.
                    szvm.CreateDocument();

                    Book.Pages.AddRange(szvm.Pages);
                    
                    // With options null the export uses the default PDF settings. The await hands
                    // control back to the caller until the file is written.
                    await Book.ExportToPdfAsync(path, options: null);
                }

                if (OperatingSystem.IsWindows())
                {
                    CheckOSVersion checkWinVersion = new CheckOSVersion();
                    // A version string that does not parse leaves resultWinVersion at 0, which
                    // takes the first branch.
                    int.TryParse(checkWinVersion.Windows(), out int resultWinVersion);

                    // Version 7 or below opens the file through the shell with the program
                    // associated with PDF, and a missing file shows an error box instead. Because
                    // 7 itself is taken here, only higher versions reach the else branch and use
                    // the built-in viewer.
                    if (resultWinVersion <=7)
                    {
                        if (File.Exists(path))
                        {
                            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                        }
                        else
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow,
                                            "Ошибка",
                                            "Программа по умолчанию для PDF файла не найдена",
                                            "Ok",
                                            null);
                        }
                    }
                    else if (resultWinVersion >= 7)
                    {
                        _dialogService.ShowDialog_PDFViewer(_mainWindow, null, path);
                    }
                }
                else if (OperatingSystem.IsLinux())
                {
                    // Linux always uses the built-in viewer.
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, path);
                }
            }
            catch (System.Exception ex)
            {
                // The logged text is the class name, the method name and the exception message
                // joined by underscores; nothing is shown to the user.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        
        /// <summary>
        /// Builds the dismissal-reason text for an event. When Statya or Punkt is set, the parts
        /// are joined with no separator: Statya "81" and Punkt "3" give "\r\nСтатья 81Пункт 3
        /// Трудового кодекса РФ". With only Punkt set nothing is added, and the result is empty.
        /// </summary>
        private string PrichUvolnToString(FormsSZV_TD_2020_Staff_Events item)
        {
            var isStates = !String.IsNullOrEmpty(item.Statya) || !String.IsNullOrEmpty(item.Punkt);
            var list = new List<string>();
            var listString = "";
            if (isStates)
            {
                if (!String.IsNullOrEmpty(item.Statya))
                {
                    list.Add("\r\nСтатья " + item.Statya.Trim());
                    if (!String.IsNullOrEmpty(item.Punkt))
                    {
                        list.Add("Пункт " + item.Punkt.Trim() + " Трудового кодекса РФ");
                    }
                    else
                    {
                        list.Add(" Трудового кодекса РФ");
                    }
                }
                listString = String.Join("", list);
            }
            else
            {
                // OsnUvolName is used only when no dictionary reason is linked.
                if (item.DictionaryReasonFired == null && !String.IsNullOrEmpty(item.OsnUvolName))
                {
                    list.Add(item.OsnUvolName.Trim());
                }
                if(!string.IsNullOrEmpty(item.OsnUvolStartya))
                {
                    list.Add("Статья " + item.OsnUvolStartya.Trim());
                }
                if (!String.IsNullOrEmpty(item.OsnUvolChyast))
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

                // Reversing puts the smallest unit first and the name, if any, last:
                // OsnUvolStartya "81" and OsnUvolPunkt "3" give "\r\nПункт 3,Статья 81". An empty
                // list returns an empty string.
                if (list.Count() > 0)
                {
                    list.Reverse();
                    listString = "\r\n" + String.Join(",", list);
                }
            }
            return listString;
        }

        /// <summary>
        /// Lists the filled job fields one per line in a fixed order: position, work type,
        /// department, info, the part-time flag, then the start and end dates. Empty or null fields
        /// are skipped, and Sovmestitel values other than "0" or "1" add nothing. Dates use the
        /// current culture's short date format.
        /// </summary>
        private string TrudFunctionToString(FormsSZV_TD_2020_Staff_Events item)
        {
            var TrudFunctionStringList = new List<string>();

            if (!String.IsNullOrEmpty(item.Dolgn)) { TrudFunctionStringList.Add(item.Dolgn); }
            if (!String.IsNullOrEmpty(item.VydPoruchRaboty)) { TrudFunctionStringList.Add(item.VydPoruchRaboty); }
            if (!String.IsNullOrEmpty(item.Department)) { TrudFunctionStringList.Add(item.Department); }
            if (!String.IsNullOrEmpty(item.Svedenia)) { TrudFunctionStringList.Add(item.Svedenia); }
            if (item.Sovmestitel != null)
            {
                if(item.Sovmestitel == "0")
                {
                    TrudFunctionStringList.Add("Совместитель: НЕТ");
                }
                else if(item.Sovmestitel == "1")
                {
                    TrudFunctionStringList.Add("Совместитель: ДА");
                }
            }
            if (item.DateFrom != null)
            {
                TrudFunctionStringList.Add("с - " + item.DateFrom.Value.ToShortDateString());
            }
            if (item.DateTo != null)
            {
                TrudFunctionStringList.Add("по - " + item.DateTo.Value.ToShortDateString());
            }

            var result = String.Join("\r\n", TrudFunctionStringList);

            return result;
        }

        /// <summary>
        /// Formats up to two basis documents of an event through
        /// StaffEventReasonGridViewModel.ToString. The first is always included; the second is
        /// appended after a blank line only when its name is not empty.
        /// </summary>
        private string OsnNameToString(FormsSZV_TD_2020_Staff_Events staffevent)
        {
            StaffEventReasonGridViewModel model1 = new StaffEventReasonGridViewModel();

            model1.Name = staffevent.OsnName1;
            model1.Date = staffevent.OsnDate1;
            model1.Number = staffevent.OsnNum1;
            model1.Series = staffevent.OsnSer1;

            StaffEventReasonGridViewModel model2 = new StaffEventReasonGridViewModel()
            {
                Name = staffevent.OsnName2,
                Date = staffevent.OsnDate2,
                Number = staffevent.OsnNum2,
                Series = staffevent.OsnSer2
            };

            var result = model1.ToString() + (!String.IsNullOrEmpty(model2.Name) ? "\r\n\r\n" + model2.ToString() : "");
            
            return result;
        }

        /// <summary>
        /// Flat row for a staff event grid. The reason, function and basis columns are plain
        /// strings, so they can hold the multi-line text the helpers above produce.
        /// </summary>
        public class StaffEventGridViewModel
        {
            public Guid UUID { get; set; }
            public int Number {get;set;}
            public DateTime DateOfEvent {get;set;}
            public string Svedenia {get;set;}
            public string NorthRegion {get;set;}
            public string TrudFunction {get;set;}
            public string KodVypFunction {get;set;}
            public string PrichUvoln {get;set;}
            public string OsnNameFull {get;set;}
            public string OsnName {get;set;}
            public string OsnNumber {get;set;}
            public string OsnDate {get;set;}
            public string PriznakOtmeni{get;set;}
        }
    }
}
