using System.Collections.Generic;
using DevExpress.XtraReports.UI;

namespace PU.Reporting
{
    /// <summary>
    /// Turns filled reports into PDF bytes (DevExpressPdfRenderer); the report builders and
    /// PrintFormService print through it.
    /// </summary>
    public interface IReportRenderer
    {
        byte[] RenderToPdf(XtraReport report);
        byte[] RenderToPdf(IEnumerable<XtraReport> reports);
    }
}
