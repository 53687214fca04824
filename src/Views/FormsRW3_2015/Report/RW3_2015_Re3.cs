/*
 * A second DevExpress report built the same way. A .repx layout resource supplies the bands, a
 * table, three table rows with their cells, and a set of labels. InitializeComponent copies each
 * of these into a typed field by name.
 */
using Avalonia.Controls;
using Avalonia.Media;
using System.Data.SQLite;
using DevExpress.XtraReports.UI;
using PU.Models;

namespace PU.Views.FormsRW3_2015.Report
{
  public class RW3_2015_Re3 : DevExpress.XtraReports.UI.XtraReport
  {
    private TopMarginBand topMarginBand1;
    private DetailBand detailBand1;
    private BottomMarginBand bottomMarginBand1;
    private PageHeaderBand PageHeader;
    private PageFooterBand PageFooter;
    private XRLabel label1;
    /// <summary>
    /// SubBand1 is a DevExpress sub-band, a band attached under another band in the layout; it is
    /// fetched like any other control.
    /// </summary>
    private SubBand SubBand1;
    private XRTable table1;
    private XRTableRow tableRow1;
    private XRTableRow tableRow3;
    private XRTableRow tableRow2;
    private XRTableCell tableCell1;
    private XRTableCell tableCell2;
    private XRTableCell tableCell10;
    private XRTableCell tableCell3;
    private XRTableCell tableCell7;
    private XRTableCell tableCell8;
    private XRTableCell tableCell11;
    private XRTableCell tableCell14;
    private XRTableCell tableCell9;
    private XRTableCell tableCell4;
    private XRTableCell tableCell5;
    private XRTableCell tableCell12;
    private XRTableCell tableCell15;
    private XRTableCell tableCell6;

    private XRLabel label2;
    private XRLabel label3;
    private XRLabel label4;
    private XRLabel label5;
    private XRLabel label6;
    private XRLabel label8;
    private XRLabel label9;
    private XRLabel label11;
    private XRLabel label12;
    private XRLabel label10;

    /// <summary>
    /// Controls are usable only after InitializeComponent returns, and nothing else in the class
    /// assigns values or data sources to them.
    /// </summary>
    public RW3_2015_Re3()
    {
      InitializeComponent();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRW3_2015.Report.RW3_2015_Re3.repx");
      this.topMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
      this.detailBand1 = init.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
      this.bottomMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
      this.PageHeader = init.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>("PageHeader");
      this.PageFooter = init.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
      this.label1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
      this.SubBand1 = init.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
      this.table1 = init.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
      this.tableRow1 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
      this.tableRow3 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
      this.tableRow2 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
      this.tableCell1 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
      this.tableCell2 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
      this.tableCell10 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
      this.tableCell3 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
      this.tableCell7 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
      this.tableCell8 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
      this.tableCell11 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
      this.tableCell14 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
      this.tableCell9 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
      this.tableCell4 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
      this.tableCell5 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
      this.tableCell12 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
      this.tableCell15 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
      this.tableCell6 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
      this.label2 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
      this.label3 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
      this.label4 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
      this.label5 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
      this.label6 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
      this.label8 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
      this.label9 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
      this.label11 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
      this.label12 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
      this.label10 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
    }

    #endregion
  }
}
