/*
 * Builds a PDF report for one staff member, filling a report layout from the staff record, the
 * current insurer, the newest matching statements and filing, and a list of selected events.
 * StartPrint is the entry point: it calls Book to fill a fresh report and then exports it to a
 * fixed file under the temp report folder set in the constructor. Book reads the insurer through
 * its own database context.
 */
using Avalonia;
using Avalonia.Platform;
using Microsoft.EntityFrameworkCore;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using PU.Views.FormsSTD_R.Report;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static PU.ViewModels.STD_R_ListViewModel;

namespace PU.ViewModels
{
    public class STD_R_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;

        public string path { get; set; }
        private Logging log = new Logging();
        private pu6Entities db = new pu6Entities();

        public STD_R_PrintViewModel()
        {
            // On any system other than Windows or Linux, path stays null.
            if (OperatingSystem.IsWindows())
                path = AppDomain.CurrentDomain.BaseDirectory + @"\Temp\Reports";
            else if (OperatingSystem.IsLinux())
                path = AppDomain.CurrentDomain.BaseDirectory + @"/Temp/Reports/";
        }
        /// <summary>
        /// Returns an empty string when staff is null. Otherwise it returns the full PDF path. Each
        /// call writes the same report.pdf, so a later export replaces the earlier file.
        /// </summary>
        public async Task<string> StartPrint(STD_R_ListViewModel.Table1 staff, List<Table2> statements, List<Table3> szv, List<StaffEventGridViewModel> selectedEvents)
        {
            string PathPDF = "";
            if (staff == null) return "";
            var report = Book(staff, statements, szv, selectedEvents);
            // Creates the folder on first use so that the export has somewhere to write.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            PathPDF = Path.Combine(path, "report.pdf");
            await report.ExportToPdfAsync(PathPDF);
            return PathPDF;
        }
        /// <summary>
        /// Fills named labels in the two sub-bands and grows table1 with one row per event. Any of
        /// the list arguments may be null, in which case its fields are left as the layout has
        /// them.
        /// </summary>
        public DevExpress.XtraReports.UI.XtraReport Book(STD_R_ListViewModel.Table1 staff, List<STD_R_ListViewModel.Table2> statements, List<STD_R_ListViewModel.Table3> szv, List<STD_R_ListViewModel.StaffEventGridViewModel> selectedEvents)
        {
            STD_R_Report xtraReport1 = new STD_R_Report();
            DevExpress.XtraReports.UI.SubBand subBand1 = (xtraReport1.FindControl("SubBand1", true) as DevExpress.XtraReports.UI.SubBand);
            DevExpress.XtraReports.UI.SubBand subBand2 = (xtraReport1.FindControl("SubBand2", true) as DevExpress.XtraReports.UI.SubBand);
            (subBand1.FindControl("label19", true) as DevExpress.XtraReports.UI.XRLabel).Text = staff.LastName ?? "";
            (subBand1.FindControl("label20", true) as DevExpress.XtraReports.UI.XRLabel).Text = staff.FirstName ?? "";
            (subBand1.FindControl("label21", true) as DevExpress.XtraReports.UI.XRLabel).Text = staff.MiddleName ?? "";
            (subBand1.FindControl("label22", true) as DevExpress.XtraReports.UI.XRLabel).Text = staff.DateBirthValue != null ? staff.DateBirthValue.Value.ToLongDateString() : "";
            (subBand1.FindControl("label23", true) as DevExpress.XtraReports.UI.XRLabel).Text = staff.SNILS ?? "";

            // Only the insurer whose ID matches Classes.Options.InsID is used. If there is none,
            // labels 25 to 28 keep their layout text.
            var ins = db.Insurer.Include(x=>x.DictionaryOrgType).FirstOrDefault(x => x.ID == Classes.Options.InsID);
            if (ins != null)
            {
                InsurerViewModel i = new InsurerViewModel(ins);
                (subBand1.FindControl("label25", true) as DevExpress.XtraReports.UI.XRLabel).Text = i.RegNum;
                (subBand1.FindControl("label26", true) as DevExpress.XtraReports.UI.XRLabel).Text = i.Name;
                (subBand1.FindControl("label27", true) as DevExpress.XtraReports.UI.XRLabel).Text = i.INN ?? "";
                (subBand1.FindControl("label28", true) as DevExpress.XtraReports.UI.XRLabel).Text = i.KPP ?? "";
            }

            if (statements != null)
            {
                // Picks the latest statement with _name 0 whose status is 0, 1 or null, so
                // statements with status 2 never fill this date. The same rule with _name 1 fills
                // label18.
                var etk = statements.OrderByDescending(o => o.DateValue).FirstOrDefault(s => s._name == 0 && (s._status == 1 || s._status == 0 || s._status == null));
                if (etk != null)
                    (subBand1.FindControl("label24", true) as DevExpress.XtraReports.UI.XRLabel).Text = etk.DateValue.ToLongDateString();
                var szvT = statements.OrderByDescending(o => o.DateValue).FirstOrDefault(s => s._name == 1 && (s._status == 1 || s._status == 0 || s._status == null));
                if (szvT != null)
                    (subBand1.FindControl("label18", true) as DevExpress.XtraReports.UI.XRLabel).Text = szvT.DateValue.ToLongDateString();
            }
            if (szv != null)
            {
                // Only the filing with the latest DateFillingValue supplies the head's post and
                // name.
                var szTD = szv.OrderByDescending(o => o.DateFillingValue).FirstOrDefault();
                if (szTD != null)
                {
                    (subBand2.FindControl("label31", true) as DevExpress.XtraReports.UI.XRLabel).Text = szTD.HeadPost ?? "";
                    (subBand2.FindControl("label35", true) as DevExpress.XtraReports.UI.XRLabel).Text = szTD.HeadFIO ?? "";
                }
            }
            (subBand2.FindControl("label38", true) as DevExpress.XtraReports.UI.XRLabel).Text = DateTime.Now.ToLongDateString();

            DevExpress.XtraReports.UI.XRTable table1 = (subBand1.FindControl("table1", true) as DevExpress.XtraReports.UI.XRTable);
            if (table1 != null && selectedEvents != null && selectedEvents.Count > 0)
            {
                int i = 0;
                // The last row of table1 serves as a template. Each pass fills that row and
                // inserts a fresh row below it. With two events, row R0 is filled and R1 added,
                // then R1 is filled and R2 added. R2 is left empty and is removed after the loop.
                foreach (var item in selectedEvents)
                {
                    string SvedeniaValue = item.Svedenia ?? "";
                    string Svedenia = SvedeniaValue;
                    // Text containing ГПХ or ЗАПРЕТ ЗАНИМАТЬ ДОЛЖНОСТЬ is kept unchanged.
                    // Otherwise, text containing ПРИОСТАНОВЛЕНИЕ or ВОЗОБНОВЛЕНИЕ has its first
                    // character replaced by 6 or 7. Such text is never empty, so Substring(1) has
                    // a character to drop.
                    if (!(SvedeniaValue.Contains("ГПХ") || SvedeniaValue.Contains("ЗАПРЕТ ЗАНИМАТЬ ДОЛЖНОСТЬ")))
                    {
                        if (SvedeniaValue.Contains("ПРИОСТАНОВЛЕНИЕ")) Svedenia = "6" + SvedeniaValue.Substring(1);
                        else if (SvedeniaValue.Contains("ВОЗОБНОВЛЕНИЕ")) Svedenia = "7" + SvedeniaValue.Substring(1);
                    }
                    // Numbering starts at 1 and counts only the events added in this call.
                    i++;
                    var row = table1.Rows.LastRow;
                    table1.InsertRowBelow(row);
                    row.Cells[0].Text = i.ToString();
                    row.Cells[1].Text = item.DateOfEvent;
                    row.Cells[2].Text = Svedenia;
                    row.Cells[3].Text = item.TrudFunction;
                    row.Cells[4].Text = item.KodVypFunction;
                    row.Cells[5].Text = item.PrichUvoln;
                    row.Cells[6].Text = item.OsnName;
                    row.Cells[7].Text = item.OsnDate;
                    row.Cells[8].Text = item.OsnNumber;
                    row.Cells[9].Text = item.PriznakOtmeni;
                }
                // Drops the spare empty row left by the last InsertRowBelow.
                var remRow = table1.Rows.LastRow;
                table1.Rows.Remove(remRow);
            }

            return xtraReport1;
        }
    }
}
