/*
 * Exposes the SZV-6-1 employee form as a report whose bands, labels, table2 and seven of its cells
 * are fetched by name from one resource template into private fields. After those lookups,
 * InitializeComponent appends one more row to table2, so the table holds the template's rows plus
 * that row. The row's cells are created with default properties, and nothing here sets their text,
 * width or binding.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_6_2010.Report
{
  /// <summary>
  /// SZV-6-1: the form of one employee with his service periods.
  /// The layout is loaded from the embedded template SZV_6_1_Re1.repx. Controls are bound by name,
  /// so field names must match the template.
  /// </summary>
  public class SZV_6_1_Re1 : DevExpress.XtraReports.UI.XtraReport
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
    private XRLabel label26;
    private XRLabel label28;
    private XRLabel label30;
    private XRLabel label32;
    private XRLabel label34;
    private XRLabel label37;
    private XRLabel label39;
    private XRLabel label41;
    private XRLabel label43;
    private XRLabel label45;
    private XRLabel label48;
    private XRLabel label49;
    private XRLabel label51;
    private XRLabel label53;
    private XRLabel label61;
    private XRLabel label63;
    private XRLabel label67;
    private XRLabel label69;
    private XRLabel label70;
    /// <summary>
    /// After InitializeComponent, the added tableRow11 is the last entry in this table's Rows.
    /// </summary>
    private XRTable table2;
    private XRTableCell tableCell27;
    private XRTableCell tableCell28;
    private XRTableCell tableCell29;
    private XRTableCell tableCell30;
    private XRTableCell tableCell31;
    private XRTableCell tableCell32;
    private XRTableCell tableCell33;

    public SZV_6_1_Re1()
    {
      // Fields stay null until this call returns, so use controls only after it.
      InitializeComponent();
    }

    /// <summary>
    /// table2 must be fetched before the new row is added, because Rows.Add on a still-null field
    /// would throw NullReferenceException. The loop adds exactly nine cells, one per column of that
    /// row.
    /// </summary>
    private void InitializeComponent()
    {
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_6_2010.Report.SZV_6_1_Re1.repx");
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
      this.label26 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label26");
      this.label28 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label28");
      this.label30 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label30");
      this.label32 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label32");
      this.label34 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label34");
      this.label37 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label37");
      this.label39 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label39");
      this.label41 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label41");
      this.label43 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label43");
      this.label45 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label45");
      this.label48 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label48");
      this.label49 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label49");
      this.label51 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label51");
      this.label53 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label53");
      this.label61 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label61");
      this.label63 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label63");
      this.label67 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label67");
      this.label69 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label69");
      this.label70 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label70");
      this.table2 = init.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
      this.tableCell27 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
      this.tableCell28 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
      this.tableCell29 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
      this.tableCell30 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
      this.tableCell31 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
      this.tableCell32 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
      this.tableCell33 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
      // The service-period row (No, dates, conditions) that the builder fills and clones.
      var tableRow11 = new XRTableRow { Name = "tableRow11" };
      for (int i = 0; i < 9; i++) tableRow11.Cells.Add(new XRTableCell());
      this.table2.Rows.Add(tableRow11);
    }
  }
}
