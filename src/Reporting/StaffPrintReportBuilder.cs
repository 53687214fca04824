/*
 * Builds two PDF listings of employees entirely in code, on A4 portrait with 40-unit margins: a
 * staff list, and a list of employees with their benefit periods and codes. Each puts the title,
 * insurer name and one table inside the report header band and adds a zero-height detail band, so
 * the table prints once. The band height is recomputed after the rows are added so the whole table
 * fits. Row widths are cell weights whose sum in every row is 750, the table's width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;

namespace PU.Reporting
{
    /// <summary>
    /// Печать сведений о работниках и льгот работников.
    /// Документ создаётся полностью в коде (XtraReport, A4).
    /// </summary>
    public class StaffPrintReportBuilder
    {
        private readonly IReportRenderer _renderer;

        public StaffPrintReportBuilder(IReportRenderer renderer)
        {
            _renderer = renderer ?? throw new ArgumentNullException(nameof(renderer));
        }

        /// <summary>
        /// The header row and each data row use the same six weights, so the columns line up.
        /// </summary>
        public byte[] BuildStaff(List<PU.Models.StaffObject> staffList, string insurerName, string title)
        {
            var report = CreateBaseReport();

            // ReportHeader: title + insurer + table
            var reportHeader = new ReportHeaderBand { HeightF = 70 };
            reportHeader.Controls.Add(TitleLabel(title, 0, 9, bold: true));
            reportHeader.Controls.Add(TitleLabel(insurerName ?? "", 28, 9, bold: false));

            var table = new XRTable
            {
                LocationF = new PointF(0, 60),
                WidthF = 750,
                Borders = DevExpress.XtraPrinting.BorderSide.All,
                BorderWidth = 0.5f,
                Font = new Font("Arial", 8.5f)
            };
            table.BeginInit();
            table.Rows.Add(HeaderRow(new[] { "#", "Фамилия Имя Отчество", "СНИЛС", "Таб.№", "Пол", "Дата рождения" },
                new[] { 40f, 280f, 120f, 80f, 50f, 180f }));
            foreach (var s in staffList)
            {
                table.Rows.Add(DataRow(new[]
                    {
                        s.Num.ToString(),
                        s.FIO ?? "",
                        s.SNILS ?? "",
                        s.TabelNumber?.ToString() ?? "",
                        s.Sex ?? "",
                        s.DateBirth ?? ""
                    },
                    new[] { 40f, 280f, 120f, 80f, 50f, 180f }, false));
            }
            table.EndInit();
            // Grows the header band to fit the finished table; the table's height is only read
            // after EndInit.
            reportHeader.HeightF = 70 + table.HeightF + 10;
            reportHeader.Controls.Add(table);
            report.Bands.Add(reportHeader);

            var detail = new DetailBand { HeightF = 0 };
            report.Bands.Add(detail);

            return _renderer.RenderToPdf(report);
        }

        /// <summary>
        /// For each employee, adds a bold row with number, SNILS and name, then one row per base
        /// work period and one row per section 6-7 record, so rows in one table have two, three or
        /// six-cell layouts.
        /// </summary>
        public byte[] BuildLgot(List<PU.Models.StaffLgotObject> staffLgotList, string insurerName, string title)
        {
            var report = CreateBaseReport();

            var reportHeader = new ReportHeaderBand { HeightF = 70 };
            reportHeader.Controls.Add(TitleLabel(title, 0, 12f, bold: true));
            reportHeader.Controls.Add(TitleLabel(insurerName ?? "", 32, 10, bold: false));

            var table = new XRTable
            {
                LocationF = new PointF(0, 70),
                WidthF = 750,
                Borders = DevExpress.XtraPrinting.BorderSide.All,
                BorderWidth = 0.5f,
                Font = new Font("Arial", 8)
            };
            table.BeginInit();
            foreach (var s in staffLgotList)
            {
                table.Rows.Add(DataRow(new[] { s.Num.ToString(), s.SNILS ?? "", s.FIO ?? "" },
                    new[] { 50f, 180f, 520f }, bold: true));

                if (s.stajOsn != null)
                {
                    foreach (var so in s.stajOsn)
                    {
                        table.Rows.Add(DataRow(new[] { so.DateBegin.ToShortDateString(), so.DateEnd.ToShortDateString(), so.Lgot ?? "" },
                            new[] { 90f, 90f, 570f }, false));
                    }
                }
                if (s.razd67 != null)
                {
                    foreach (var r in s.razd67)
                    {
                        // Prints the code, then four value pairs as "a/b" separated by spaces.
                        table.Rows.Add(DataRow(new[] { r.Code ?? "", $"{r.s_0_0}/{r.s_0_1} {r.s_1_0}/{r.s_1_1} {r.s_2_0}/{r.s_2_1} {r.s_3_0}/{r.s_3_1}" },
                            new[] { 80f, 670f }, false));
                    }
                }
            }
            table.EndInit();
            // Uses 80 as the base here, against 70 in BuildStaff, because this table starts at 70.
            reportHeader.HeightF = 80 + table.HeightF + 10;
            reportHeader.Controls.Add(table);
            report.Bands.Add(reportHeader);
            report.Bands.Add(new DetailBand { HeightF = 0 });

            return _renderer.RenderToPdf(report);
        }

        private static XtraReport CreateBaseReport()
        {
            return new XtraReport
            {
                PaperKind = System.Drawing.Printing.PaperKind.A4,
                Landscape = false,
                Margins = new System.Drawing.Printing.Margins(40, 40, 40, 40)
            };
        }

        /// <summary>
        /// Each title line spans the full 750 width, is 28 high and centered; top sets its vertical
        /// position.
        /// </summary>
        private static XRLabel TitleLabel(string text, float top, float fontSize = 9f, bool bold = true)
        {
            return new XRLabel
            {
                Text = text,
                BoundsF = new RectangleF(0, top, 750, 28),
                Font = new Font("Arial", fontSize, bold ? FontStyle.Bold : FontStyle.Regular),
                TextAlignment = TextAlignment.MiddleCenter
            };
        }

        /// <summary>
        /// A header row is a bold data row, so it is centered and bold.
        /// </summary>
        private static XRTableRow HeaderRow(string[] texts, float[] widths)
        {
            return DataRow(texts, widths, bold: true);
        }

        /// <summary>
        /// Builds an 18-high row with one cell per text; widths must have at least as many entries
        /// as texts. Bold cells are centered and plain cells left-aligned, and every cell's own 8.5
        /// pt font replaces the table font.
        /// </summary>
        private static XRTableRow DataRow(string[] texts, float[] widths, bool bold)
        {
            var row = new XRTableRow { HeightF = 18 };
            for (int i = 0; i < texts.Length; i++)
            {
                row.Cells.Add(new XRTableCell
                {
                    Text = texts[i],
                    Weight = widths[i],
                    Font = new Font("Arial", 8.5f, bold ? FontStyle.Bold : FontStyle.Regular),
                    TextAlignment = bold ? TextAlignment.MiddleCenter : TextAlignment.MiddleLeft,
                    Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 1, 1)
                });
            }
            return row;
        }
    }
}
