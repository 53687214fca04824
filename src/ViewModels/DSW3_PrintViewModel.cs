/*
 * Prints the DSW-3 register named by Transport.ID and opens the result as a PDF. createReport
 * loads the register with its rows and their employees, fills the header labels of a DSW3_Report
 * from the register and its insurer, and appends one table row per employee. It then renders the
 * report, moves the pages into a wrapper XtraReport and exports them to a PDF under the
 * application folder. On Windows 7 or older the file opens through the system shell, elsewhere in
 * the application's PDF viewer; any failure is only logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Avalonia.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views.FormsDSW3.Report;

using Font = System.Drawing.Font;

namespace PU.ViewModels
{
    /// <summary>
    /// Prints the DSW-3 register whose ID is Transport.ID (DSW3_Report) to a PDF and shows it. It
    /// follows SZV_M_2016_PrintViewModel: insurer header, one table row per employee, signer.
    /// </summary>
    public class DSW3_PrintViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// Own context, used only to read the register and its insurer.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        /// <summary>
        /// Set by createReport; the name depends only on the registration number, so each print for
        /// the same insurer writes to the same file.
        /// </summary>
        public string pathpdf { get; set; }

        public DSW3_PrintViewModel(Window window)
        {
            _mainWindow = window;
        }

        public void createReport()
        {
            try
            {
                _dialogService = new DialogService();
                // First throws for an unknown ID, which the catch logs. The rows and their Staff
                // are loaded together because every table row reads the employee's names and
                // SNILS.
                FormsDSW_3 dsw3 = db.FormsDSW_3.Where(x => x.ID == Transport.ID)
                    .Include(x => x.FormsDSW_3_Staff)
                    .ThenInclude(x => x.Staff)
                    .First();
                Insurer ins = db.Insurer.First(x => x.ID == dsw3.InsurerID);
                // The parsed number appears both in the header and in the PDF file name.
                string regNum = Utils.ParseRegNum(ins.RegNum);
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report");
                // Creates the Temp/Reports/Report folder under the application directory when it
                // is missing, and does nothing when it exists.
                Directory.CreateDirectory(folder);
                pathpdf = Path.Combine(folder, "ДСВ-3_" + regNum + ".pdf");

                using (XtraReport Book = new XtraReport())
                {
                    DSW3_Report report = new DSW3_Report();
                    // TypePayer 0 uses the short name and falls back to the full name; any other
                    // value joins the insurer's surname, first name and middle name.
                    string insname = ins.TypePayer == 0 ? (!String.IsNullOrEmpty(ins.NameShort) ? ins.NameShort : ins.Name) : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName;
                    (report.FindControl("RegNum", true) as XRLabel).Text = regNum;
                    (report.FindControl("NameShort", true) as XRLabel).Text = insname;
                    (report.FindControl("INN", true) as XRLabel).Text = ins.INN;
                    (report.FindControl("KPP", true) as XRLabel).Text = ins.KPP;
                    (report.FindControl("Year", true) as XRLabel).Text = dsw3.YEAR.ToString();
                    (report.FindControl("paymentNumber", true) as XRLabel).Text = dsw3.NUMBERPAYMENT;
                    (report.FindControl("paymentDay", true) as XRLabel).Text = dsw3.DATEPAYMENT.ToString("dd");
                    (report.FindControl("paymentMonth", true) as XRLabel).Text = dsw3.DATEPAYMENT.ToString("MM");
                    (report.FindControl("paymentYear", true) as XRLabel).Text = dsw3.DATEPAYMENT.ToString("yyyy");
                    (report.FindControl("executingDay", true) as XRLabel).Text = dsw3.DATEEXECUTPAYMENT.ToString("dd");
                    (report.FindControl("executingMonth", true) as XRLabel).Text = dsw3.DATEEXECUTPAYMENT.ToString("MM");
                    (report.FindControl("executingYear", true) as XRLabel).Text = dsw3.DATEEXECUTPAYMENT.ToString("yyyy");

                    // The first row of table2, when the layout has one, gives the column widths.
                    XRTable table = report.FindControl("table2", true) as XRTable;
                    // Without a template row, the new cells keep their default widths.
                    XRTableRow r1 = table.Rows.Count > 0 ? table.Rows[0] : null;
                    // Rows are numbered from 1 in the order of the loop, which sorts by surname
                    // and then first name.
                    int count = 1;
                    foreach (FormsDSW_3_Staff item in dsw3.FormsDSW_3_Staff.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName))
                    {
                        // Five columns: number, full name, formatted SNILS, employee sum and payer
                        // sum. A null sum prints as 0.00, and 1234.5 prints as 1234.50 with the
                        // current culture's decimal separator.
                        string[] texts =
                        {
                            count.ToString(),
                            item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                            Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber),
                            (item.SUMFEEPFR_EMPLOYERS ?? 0).ToString("0.00"),
                            (item.SUMFEEPFR_PAYER ?? 0).ToString("0.00"),
                        };
                        XRTableRow newRow = new XRTableRow();
                        for (int i = 0; i < texts.Length; i++)
                        {
                            XRTableCell xtc = new XRTableCell();
                            xtc.Text = texts[i];
                            // There is no top border; each row closes its cells with the bottom
                            // border, under the row above it.
                            xtc.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                            // Widths are copied column by column; cells past the template's count
                            // keep the default width.
                            if (r1 != null && i < r1.Cells.Count) { xtc.WidthF = r1.Cells[i].WidthF; }
                            xtc.TextAlignment = TextAlignment.MiddleCenter;
                            xtc.Font = new Font("Arial", 8.5F);
                            xtc.Multiline = true;
                            newRow.Cells.Add(xtc);
                        }
                        // New rows go after any rows already in the table, including the template
                        // row.
                        table.Rows.Add(newRow);
                        count++;
                    }

                    // Only a BossPrint value of true fills the signer labels; null or false leaves
                    // them as designed.
                    if (ins.BossPrint != null && ins.BossPrint.Value)
                    {
                        (report.FindControl("rukName1", true) as XRLabel).Text = ins.BossFIO;
                        (report.FindControl("rukDolgn1", true) as XRLabel).Text = ins.BossDolgn;
                    }
                    (report.FindControl("DateFilling", true) as XRLabel).Text = dsw3.DateFilling.ToString("dd.MM.yyyy");

                    // The report must be rendered before its pages exist; they are then moved into
                    // Book, and Book is exported.
                    report.CreateDocument();
                    Book.Pages.AddRange(report.Pages);
                    Book.ExportToPdf(pathpdf);
                }

                if (OperatingSystem.IsWindows())
                {
                    // A version string that does not parse gives 0, which also takes the shell
                    // path below.
                    int.TryParse(new CheckOSVersion().Windows(), out int resultWinVersion);
                    if (resultWinVersion <= 7)
                    {
                        Process.Start(new ProcessStartInfo(pathpdf) { UseShellExecute = true });
                        return;
                    }
                }
                // Every other case, including non-Windows systems, uses the application's PDF
                // viewer dialog.
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
    }
}
