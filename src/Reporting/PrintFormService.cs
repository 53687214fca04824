/*
 * Builds print forms as PDFs and writes them out through ReportOpener. Each public method creates
 * a report builder for one form type and passes it the shared renderer. It hands the form data and
 * insurer to the builder, then saves the returned bytes under a file name built from the insurer's
 * INN, the period and counts. Print methods also open the file in a viewer, while Save methods
 * return the path that SaveAndOpen gives back. The Async variants run the matching synchronous
 * Print method on the thread pool, and the staff lists get a header line from FormatInsurerName.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PU.Models;

namespace PU.Reporting
{
    public class PrintFormService
    {
        /// <summary>
        /// Renderer shared by every builder this instance creates; it is never null after
        /// construction.
        /// </summary>
        private readonly IReportRenderer _renderer;

        public PrintFormService() : this(new DevExpressPdfRenderer()) { }
        public PrintFormService(IReportRenderer renderer)
        {
            // A null renderer falls back to the DevExpress renderer instead of failing later
            // inside a builder.
            _renderer = renderer ?? new DevExpressPdfRenderer();
        }

        public void PrintSZV_6_4_List(List<FormsSZV_6_4> szvList, Insurer ins, short yearType = 2014)
        {
            // With nothing to print, no PDF is built and no file is written or opened.
            if (szvList == null || szvList.Count == 0) return;

            var builder = new SZV_6_4_ReportBuilder(_renderer);
            var pdf = builder.Build(szvList, ins, yearType);
            // Year and quarter for the file name come from the first item only. For example, 12
            // forms whose first item has Year 2014 and Quarter 3 give
            // SZV_6_4_{INN}_2014_3_12pcs.pdf.
            var year = szvList[0]?.Year.ToString() ?? "unknown";
            var quarter = szvList[0]?.Quarter.ToString() ?? "unknown";
            ReportOpener.SaveAndOpen($"SZV_6_4_{ins.INN ?? "unknown"}_{year}_{quarter}_{szvList.Count}pcs.pdf", pdf, openInViewer: true);
        }

        /// <summary>
        /// Версия, которая только сохраняет PDF, не открывая вьювер.
        /// Возвращает путь к файлу.
        /// </summary>
        public string SaveSZV_6_4_List(List<FormsSZV_6_4> szvList, Insurer ins, short yearType = 2014)
        {
            // A null or empty list saves nothing and returns null.
            if (szvList == null || szvList.Count == 0) return null;
            var builder = new SZV_6_4_ReportBuilder(_renderer);
            var pdf = builder.Build(szvList, ins, yearType);
            var year = szvList[0]?.Year.ToString() ?? "unknown";
            var quarter = szvList[0]?.Quarter.ToString() ?? "unknown";
            // This is the same build and file name as PrintSZV_6_4_List. The only differences are
            // that the viewer is not opened and the result of SaveAndOpen is returned.
            return ReportOpener.SaveAndOpen($"SZV_6_4_{ins.INN ?? "unknown"}_{year}_{quarter}_{szvList.Count}pcs.pdf", pdf, openInViewer: false);
        }

        public void PrintRSW2014(FormsRSW2014_1_1 data, Insurer ins, short yearType, byte wp = 0)
        {
            // wp is passed to the builder unchanged.
            var builder = new RSW2014_ReportBuilder(_renderer);
            var pdf = builder.Build(data, ins, yearType, wp);
            ReportOpener.SaveAndOpen($"RSW2014_{ins.INN ?? "unknown"}_{data.Year}_{data.Quarter}.pdf", pdf, openInViewer: true);
        }

        /// <summary>
        /// Версия, которая только сохраняет PDF, не открывая вьювер.
        /// Возвращает путь к файлу.
        /// </summary>
        public string SaveRSW2014(FormsRSW2014_1_1 data, Insurer ins, short yearType, byte wp = 0)
        {
            var builder = new RSW2014_ReportBuilder(_renderer);
            var pdf = builder.Build(data, ins, yearType, wp);
            return ReportOpener.SaveAndOpen($"RSW2014_{ins.INN ?? "unknown"}_{data.Year}_{data.Quarter}.pdf", pdf, openInViewer: false);
        }

        public void PrintSZV_6(FormsSZV_6 szv, Insurer ins)
        {
            // A null form produces no file.
            if (szv == null) return;
            var builder = new SZV_6_ReportBuilder(_renderer);
            var pdf = builder.Build(szv, ins);
            ReportOpener.SaveAndOpen($"SZV_6_{ins.INN ?? "unknown"}_{szv.Year}_{szv.Quarter}.pdf", pdf, openInViewer: true);
        }

        /// <summary>
        /// The whole build and save runs on a thread-pool thread, and any exception surfaces
        /// through the returned Task instead of at the call.
        /// </summary>
        public Task PrintSZV_6_4_ListAsync(List<FormsSZV_6_4> szvList, Insurer ins, short yearType = 2014)
            => Task.Run(() => PrintSZV_6_4_List(szvList, ins, yearType));

        public Task PrintRSW2014Async(FormsRSW2014_1_1 data, Insurer ins, short yearType, byte wp = 0)
            => Task.Run(() => PrintRSW2014(data, ins, yearType, wp));

        /// <summary>
        /// Сохраняет PDF списка сотрудников, не открывая вьювер. Возвращает путь к файлу
        /// (null для пустого списка).
        /// </summary>
        public string SaveStaffList(List<StaffObject> staffList, Insurer ins)
        {
            if (staffList == null || staffList.Count == 0) return null;
            // The header line is the insurer's display name with the bracketed registration
            // number, or empty text for a null insurer.
            var insurerName = FormatInsurerName(ins);
            // The count goes into the subtitle, so 25 employees give "Список застрахованных лиц
            // (25 чел.)".
            var subtitle = $"Список застрахованных лиц ({staffList.Count} чел.)";
            var builder = new StaffPrintReportBuilder(_renderer);
            var pdf = builder.BuildStaff(staffList, insurerName, subtitle);
            // ins?.INN tolerates a null insurer here, so 25 staff with no insurer are saved as
            // StaffList_unknown_25.pdf.
            return ReportOpener.SaveAndOpen($"StaffList_{ins?.INN ?? "unknown"}_{staffList.Count}.pdf", pdf, openInViewer: false);
        }

        /// <summary>
        /// Сохраняет PDF списка льготников, не открывая вьювер. Возвращает путь к файлу.
        /// </summary>
        public string SaveStaffLgot(List<StaffLgotObject> staffLgotList, Insurer ins)
        {
            // A null or empty list saves nothing and returns null, like SaveStaffList.
            if (staffLgotList == null || staffLgotList.Count == 0) return null;
            var insurerName = FormatInsurerName(ins);
            var subtitle = $"Список льготников ({staffLgotList.Count} чел.)";
            var builder = new StaffPrintReportBuilder(_renderer);
            var pdf = builder.BuildLgot(staffLgotList, insurerName, subtitle);
            return ReportOpener.SaveAndOpen($"StaffLgot_{ins?.INN ?? "unknown"}_{staffLgotList.Count}.pdf", pdf, openInViewer: false);
        }

        /// <summary>
        /// Picks a display name by payer type. Type 0 prefers NameShort, then Name. Any other
        /// non-null type joins the last, first and middle names, falling back to NameShort and then
        /// Name when that text is blank. A null TypePayer leaves the name empty. The parsed RegNum
        /// is always appended in brackets, so a non-null insurer with no names still yields a
        /// leading space followed by the bracketed number.
        /// </summary>
        private static string FormatInsurerName(Insurer Ins)
        {
            if (Ins == null) return "";
            string InsurerName = string.Empty;
            if (Ins.TypePayer != null)
            {
                if(Ins.TypePayer == 0)
                {
                    if (!string.IsNullOrEmpty(Ins.NameShort))
                        InsurerName = Ins.NameShort;
                    if (string.IsNullOrEmpty(InsurerName) && !string.IsNullOrEmpty(Ins.Name))
                        InsurerName = Ins.Name;
                }                    
                else
                {
                    // Missing name parts leave stray spaces, so the fallbacks below test the
                    // trimmed text. When the joined name is not blank, it is kept untrimmed.
                    InsurerName = $"{Ins.LastName} {Ins.FirstName} {Ins.MiddleName}";
                    if (string.IsNullOrEmpty(InsurerName.Trim()) && !string.IsNullOrEmpty(Ins.NameShort))
                        InsurerName = Ins.NameShort;
                    if (string.IsNullOrEmpty(InsurerName.Trim()) && !string.IsNullOrEmpty(Ins.Name))
                        InsurerName = Ins.Name;
                }
            }
            InsurerName = InsurerName + $" [{PU.Classes.Utils.ParseRegNum(Ins.RegNum)}]";
            return InsurerName;
        }
        public void PrintRSW2_2014(FormsRSW2014_2_1 data, Insurer ins)
        {
            var builder = new RSW2_2014_ReportBuilder(_renderer);
            var pdf = builder.Build(data, ins);
            // This file name uses the year and correction number rather than the quarter.
            ReportOpener.SaveAndOpen($"RSW2_2014_{ins.INN ?? "unknown"}_{data.Year}_{data.CorrectionNum}.pdf", pdf, openInViewer: true);
        }

        public void PrintRW3_2015(FormsRW3_2015 data, Insurer ins, List<FormsRW3_2015_Razd_3> razd3 = null)
        {
            // Both the form and the insurer are required. razd3 may be null and is passed to the
            // builder as is.
            if (data == null || ins == null) return;
            var builder = new RW3_2015_ReportBuilder(_renderer);
            var pdf = builder.Build(data, ins, razd3);
            ReportOpener.SaveAndOpen($"RW3_2015_{ins?.INN ?? "unknown"}_{data.Year}_{data.Quarter}_{data.CorrectionNum}.pdf", pdf, openInViewer: true);
        }
    }
}
