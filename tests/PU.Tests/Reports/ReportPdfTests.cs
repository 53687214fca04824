/*
 * Renders reports through DevExpressPdfRenderer and reads the resulting PDF back with PdfPig to
 * check the text of its pages. PageTexts opens the bytes and returns one string per page, in page
 * order. The staff test joins the pages, so a row may fall on any page. The join test indexes the
 * pages to check their order.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using PU.Models;
using PU.Reporting;
using UglyToad.PdfPig;
using Xunit;

namespace PU.Tests.Reports
{
    /// <summary>The report layer as PrintFormService joins it: builder, DevExpress renderer, PDF.</summary>
    public class ReportPdfTests
    {
        private static string[] PageTexts(byte[] pdf)
        {
            using var doc = PdfDocument.Open(pdf);
            return doc.GetPages().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void StaffListPrintsEveryRowInCyrillic()
        {
            var staff = Enumerable.Range(1, 60).Select(i => new StaffObject
            {
                Num = i, FIO = "Иванова Мария " + i, SNILS = "123-456-789 " + i.ToString("00"), TabelNumber = i, Sex = "Ж", DateBirth = "01.02.1980"
            }).ToList();

            // The builder is given the renderer, the rows, the insurer name and the title.
            var pdf = new StaffPrintReportBuilder(new DevExpressPdfRenderer()).BuildStaff(staff, "ООО «Ромашка»", "Список застрахованных лиц (60 чел.)");

            // A row may fall on any page, so all pages are searched as one text.
            var text = string.Join("\n", PageTexts(pdf));
            Assert.Contains("Список застрахованных лиц (60 чел.)", text);
            Assert.Contains("ООО «Ромашка»", text);
            Assert.Contains("Фамилия Имя Отчество", text);
            Assert.All(staff, s => Assert.Contains(s.FIO, text));
        }

        [Fact]
        public void SeveralReportsAreJoinedInTheirOrder()
        {
            // Each report is a single header band with one label, so it renders as one page.
            XtraReport Report(string title)
            {
                var r = new XtraReport();
                var band = new ReportHeaderBand();
                band.Controls.Add(new XRLabel { Text = title });
                r.Bands.Add(band);
                return r;
            }

            var pdf = new DevExpressPdfRenderer().RenderToPdf(new[] { Report("Первый отчёт"), Report("Второй отчёт"), Report("Третий отчёт") });

            var pages = PageTexts(pdf);
            // Three reports give three pages, in the order the reports were passed.
            Assert.Equal(3, pages.Length);
            Assert.Contains("Первый", pages[0]);
            Assert.Contains("Второй", pages[1]);
            Assert.Contains("Третий", pages[2]);
            // An empty list of reports yields an empty byte array, not a PDF.
            Assert.Empty(new DevExpressPdfRenderer().RenderToPdf(new List<XtraReport>()));
        }
    }
}
