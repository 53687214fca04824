/*
 * Builds a PDF of the RSW-2 2014 calculation form by filling DevExpress report pages and passing
 * them to the injected renderer. Build always creates the title page and section 1, and adds
 * sections 2 and 3 only when their child lists have rows or Options.printAllPagesRSV1 is set. Each
 * Fill method writes page-header values and year-dependent captions into labels by control name
 * through SetText, and fills tables cell by cell through ReportHelpers. The page count is known
 * only after every section has been decided, so Build writes it into the already-filled title page
 * just before rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Views.FormsRSW2_2014.Report;

namespace PU.Reporting
{
    /// <summary>
    /// Заполнение отчета DocPrintRSW20142.1 данными из RSW2_2014_2_1 и дочерних таблиц.
    /// </summary>
    public class RSW2_2014_ReportBuilder
    {
        /// <summary>
        /// Turns the collected list of filled report pages into PDF bytes; it is set once in the
        /// constructor and is never null.
        /// </summary>
        private readonly IReportRenderer _renderer;

        public bool LogUnmatched { get; set; } = false;

        /// <summary>
        /// A null renderer fails here, at construction, rather than later inside Build.
        /// </summary>
        public RSW2_2014_ReportBuilder(IReportRenderer renderer) =>
            _renderer = renderer ?? throw new ArgumentNullException(nameof(renderer));

        /// <summary>
        /// Формирует PDF из данных и страхователя. Возвращает массив байт PDF.
        /// </summary>
        public byte[] Build(FormsRSW2014_2_1 data, Insurer ins)
        {
            // Both the form data and the insurer are required, since every page header draws on
            // them.
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (ins == null) throw new ArgumentNullException(nameof(ins));

            // Pages are collected in the order title, section 1, section 2, section 3, and the
            // whole list is handed to the renderer in one call.
            var reports = new List<XtraReport>();

            // The parsed registration number is computed once and stamped onto the header of every
            // page.
            string regNum = Utils.ParseRegNum(ins.RegNum);
            // When DateUnderwrite is null, today's date is used; ToShortDateString formats with
            // the current culture.
            string dateUnderwrite = data.DateUnderwrite?.ToShortDateString() ?? DateTime.Now.ToShortDateString();

            // Incremented after each page is added. For example, with an empty section 2 list,
            // rows in section 3 and the option off, the count is 3.
            int pageCount = 0;

            #region Титульный лист
            var rTitle = new RSW2_2014_ReTitle();
            FillTitle(rTitle, data, ins, regNum, dateUnderwrite);
            reports.Add(rTitle);
            pageCount++;
            #endregion

            #region Раздел 1
            var rRe1 = new RSW2_2014_Re1();
            FillRe1(rRe1, data, regNum, dateUnderwrite);
            reports.Add(rRe1);
            pageCount++;
            #endregion

            #region Раздел 2
            // A null child collection is treated as empty. ToList takes one snapshot, so the Count
            // check and FillRe2's loop see the same rows.
            var tableOPSList = data.FormsRSW2014_2_2?.ToList() ?? new List<FormsRSW2014_2_2>();
            // If the option forces the page while the list is empty, FillRe2 prints a single zero
            // row instead of an empty table.
            if (tableOPSList.Count > 0 || Options.printAllPagesRSV1)
            {
                var rRe2 = new RSW2_2014_Re2();
                FillRe2(rRe2, data, tableOPSList, regNum, dateUnderwrite);
                reports.Add(rRe2);
                pageCount++;
            }
            #endregion

            #region Раздел 3
            // Same inclusion rule as section 2, applied to the section 3 rows.
            var tableOMSList = data.FormsRSW2014_2_3?.ToList() ?? new List<FormsRSW2014_2_3>();
            if (tableOMSList.Count > 0 || Options.printAllPagesRSV1)
            {
                var rRe3 = new RSW2_2014_Re3();
                FillRe3(rRe3, data, tableOMSList, regNum, dateUnderwrite);
                reports.Add(rRe3);
                pageCount++;
            }
            #endregion

            // Итоговое кол-во страниц
            SetText(rTitle, pageCount.ToString(), "label26", "label8");

            // Rendering must come after the page count has been written into the title page, which
            // was filled before the count was known.
            return _renderer.RenderToPdf(reports);
        }

        #region Титул — заполнение статических меток и клеток

        /// <summary>
        /// Fills the title page's header labels, insurer and confirming-person details, the
        /// year-dependent captions and the character boxes for INN, insurance number and phone.
        /// </summary>
        private void FillTitle(RSW2_2014_ReTitle r, FormsRSW2014_2_1 data, Insurer ins, string regNum, string dateUnderwrite)
        {
            // SetText writes only to the first name it finds. Here the date goes to label43 if
            // that label exists, otherwise to label59, otherwise to DateUnderwrite.
            SetText(r, dateUnderwrite, "label43", "label59", "DateUnderwrite");
            SetText(r, regNum, "label5");
            SetText(r, data.CorrectionNum.ToString(), "label16");
            SetText(r, data.Year.ToString(), "label14");
            SetText(r, data.WorkStop.ToString(), "label15");

            // Trim strips only the outer spaces, so a missing middle name leaves no trailing
            // blank.
            string name = $"{ins.LastName} {ins.FirstName} {ins.MiddleName}".Trim();
            SetText(r, name, "label17");
            SetText(r, ins.OKWED ?? "", "label22");
            SetText(r, ins.YearBirth?.ToString() ?? "", "label99");
            SetText(r, data.CountEmployers?.ToString() ?? "", "label98");
            SetText(r, data.CountConfirmDoc?.ToString() ?? "", "label56", "label32");
            SetText(r, data.ConfirmType.ToString(), "label35");
            SetText(r, $"{data.ConfirmLastName} {data.ConfirmFirstName} {data.ConfirmMiddleName}".Trim(), "label37");
            SetText(r, data.ConfirmOrgName ?? "", "label39");

            string confirmDoc = BuildConfirmDoc(data);
            SetText(r, confirmDoc, "label46");

            // For 2015 and later the design-time captions are replaced with the newer wording;
            // 2014 forms keep the texts from the report layout.
            if (data.Year >= 2015)
            {
                SetText(r, "Приложение №1\r\nУтверждена \r\nпостановлением Правления ПФР \r\nот 17 сентября 2015 г. № 347п", "label3");
                SetText(r, "Номер уточнения", "label9");
                SetText(r, "(000 - исходная форма, уточнение 001 и т.д.)", "label12");
                SetText(r, "       *  Указывается дата представления расчета лично главой крестьянского (фермерского) хозяйства или через представителя, при отправке по почте - дата отправки почтового отправления с описью вложения.", "label51");
            }

            // Посимвольное заполнение клеток ИНН, рег.№ ПФР, телефона
            FillCharBoxes(r, 260f, ins.INN);
            // The insurance number is split into groups before boxing. For example, "123456789"
            // with ControlNumber 5 becomes "123-456-789 05"; a null control number prints as "00".
            string fullInsNum = "";
            if (!string.IsNullOrEmpty(ins.InsuranceNumber))
            {
                var chars = ins.InsuranceNumber.Select(c => c.ToString()).ToList();
                chars.Insert(3, "-");
                chars.Insert(7, "-");
                chars.Add(" ");
                var cnums = ins.ControlNumber ?? (byte)0;
                chars.Add((cnums / 10).ToString());
                chars.Add((cnums % 10).ToString());
                fullInsNum = string.Join("", chars);
            }
            // Each character, including the dashes and the space, lands in its own box on the row
            // near y = 297.5.
            FillCharBoxes(r, 297.5f, fullInsNum);
            FillCharBoxes(r, 335.67f, ins.PhoneContact);
        }

        /// <summary>
        /// Returns an empty string when no document type is set. Otherwise it opens a pu6Entities
        /// context for a single lookup and composes "type series № number", then optional issue and
        /// validity parts.
        /// </summary>
        private string BuildConfirmDoc(FormsRSW2014_2_1 data)
        {
            if (!data.ConfirmDocType_ID.HasValue) return "";
            using (var ctx = new pu6Entities())
            {
                var doc = ctx.DocumentTypes.FirstOrDefault(x => x.ID == data.ConfirmDocType_ID);
                // The type code is printed, except when it is "ПРОЧЕЕ" or no record matches. In
                // those cases doc?.Code is null or rejected, and ConfirmDocName is used instead.
                string type = (doc?.Code == "ПРОЧЕЕ") ? data.ConfirmDocName : (doc?.Code ?? data.ConfirmDocName);
                string s = $"{type} {data.ConfirmDocSerLat}  № {data.ConfirmDocNum}";
                // The "Выдан" part appears if either the date or the issuer is present; a null
                // issuer is concatenated as nothing.
                if (data.ConfirmDocDate.HasValue || !string.IsNullOrEmpty(data.ConfirmDocKemVyd))
                {
                    s += " Выдан: ";
                    if (data.ConfirmDocDate.HasValue) s += data.ConfirmDocDate.Value.ToShortDateString();
                    s += "  " + data.ConfirmDocKemVyd;
                }
                // The validity range may be open at either end, for example "Действует c
                // 01.01.2014" with no "по" part.
                if (data.ConfirmDocDateBegin.HasValue || data.ConfirmDocDateEnd.HasValue)
                {
                    s += "  Действует";
                    if (data.ConfirmDocDateBegin.HasValue) s += " c " + data.ConfirmDocDateBegin.Value.ToShortDateString();
                    if (data.ConfirmDocDateEnd.HasValue) s += " по " + data.ConfirmDocDateEnd.Value.ToShortDateString();
                }
                return s;
            }
        }

        #endregion

        #region Раздел 1 — таблица сводных данных

        /// <summary>
        /// Fills section 1's header and the summary table's money cells in rows 4 to 9, columns 2
        /// to 5.
        /// </summary>
        private void FillRe1(RSW2_2014_Re1 r, FormsRSW2014_2_1 data, string regNum, string dateUnderwrite)
        {
            SetText(r, dateUnderwrite, "label11", "DateUnderwrite");
            SetText(r, regNum, "label3");

            if (data.Year >= 2015)
            {
                SetText(r, "за периоды 2010-2013 гг. *", "label23", "tableCell32");
                SetText(r, "Сумма перерасчета страховых взносов за предыдущие расчетные периоды с начала расчетного периода", "label72");
                SetText(r, "на страховую пенсию", "label31", "tableCell33");
                SetText(r, "на накопительную пенсию", "label32", "tableCell43");
            }

            var table = r.FindControl("table1", true) as XRTable;
            // The row-count guard covers the highest row index used below, 9. A missing or shorter
            // table leaves the page with its design-time contents.
            if (table == null || table.Rows.Count < 10) return;

            // Each Dec call prints a null amount as "0.00". Row 5 fills only columns 2 and 5; its
            // other cells stay as designed.
            Dec(table, 4, 2, data.s_100_0); Dec(table, 4, 3, data.s_100_1); Dec(table, 4, 4, data.s_100_2); Dec(table, 4, 5, data.s_100_3);
            Dec(table, 5, 2, data.s_110_0); Dec(table, 5, 5, data.s_110_3);
            Dec(table, 6, 2, data.s_120_0); Dec(table, 6, 3, data.s_120_1); Dec(table, 6, 4, data.s_120_2); Dec(table, 6, 5, data.s_120_3);
            Dec(table, 7, 2, data.s_130_0); Dec(table, 7, 3, data.s_130_1); Dec(table, 7, 4, data.s_130_2); Dec(table, 7, 5, data.s_130_3);
            Dec(table, 8, 2, data.s_140_0); Dec(table, 8, 3, data.s_140_1); Dec(table, 8, 4, data.s_140_2); Dec(table, 8, 5, data.s_140_3);
            Dec(table, 9, 2, data.s_150_0); Dec(table, 9, 3, data.s_150_1); Dec(table, 9, 4, data.s_150_2); Dec(table, 9, 5, data.s_150_3);
        }
        #endregion

        #region Раздел 2 — список ФИО + начислено ОПС/ОМС

        /// <summary>
        /// Fills section 2's header, one 8-cell row per member, and a totals row.
        /// </summary>
        private void FillRe2(RSW2_2014_Re2 r, FormsRSW2014_2_1 data, List<FormsRSW2014_2_2> list, string regNum, string dateUnderwrite)
        {
            SetText(r, dateUnderwrite, "label11", "DateUnderwrite");
            SetText(r, regNum, "label3");

            if (data.Year >= 2015)
            {
                SetText(r, "Период членства в крестьянском (фермерском) хозяйстве в расчетном периоде", "label29");
                SetText(r, "Начислено страховых взносов на обязательное пенсионное страхование (руб. коп.)", "label33");
            }

            var table = r.FindControl("table1", true) as XRTable;
            if (table == null) return;

            ReportHelpers.ClearDataRows(table, 3);

            // An empty list is replaced by a single record from Utils.SetZeroValues, so the
            // printed table shows one row and totals computed from it.
            if (list.Count == 0)
            {
                list = new List<FormsRSW2014_2_2> { Utils.SetZeroValues(new FormsRSW2014_2_2()) };
            }

            foreach (var d in list)
            {
                // Each row has 8 cells and a height of 20, matching the indexes 0 to 7 written
                // below.
                var row = ReportHelpers.AddEmptyRow(table, 8, 20f);
                row.Cells[0].Text = d.NumRec?.ToString() ?? "";
                row.Cells[1].Text = $"{d.LastName} {d.FirstName} {d.MiddleName}".Trim();
                row.Cells[1].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                // The insurance number cell stays blank when there is no number; otherwise
                // Utils.ParseSNILS formats it together with the control number.
                row.Cells[2].Text = string.IsNullOrEmpty(d.InsuranceNumber)
                    ? "" : Utils.ParseSNILS(d.InsuranceNumber, (short?)(d.ControlNumber));
                row.Cells[3].Text = d.Year.ToString();
                row.Cells[4].Text = d.DateBegin?.ToShortDateString() ?? "";
                row.Cells[5].Text = d.DateEnd?.ToShortDateString() ?? "";
                row.Cells[6].Text = d.SumOPS.HasValue ? Utils.decToStr(d.SumOPS.Value) : "0.00";
                row.Cells[7].Text = d.SumOMS.HasValue ? Utils.decToStr(d.SumOMS.Value) : "0.00";
            }

            // Totals skip null sums. For example, 100.50, null and 200 give 300.50, which is
            // passed to decToStr.
            var itog = ReportHelpers.AddEmptyRow(table, 8, 20f);
            itog.Cells[0].Text = "Итого";
            itog.Cells[0].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            itog.Cells[6].Text = Utils.decToStr(list.Where(x => x.SumOPS.HasValue).Sum(x => x.SumOPS.Value));
            itog.Cells[7].Text = Utils.decToStr(list.Where(x => x.SumOMS.HasValue).Sum(x => x.SumOMS.Value));
        }
        #endregion

        #region Раздел 3 — список ФИО + начислено ОПС/СТРАХ/НАКОП/ОМС

        /// <summary>
        /// Picks one of two tables by year, hides the other, then fills member rows and a totals
        /// row whose column positions shift with the chosen layout.
        /// </summary>
        private void FillRe3(RSW2_2014_Re3 r, FormsRSW2014_2_1 data, List<FormsRSW2014_2_3> list, string regNum, string dateUnderwrite)
        {
            SetText(r, dateUnderwrite, "label11", "DateUnderwrite");
            SetText(r, regNum, "label3");

            XRTable table;
            int offset;
            // Year 2014 uses table1 with no CodeBase column. Every other year uses table2, which
            // has CodeBase at index 1, so offset 1 shifts all later columns one to the right.
            if (data.Year == 2014)
            {
                var tableY2016 = r.FindControl("table2", true) as XRTable;
                if (tableY2016 != null) tableY2016.Visible = false;
                table = r.FindControl("table1", true) as XRTable;
                offset = 0;
            }
            else
            {
                SetText(r, "Раздел 3. Суммы перерасчета страховых взносов с начала расчетного периода за главу и членов крестьянского (фермерского) хозяйства", "label4");
                var tableY2015 = r.FindControl("table1", true) as XRTable;
                if (tableY2015 != null) tableY2015.Visible = false;
                table = r.FindControl("table2", true) as XRTable;
                offset = 1;
            }
            if (table == null) return;

            ReportHelpers.ClearDataRows(table, 4);

            if (list.Count == 0)
            {
                list = new List<FormsRSW2014_2_3> { Utils.SetZeroValues(new FormsRSW2014_2_3()) };
            }

            // This is the number of cells per row: 10 for 2014 and 11 otherwise.
            int firstCol = 10 + offset;

            foreach (var d in list)
            {
                var row = ReportHelpers.AddEmptyRow(table, firstCol, 20f);
                int c = 0;
                row.Cells[c++].Text = d.NumRec?.ToString() ?? "";
                if (offset > 0) row.Cells[c++].Text = d.CodeBase?.ToString() ?? "";
                row.Cells[c].Text = $"{d.LastName} {d.FirstName} {d.MiddleName}".Trim();
                row.Cells[c++].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                row.Cells[c++].Text = string.IsNullOrEmpty(d.InsuranceNumber)
                    ? "" : Utils.ParseSNILS(d.InsuranceNumber, (short?)(d.ControlNumber));
                row.Cells[c++].Text = d.Year.ToString();
                row.Cells[c++].Text = d.DateBegin?.ToShortDateString() ?? "";
                row.Cells[c++].Text = d.DateEnd?.ToShortDateString() ?? "";
                row.Cells[c++].Text = d.SumOPS_D.HasValue ? Utils.decToStr(d.SumOPS_D.Value) : "0.00";
                row.Cells[c++].Text = d.SumStrah_D.HasValue ? Utils.decToStr(d.SumStrah_D.Value) : "0.00";
                row.Cells[c++].Text = d.SumNakop_D.HasValue ? Utils.decToStr(d.SumNakop_D.Value) : "0.00";
                row.Cells[c++].Text = d.SumOMS_D.HasValue ? Utils.decToStr(d.SumOMS_D.Value) : "0.00";
            }

            // Итог
            var itog = ReportHelpers.AddEmptyRow(table, firstCol, 20f);
            itog.Cells[0].Text = "Итого";
            itog.Cells[0].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // The money totals start at cell 6 for 2014 (cells 6 to 9) and at cell 7 for other
            // years (cells 7 to 10), matching the row layout above.
            int n = 6 + offset;
            itog.Cells[n].Text = Utils.decToStr(list.Where(x => x.SumOPS_D.HasValue).Sum(x => x.SumOPS_D.Value));
            itog.Cells[n + 1].Text = Utils.decToStr(list.Where(x => x.SumStrah_D.HasValue).Sum(x => x.SumStrah_D.Value));
            itog.Cells[n + 2].Text = Utils.decToStr(list.Where(x => x.SumNakop_D.HasValue).Sum(x => x.SumNakop_D.Value));
            itog.Cells[n + 3].Text = Utils.decToStr(list.Where(x => x.SumOMS_D.HasValue).Sum(x => x.SumOMS_D.Value));
        }
        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Writes a nullable amount to one table cell, printing null as "0.00".
        /// </summary>
        private static void Dec(XRTable table, int row, int col, decimal? v)
        {
            ReportHelpers.SetCellContent(table, row, col, v.HasValue ? Utils.decToStr(v.Value) : "0.00");
        }

        /// <summary>
        /// Tries each name in order, searching nested controls, and stops after the first label it
        /// finds; if no name matches, nothing changes. Bindings are cleared first so a bound
        /// expression does not replace the text set here, and any exception from Clear is ignored.
        /// </summary>
        private static void SetText(XtraReport report, string value, params string[] names)
        {
            foreach (var name in names)
            {
                if (report.FindControl(name, true) is XRLabel label)
                {
                    try { label.ExpressionBindings.Clear(); } catch { }
                    label.Text = value ?? "";
                    return;
                }
            }
        }

        /// <summary>
        /// Finds narrow labels (width under 25) whose top lies within 3 units of yApprox and orders
        /// them left to right. It then gives each label one character. Surplus characters are
        /// dropped and surplus boxes keep their design text: a 10-digit INN over 12 boxes fills the
        /// first 10. A null or empty value leaves every box untouched.
        /// </summary>
        private static void FillCharBoxes(XtraReport report, float yApprox, string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            var cells = report.AllControls<XRLabel>()
                .Where(l => Math.Abs(l.LocationF.Y - yApprox) < 3 && l.WidthF < 25)
                .OrderBy(l => l.LocationF.X)
                .ToList();
            string[] chars = value.Select(c => c.ToString()).ToArray();
            for (int i = 0; i < cells.Count && i < chars.Length; i++)
            {
                try { cells[i].ExpressionBindings.Clear(); } catch { }
                cells[i].Text = chars[i];
            }
        }
        #endregion
    }
}
