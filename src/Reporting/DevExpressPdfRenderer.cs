/*
 * Turns DevExpress reports into PDF bytes. A single report is exported into an in-memory stream. A
 * sequence of reports is exported one report at a time, and the results are joined into one PDF by
 * a document processor in the order the sequence yields them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Pdf;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace PU.Reporting
{
    public class DevExpressPdfRenderer : IReportRenderer
    {
        /// <summary>
        /// Exports with high JPEG image quality and returns the full contents of a stream created
        /// for this call.
        /// </summary>
        public byte[] RenderToPdf(XtraReport report)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));

            using var ms = new MemoryStream();
            var opts = new PdfExportOptions
            {
                ImageQuality = PdfJpegImageQuality.High,
                NeverEmbeddedFonts = ""
            };
            report.ExportToPdf(ms, opts);
            return ms.ToArray();
        }

        public byte[] RenderToPdf(IEnumerable<XtraReport> reports)
        {
            if (reports == null) throw new ArgumentNullException(nameof(reports));
            // The list is materialized so the sequence is enumerated only once. An empty list
            // returns a zero-length array rather than a PDF, and a single report skips the
            // processor.
            var list = reports.ToList();
            if (list.Count == 0) return Array.Empty<byte>();
            if (list.Count == 1) return RenderToPdf(list[0]);

            // Первый документ как база
            var firstBytes = RenderToPdf(list[0]);

            using var processor = new PdfDocumentProcessor();
            using (var baseStream = new MemoryStream(firstBytes))
            {
                // The first report's PDF is the base, and each later report is appended after it,
                // so page order follows list order.
                processor.LoadDocument(baseStream);

                for (int i = 1; i < list.Count; i++)
                {
                    using var appendStream = new MemoryStream(RenderToPdf(list[i]));
                    processor.AppendDocument(appendStream);
                }

                using var result = new MemoryStream();
                processor.SaveDocument(result);
                return result.ToArray();
            }
        }
    }
}
