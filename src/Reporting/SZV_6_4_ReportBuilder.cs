/*
 * Builds a PDF from a list of FormsSZV_6_4 records, with each record becoming two report pages,
 * SZV_6_4_Re1 then SZV_6_4_Re2. Both pages are filled through ReportAutoFiller.Fill and then
 * passed together to the injected IReportRenderer. Each Build call creates one table style and
 * shares it across all pages, and the cells added to the work-history table refer to it by the
 * name "TableStyle", so the two names must stay equal. Re1 also gets computed values from a
 * key-to-lambda dictionary, while Re2 has its table4 rebuilt row by row from the record's StajOsn
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Views.FormsSZV_6_4_2013.Report;

namespace PU.Reporting
{
    /// <summary>
    /// Builder для СЗВ-6-4: наполнение Re1 и Re2 по маппингу
    /// (ReportAutoFiller + динамические обработчики).
    /// </summary>
    public class SZV_6_4_ReportBuilder
    {
        private readonly IReportRenderer _renderer;

        /// <summary>
        /// Лог нераспознанных контролов (опциональный диагностический режим).
        /// Используется только при отладке; по умолчанию выключен.
        /// </summary>
        public bool LogUnmatched { get; set; } = false;

        public SZV_6_4_ReportBuilder(IReportRenderer renderer)
        {
            // A null renderer is rejected here, so Build can call it without a check.
            _renderer = renderer ?? throw new ArgumentNullException(nameof(renderer));
        }

        /// <summary>
        /// Возвращает целевой PDF в виде массива байт.
        /// </summary>
        public byte[] Build(List<FormsSZV_6_4> szvList, Insurer ins, short yearType)
        {
            // A null or empty list returns an empty array without rendering anything. The insurer
            // check comes after this one, so a null insurer with an empty list does not throw.
            if (szvList == null || szvList.Count == 0) return Array.Empty<byte>();
            if (ins == null) throw new ArgumentNullException(nameof(ins));

            var regNum = Utils.ParseRegNum(ins.RegNum);
            var pages = new List<XtraReport>();
            var tableStyle = BuildTableStyle("TableStyle", 7.0f);

            // Pages are added in pairs, so three records give six pages in the order Re1, Re2,
            // Re1, Re2, Re1, Re2.
            foreach (var item in szvList)
            {
                var re1 = new SZV_6_4_Re1();
                re1.StyleSheet.AddRange(new[] { tableStyle });
                FillRe1(re1, item, ins, regNum);
                pages.Add(re1);

                var re2 = new SZV_6_4_Re2();
                re2.StyleSheet.AddRange(new[] { tableStyle });
                FillRe2(re2, item, ins, regNum);
                pages.Add(re2);
            }

            return _renderer.RenderToPdf(pages);
        }

        private void FillRe1(SZV_6_4_Re1 r, FormsSZV_6_4 item, Insurer ins, string regNum)
        {
            // Each value is a lambda over item and regNum. The SNILS entry yields an empty string
            // when InsuranceNumber is null or empty, and it passes a missing ControlNumber as 0.
            var dyn = new Dictionary<string, Func<string>>
            {
                ["RegNum"] = () => regNum,
                ["periodYear"] = () => item.Year.ToString(),
                // The employee's name: the insurer, an earlier source, has the same property names.
                ["LastName"] = () => item.Staff?.LastName ?? "",
                ["FirstName"] = () => item.Staff?.FirstName ?? "",
                ["MiddleName"] = () => item.Staff?.MiddleName ?? "",
                ["SNILS"] = () => string.IsNullOrEmpty(item.Staff?.InsuranceNumber)
                    ? ""
                    : Utils.ParseSNILS(item.Staff.InsuranceNumber.ToString(), (short)item.Staff.ControlNumber.GetValueOrDefault())
            };

            // The correction year and registration number are added only for TypeInfoID 2 or
            // higher. For lower values these keys are absent from the dictionary.
            if (item.TypeInfoID >= 2)
            {
                dyn["periodKorrYear"] = () => item.YearKorr.ToString();
                dyn["RegNumKorr"] = () => item.RegNumKorr ?? "";
            }

            dyn["PlatCat"] = () => item.PlatCategory?.Code ?? "";

            ReportAutoFiller.Fill(r,
                new object[] { item, ins, item.Staff },
                null,
                dyn,
                strict: true,
                logUnmatched: LogUnmatched);
        }

        private void FillRe2(SZV_6_4_Re2 r, FormsSZV_6_4 item, Insurer ins, string regNum)
        {
            // Unlike Re1, Re2 receives no computed values, and Staff is not among its source
            // objects.
            ReportAutoFiller.Fill(r,
                new object[] { item, ins },
                strict: true,
                logUnmatched: LogUnmatched);

            // Кастомный table4: дочерние строки трудового стажа.
            if (r.FindControl("table4", true) is XRTable tbl)
            {
                // A null StajOsn becomes an empty list, so the table is still cleared down to its
                // header row.
                var stajList = item.StajOsn?.ToList() ?? new List<StajOsn>();
                FillStajTable(tbl, stajList);
            }
        }

        private static void FillStajTable(XRTable table, List<StajOsn> stajList)
        {
            // Очистить дочерние строки: оставляем header (Rows[0]), удаляем остальные
            while (table.Rows.Count > 1)
                table.Rows.RemoveAt(table.Rows.Count - 1);

            // Entries without a Number are skipped, and the rest are written in ascending Number
            // order.
            foreach (var s in stajList.Where(s => s.Number.HasValue).OrderBy(s => s.Number.Value))
            {
                var row = new XRTableRow();
                row.Cells.Add(NewCell(s.Number.ToString()));
                // In this format string, "/" is replaced by the current culture's date separator
                // rather than printed as a literal slash.
                row.Cells.Add(NewCell(Convert.ToDateTime(s.DateBegin).ToString("dd/MM/yyyy")));
                row.Cells.Add(NewCell(Convert.ToDateTime(s.DateEnd).ToString("dd/MM/yyyy")));
                // Cells 3 to 8 are left empty so each main row has nine cells, matching the
                // nine-cell blank rows added below.
                for (int j = 3; j <= 8; j++) row.Cells.Add(NewCell(""));
                table.Rows.Add(row);

                if (s.StajLgot == null) continue;
                // Skip(1) means an entry whose StajLgot items are numbered 1, 2 and 3 gets two
                // blank rows after its main row, while an entry with a single numbered item gets
                // none.
                var extra = s.StajLgot.Where(x => x.Number.HasValue)
                                     .OrderBy(x => x.Number.Value)
                                     .Skip(1);
                foreach (var _ in extra.ToList())
                {
                    var rr = new XRTableRow();
                    for (int j = 0; j <= 8; j++) rr.Cells.Add(NewCell(""));
                    table.Rows.Add(rr);
                }
            }
        }

        /// <summary>
        /// The cell sets its borders, border colour and alignment directly, in addition to naming
        /// the shared style.
        /// </summary>
        private static XRTableCell NewCell(string text)
        {
            var c = new XRTableCell();
            c.Text = text ?? "";
            c.StyleName = "TableStyle";
            c.TextAlignment = TextAlignment.MiddleCenter;
            c.Borders = BorderSide.Bottom | BorderSide.Right | BorderSide.Left | BorderSide.Top;
            c.BorderColor = Color.Black;
            return c;
        }

        /// <summary>
        /// Build passes 7.0, giving Arial at 7 points with black borders on all four sides.
        /// </summary>
        private static XRControlStyle BuildTableStyle(string styleName, float fontSize) => new XRControlStyle
        {
            Name = styleName,
            Borders = BorderSide.Bottom | BorderSide.Right | BorderSide.Left | BorderSide.Top,
            BorderColor = Color.Black,
            Font = new Font("Arial", fontSize),
            TextAlignment = TextAlignment.MiddleCenter
        };
    }
}
