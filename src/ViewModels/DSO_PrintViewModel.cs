/*
 * Builds a PDF printout of a DSO form for the current insurer and opens it. createReport loads the
 * insurer by Options.InsID, the form by Transport.ID, and the form's staff rows with their Dsol
 * and Dsoy period records, then fills the header of a DSO_Report. For each staff member it copies
 * the report layout through a temporary .repx file, fills that copy's SubBand1 with the person's
 * data and appends the band to the main report. The finished report is exported to a PDF under the
 * app base directory and opened either by the system PDF handler or by the app's PDF viewer
 * dialog, depending on platform and Windows version. Any exception is logged instead of thrown.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using DevExpress.XtraReports.UI;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views.FormsSZV_DSO_2023.Report;

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace PU.ViewModels;

public class DSO_PrintViewModel : ViewModelBase
{
    private IDialogService _dialogService;
    private Window? _mainWindow;

    private Logging log = new();

    public Insurer ins;
    public string pathpdf { get; set; }
    public XtraReport report { get; set; }
    public List<FormsSZV_DSO_Staff> DSOStaff = new();
    public FormsSZV_DSO DSO_Data { get; set; }
    private string regNum { get; set; }

    private Dictionary<byte, string> months = new()
    {
        { 1, "01 - январь" },{ 2, "02 - февраль" },{ 3, "03 - март" },
        { 4, "04 - апрель" },{ 5, "05 - май" },{ 6, "06 - июнь" },
        { 7, "07 - июль" },{ 8, "08 - август" },{ 9, "09 - сентябрь" },
        { 10, "10 - октябрь" },{ 11, "11 - ноябрь" },{ 12, "12 - декабрь" }
    };

    private pu6Entities db = new();

    /// <summary>
    /// Keeps the window that later serves as the owner of the message box and PDF viewer dialogs.
    /// </summary>
    public DSO_PrintViewModel(Window window)
    {
        _mainWindow = window;
    }

    public string OpenPDF()
        => pathpdf;

    /// <summary>
    /// Runs as async void, so callers cannot await it or see its exceptions; everything inside is
    /// wrapped in a try block that logs failures instead.
    /// </summary>
    public async void createReport()
    {
        _dialogService = new DialogService();
        try
        {
            // If no insurer matches Options.InsID, ins is null and reading ins.RegNum on the next
            // lines throws; the catch block then logs it and no report is produced.
            ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);

            DSO_Data = db.FormsSZV_DSO.FirstOrDefault(x => x.ID == Transport.ID);
            regNum = Utils.ParseRegNum(ins.RegNum);

            // When no form matches Transport.ID, DSOStaff keeps its previous contents, which start
            // as an empty list, so the report step below is skipped.
            if (DSO_Data != null)
            {
                // Include loads Staff and both period collections with the query, because the
                // loops below read them after the list is built; rows are sorted by last, first
                // and middle name, which sets the order of the people in the PDF.
                DSOStaff = (from c in db.FormsSZV_DSO_Staff
                            .Include(x => x.Staff)
                            .Include(x => x.FormsSZV_DSO_Dsol)
                            .Include(x => x.FormsSZV_DSO_Dsoy)
                            where c.FormsSZV_DSO_ID == DSO_Data.ID
                            orderby c.Staff.LastName, c.Staff.FirstName, c.Staff.MiddleName
                            select c).ToList();
            }

            var count = 0;
            // Nothing is exported or shown when the form has no staff rows.
            if (DSOStaff.Count > 0)
            {
                string path = "";
                // The output path uses the platform's separator; on any OS other than Windows or
                // Linux it stays empty.
                if (OperatingSystem.IsWindows())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + @"Temp\Reports\Report\DSO.pdf";
                }
                else if (OperatingSystem.IsLinux())
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + @"Temp/Reports/Report/DSO.pdf";
                }

                using (DSO_Report _report = new())
                {
                    // Fills the form header: the insurer's registration number, INN, KPP and name,
                    // the assignee block, the year and the form type marks.
                    if (count == 0)
                    {
                        (_report.FindControl("regNum", true) as XRLabel).Text = regNum;
                        (_report.FindControl("inn", true) as XRLabel).Text = ins.INN != null ? ins.INN.ToString() : "";
                        (_report.FindControl("kpp", true) as XRLabel).Text = ins.KPP != null ? ins.KPP.ToString() : "";
                        string name_ = "";
                        // TypePayer 0 is printed by organisation name, preferring NameShort over
                        // Name; any other value prints the person's last, first and middle names
                        // joined by spaces.
                        if (ins.TypePayer == 0)
                        {
                            if (!string.IsNullOrEmpty(ins.NameShort))
                                name_ = ins.NameShort;
                            else if (!string.IsNullOrEmpty(ins.Name))
                                name_ = ins.Name;
                        }
                        else
                        {
                            name_ = ins.LastName + " " + ins.FirstName + " " + ins.MiddleName;
                        }

                        // Names longer than 255 characters are cut to their first 255.
                        if (!string.IsNullOrEmpty(name_) && name_.Length > 255)
                            name_ = name_.Substring(0, 255);
                        (_report.FindControl("name", true) as XRLabel).Text = name_;

                        // The assignee block is filled only when AssigneeID matches an insurer
                        // row; otherwise those labels keep their designer text.
                        var payer = db.Insurer.FirstOrDefault(x => x.ID == DSO_Data.AssigneeID);
                        if (payer != null)
                        {
                            (_report.FindControl("regNum2", true) as XRLabel).Text = Utils.ParseRegNum(payer.RegNum);
                            (_report.FindControl("inn2", true) as XRLabel).Text = payer.INN != null ? payer.INN.ToString() : "";
                            (_report.FindControl("kpp2", true) as XRLabel).Text = payer.KPP != null ? payer.KPP.ToString() : "";
                            string name2_ = "";
                            if (payer.TypePayer == 0)
                            {
                                if (!string.IsNullOrEmpty(payer.NameShort))
                                    name2_ = payer.NameShort;
                                else if (!string.IsNullOrEmpty(payer.Name))
                                    name2_ = payer.Name;
                            }
                            else
                            {
                                name2_ = payer.LastName + " " + payer.FirstName + " " + payer.MiddleName;
                            }

                            if (!string.IsNullOrEmpty(name2_) && name2_.Length > 255)
                                name2_ = name2_.Substring(0, 255);
                            (_report.FindControl("name2", true) as XRLabel).Text = name2_;
                        }

                        (_report.FindControl("year", true) as XRLabel).Text = DSO_Data.Year.ToString();
                        (_report.FindControl("ish", true) as XRLabel).Text = DSO_Data.Type == "ИСХД" ? "X" : "";
                        (_report.FindControl("kor", true) as XRLabel).Text = DSO_Data.Type == "КОРР" ? "X" : "";
                        (_report.FindControl("otm", true) as XRLabel).Text = DSO_Data.Type == "ОТМН" ? "X" : "";
                        (_report.FindControl("np", true) as XRLabel).Text = DSO_Data.Type == "ПЕНС" ? "X" : "";

                        // The correction year is shown only for КОРР and ОТМН forms; for other
                        // types both that value and its caption label are hidden.
                        if (DSO_Data.Type == "КОРР" || DSO_Data.Type == "ОТМН")
                        {
                            (_report.FindControl("yearKor", true) as XRLabel).Text = DSO_Data.YearKor.ToString();
                        }
                        else
                        {
                            (_report.FindControl("textBox12", true) as XRLabel).Visible = false;
                            (_report.FindControl("yearKor", true) as XRLabel).Visible = false;
                        }
                        (_report.FindControl("SubBand1", true) as SubBand).Visible = false;
                        (_report.FindControl("ReportFooter", true) as ReportFooterBand).Visible = true;
                    }

                    // Each staff member gets a separate copy of the layout, so filling one
                    // person's labels and tables cannot change another person's band.
                    foreach (var item in DSOStaff)
                    {
                        DSO_Report _report2 = new();
                        XtraReport _xtraReport = new();


                        string path2 = "";
                        if (OperatingSystem.IsWindows())
                        {
                            path2 = AppDomain.CurrentDomain.BaseDirectory + @"Temp\Reports\TempFiles\DSO_Report.repx";
                        }
                        else if (OperatingSystem.IsLinux())
                        {
                            path2 = AppDomain.CurrentDomain.BaseDirectory + @"Temp/Reports/TempFiles/DSO_Report.repx";
                        }

                        // Saving a fresh DSO_Report to .repx and loading it into a new XtraReport
                        // gives an independent set of controls; the same file path is overwritten
                        // on every pass.
                        _report2.SaveLayoutToXml(path2);

                        XtraReport buh = new();

                        buh.LoadLayoutFromXml(path2);

                        // All per-person fields are set on this band from the copied layout, which
                        // is the band later moved into the main report.
                        SubBand report_ = buh.FindControl("SubBand1", true) as SubBand;

                        (report_.FindControl("last", true) as XRLabel).Text = item.Staff.LastName;
                        (report_.FindControl("first", true) as XRLabel).Text = item.Staff.FirstName;
                        (report_.FindControl("middle", true) as XRLabel).Text = item.Staff.MiddleName;

                        (report_.FindControl("snils", true) as XRLabel).Text = string.IsNullOrEmpty(item.Staff.InsuranceNumber) ? "" : Utils.ParseSNILS(item.Staff.InsuranceNumber.ToString(), item.Staff.ControlNumber ?? 0);

                        (report_.FindControl("code", true) as XRLabel).Text = item.FormsSZV_DSO_Dsol.Any() ? "ДСОЛ" : "ДСОУ";

                        var countRow = 1;

                        // Appends one row to table1 per Dsol record, numbered from 1 by countRow.
                        foreach (var item2 in item.FormsSZV_DSO_Dsol)
                        {
                            XRTable table = (XRTable)report_.FindControl("table1", true);
                            XRTableRow row = new();
                            // The table's fourth row sets the number of cells per new row and each
                            // cell's width, so new rows line up with the existing columns.
                            XRTableRow header = table.Rows[3];
                            for (int i = 0; i < header.Cells.Count; i++)
                            {
                                XRTableCell cell = new();
                                switch (i)
                                {
                                    case 0:
                                        cell.Text = countRow.ToString();
                                        break;
                                    case 1:
                                        // PP 1 fills columns 1 to 3 and puts a dash in columns 4
                                        // to 6; any other PP value does the reverse. For example,
                                        // PP 2 with 3 hours and 15 minutes puts "3 час. 15 мин."
                                        // in column 6.
                                        cell.Text = item2.PP != 1 ? "-" : item2.DateFrom.ToShortDateString();
                                        break;
                                    case 2:
                                        cell.Text = item2.PP != 1 ? "-" : item2.DateTo.ToShortDateString();
                                        break;
                                    case 3:
                                        cell.Text = item2.PP != 1 ? "-" : item2.Hours.ToString() + " час. " + item2.Minutes.ToString() + " мин.";
                                        break;
                                    case 4:
                                        cell.Text = item2.PP == 1 ? "-" : item2.DateFrom.ToShortDateString();
                                        break;
                                    case 5:
                                        cell.Text = item2.PP == 1 ? "-" : item2.DateTo.ToShortDateString();
                                        break;
                                    case 6:
                                        cell.Text = item2.PP == 1 ? "-" : item2.Hours.ToString() + " час. " + item2.Minutes.ToString() + " мин.";
                                        break;
                                }
                                // New cells have no top border, so each row joins the one above
                                // it.
                                cell.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
                                cell.WidthF = header.Cells[i].WidthF;
                                cell.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                cell.Font = new System.Drawing.Font("Arial", 6);
                                ((XRLabel)cell).Multiline = true;
                                cell.CanShrink = true;
                                row.Cells.Add(cell);
                            }
                            row.CanShrink = true;
                            table.Rows.Add(row);
                            countRow++;
                        }

                        // Numbering restarts at 1 for the second table.
                        countRow = 1;
                        (_report2.FindControl("code", true) as XRLabel).Text = "ДСОУ";
                        // Appends one row to table2 per Dsoy record, built with the same cell
                        // layout rules as table1.
                        foreach (var item2 in item.FormsSZV_DSO_Dsoy)
                        {
                            XRTable table = (XRTable)report_.FindControl("table2", true);
                            XRTableRow row = new();
                            XRTableRow header = table.Rows[3];
                            for (int i = 0; i < header.Cells.Count; i++)
                            {
                                XRTableCell cell = new();
                                switch (i)
                                {
                                    case 0:
                                        cell.Text = countRow.ToString();
                                        break;
                                    case 1:
                                        // With PP 1 the dates go into columns 1 and 2; with any
                                        // other PP value columns 1 and 2 are empty and the dates
                                        // go into columns 3 and 4.
                                        cell.Text = item2.PP != 1 ? "" : item2.PP != 2 ? item2.DateFrom.ToShortDateString() : "";
                                        break;
                                    case 2:
                                        cell.Text = item2.PP != 1 ? "" : item2.PP != 2 ? item2.DateTo.ToShortDateString() : "";
                                        break;
                                    case 3:
                                        cell.Text = item2.PP != 1 ? item2.DateFrom.ToShortDateString() : item2.PP == 2 ? "" : "";
                                        break;
                                    case 4:
                                        cell.Text = item2.PP != 1 ? item2.DateTo.ToShortDateString() : item2.PP == 2 ? "" : "";
                                        break;
                                    case 5:
                                        cell.Text = item2.PP != 1 ? "" : item2.PP != 2 ? "" : item2.DateFrom.ToShortDateString();
                                        break;
                                    case 6:
                                        cell.Text = item2.PP != 1 ? "" : item2.PP != 2 ? "" : item2.DateTo.ToShortDateString();
                                        break;
                                }
                                cell.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
                                cell.WidthF = header.Cells[i].WidthF;
                                cell.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                cell.Font = new System.Drawing.Font("Arial", 6);
                                ((XRLabel)cell).Multiline = true;
                                cell.CanShrink = true;
                                row.Cells.Add(cell);
                            }

                            row.CanShrink = true;
                            table.Rows.Add(row);
                            countRow++;
                        }

                        (report_.FindControl("jan", true) as XRTableCell).Text = Utils.decToStr(item.Sum1);
                        (report_.FindControl("feb", true) as XRTableCell).Text = Utils.decToStr(item.Sum2);
                        (report_.FindControl("mar", true) as XRTableCell).Text = Utils.decToStr(item.Sum3);
                        (report_.FindControl("apr", true) as XRTableCell).Text = Utils.decToStr(item.Sum4);
                        (report_.FindControl("may", true) as XRTableCell).Text = Utils.decToStr(item.Sum5);
                        (report_.FindControl("june", true) as XRTableCell).Text = Utils.decToStr(item.Sum6);
                        (report_.FindControl("july", true) as XRTableCell).Text = Utils.decToStr(item.Sum7);
                        (report_.FindControl("aug", true) as XRTableCell).Text = Utils.decToStr(item.Sum8);
                        (report_.FindControl("sep", true) as XRTableCell).Text = Utils.decToStr(item.Sum9);
                        (report_.FindControl("oct", true) as XRTableCell).Text = Utils.decToStr(item.Sum10);
                        (report_.FindControl("nov", true) as XRTableCell).Text = Utils.decToStr(item.Sum11);
                        (report_.FindControl("dec", true) as XRTableCell).Text = Utils.decToStr(item.Sum12);
                        (report_.FindControl("final", true) as XRTableCell).Text = Utils.decToStr(item.Sum());

                        var lastStaff = DSOStaff.Last();
                        // Moves the filled band into the main report's Detail band, so the people
                        // appear as consecutive sub-bands in DSOStaff order.
                        _report.Bands[DevExpress.XtraReports.UI.BandKind.Detail].SubBands.Add(report_);
                    }

                    // Exports only after every staff band has been added; the using block disposes
                    // the report after the export completes.
                    await _report.ExportToPdfAsync(path);
                }

                if (OperatingSystem.IsWindows())
                {
                    // If the version string cannot be parsed, version stays 0 and the branch for
                    // version 7 and below is taken.
                    int.TryParse(new CheckOSVersion().Windows(), out int version);

                    // Version 7 and below opens the PDF with the system's default handler through
                    // the shell; later versions use the app's viewer dialog.
                    if (version <= 7)
                    {
                        if (File.Exists(path))
                        {
                            ProcessStartInfo psi = new()
                            {
                                FileName = path,
                                UseShellExecute = true
                            };
                            Process.Start(psi);
                        }
                        else
                        {
                            // Shown when the exported file is not found at the expected path.
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok");
                        }
                    }
                    else if (version >= 7)
                    {
                        _dialogService.ShowDialog_PDFViewer(_mainWindow, null, path);
                    }
                }
                else if (OperatingSystem.IsLinux())
                {
                    // Linux always uses the app's PDF viewer dialog.
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, path);
                }

                count++;
                path = null;
            }
        }
        catch (Exception ex)
        {
            // The log entry joins the class name, the method name and the exception message with
            // underscores.
            log.LogError(this.GetType().Name + "_"
                 + System.Reflection.MethodBase.GetCurrentMethod().Name + "_"
                 + ex.Message);
        }
    }
}
