/*
 * Exposes the SZV-6-2 register as a report whose bands, labels and table2 are fetched by name from
 * one resource template into private fields. InitializeComponent then appends a ten-cell row to
 * table2. No cell of table2 is kept in a field, so code that fills the row must reach its cells
 * through table2.Rows.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_6_2010.Report
{
  /// <summary>
  /// SZV-6-2: the register of the employees of one category and period.
  /// The layout is loaded from the embedded template SZV_6_2_Re1.repx. Controls are bound by name,
  /// so field names must match the template.
  /// </summary>
  public class SZV_6_2_Re1 : DevExpress.XtraReports.UI.XtraReport
  {
    private TopMarginBand topMarginBand1;
    private DetailBand detailBand1;
    private BottomMarginBand bottomMarginBand1;
    private XRLabel label9;
    private XRLabel label11;
    private XRLabel label13;
    private XRLabel label14;
    private XRLabel label18;
    private XRLabel label19;
    private XRLabel label20;
    private XRLabel label22;
    private XRLabel label27;
    private XRLabel label29;
    private XRLabel label31;
    private XRLabel label33;
    private XRLabel label34;
    private XRLabel label39;
    private XRLabel label41;
    private XRLabel label43;
    private XRLabel label45;
    private XRLabel label48;
    private XRLabel label49;
    private XRLabel label51;
    private XRLabel label53;
    private XRLabel label57;
    private XRLabel label59;
    private XRLabel label62;
    private XRLabel label66;
    private XRLabel label69;
    private XRLabel label71;
    private XRLabel label72;
    /// <summary>
    /// Holds the template's rows, with tableRow11 appended last by InitializeComponent.
    /// </summary>
    private XRTable table2;

    public SZV_6_2_Re1()
    {
      // Fields stay null until this call returns, so use controls only after it.
      InitializeComponent();
    }

    /// <summary>
    /// The lookup of table2 has to come before the row is added, because adding to a null field's
    /// Rows would throw. The new row's ten cells keep default properties here.
    /// </summary>
    private void InitializeComponent()
    {
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_6_2010.Report.SZV_6_2_Re1.repx");
      this.topMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
      this.detailBand1 = init.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
      this.bottomMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
      this.label9 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
      this.label11 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
      this.label13 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
      this.label14 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
      this.label18 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
      this.label19 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
      this.label20 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
      this.label22 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
      this.label27 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label27");
      this.label29 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label29");
      this.label31 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label31");
      this.label33 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label33");
      this.label34 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label34");
      this.label39 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label39");
      this.label41 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label41");
      this.label43 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label43");
      this.label45 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label45");
      this.label48 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label48");
      this.label49 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label49");
      this.label51 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label51");
      this.label53 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label53");
      this.label57 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label57");
      this.label59 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label59");
      this.label62 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label62");
      this.label66 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label66");
      this.label69 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label69");
      this.label71 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label71");
      this.label72 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label72");
      this.table2 = init.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
      // The register's data row (No, name, SNILS, category, four sums, period dates) that the
      // builder fills for the first employee and clones for the others and the totals.
      var tableRow11 = new XRTableRow { Name = "tableRow11" };
      for (int i = 0; i < 10; i++) tableRow11.Cells.Add(new XRTableCell());
      this.table2.Rows.Add(tableRow11);
    }
  }
}
