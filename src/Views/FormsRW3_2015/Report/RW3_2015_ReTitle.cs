/*
 * Exposes the RW-3 title page as a report whose three bands and twenty labels, DateUnderwrite
 * among them, are fetched by string name from one resource template into private fields. The
 * constructor is the only caller of InitializeComponent, so each instance fills its fields exactly
 * once.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRW3_2015.Report
{
  /// <summary>
  /// Title page of the RW-3 (2015) form.
  /// The layout is loaded from the embedded template RW3_2015_ReTitle.repx. Controls are bound by name,
  /// so field names must match the template.
  /// </summary>
  public class RW3_2015_ReTitle : DevExpress.XtraReports.UI.XtraReport
  {
    private TopMarginBand topMarginBand1;
    private DetailBand detailBand1;
    private BottomMarginBand bottomMarginBand1;
    private XRLabel label5;
    private XRLabel label14;
    private XRLabel label15;
    private XRLabel label16;
    private XRLabel label17;
    private XRLabel label20;
    private XRLabel label22;
    private XRLabel label23;
    private XRLabel label26;
    private XRLabel label27;
    private XRLabel label29;
    private XRLabel label32;
    private XRLabel label35;
    private XRLabel label37;
    private XRLabel label39;
    private XRLabel label43;
    private XRLabel label46;
    private XRLabel label56;
    private XRLabel label59;
    private XRLabel DateUnderwrite;

    public RW3_2015_ReTitle()
    {
      // Fields stay null until this call returns, so use controls only after it.
      InitializeComponent();
    }

    /// <summary>
    /// The initializer is created before any lookup, and each GetControl type argument must match
    /// that control's kind in the template.
    /// </summary>
    private void InitializeComponent()
    {
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRW3_2015.Report.RW3_2015_ReTitle.repx");
      this.topMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
      this.detailBand1 = init.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
      this.bottomMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
      this.label5 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
      this.label14 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
      this.label15 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
      this.label16 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
      this.label17 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
      this.label20 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
      this.label22 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
      this.label23 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
      this.label26 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label26");
      this.label27 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label27");
      this.label29 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label29");
      this.label32 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label32");
      this.label35 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label35");
      this.label37 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label37");
      this.label39 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label39");
      this.label43 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label43");
      this.label46 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label46");
      this.label56 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label56");
      this.label59 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label59");
      this.DateUnderwrite = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateUnderwrite");
    }
  }
}
