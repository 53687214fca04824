using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_6_4_2013.Report
{
  /// <summary>
  /// SZV-6-4, second page: the service periods of the employee.
  /// The layout is loaded from the embedded template SZV_6_4_Re2.repx. Controls are bound by name,
  /// so field names must match the template.
  /// </summary>
  public class SZV_6_4_Re2 : DevExpress.XtraReports.UI.XtraReport
  {
    private TopMarginBand topMarginBand1;
    private DetailBand detailBand1;
    private BottomMarginBand bottomMarginBand1;
    private XRLabel Year;
    private XRLabel Quarter;
    private XRLabel DateFilling;
    private XRTable table4;

    public SZV_6_4_Re2()
    {
      // Fields stay null until this call returns, so use controls only after it.
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_6_4_2013.Report.SZV_6_4_Re2.repx");
      this.topMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
      this.detailBand1 = init.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
      this.bottomMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
      this.Year = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("Year");
      this.Quarter = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("Quarter");
      this.DateFilling = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateFilling");
      this.table4 = init.GetControl<DevExpress.XtraReports.UI.XRTable>("table4");
    }
  }
}
