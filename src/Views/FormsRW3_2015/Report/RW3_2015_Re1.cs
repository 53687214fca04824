/*
 * Loads a DevExpress report whose bands, tables and labels are defined in the .repx layout named
 * in InitializeComponent, and exposes those controls as typed fields. The constructor calls
 * InitializeComponent. That method creates a ReportInitializer for this report and that layout
 * resource name. It then fetches each control by its layout name through GetControl and stores it
 * in the matching field. No data source, binding, text or event handler is set anywhere in this
 * class, so what the report shows comes from the layout and from code outside this class.
 */
using System.Data.SQLite;
using Avalonia.Controls;
using Avalonia.Media;
using DevExpress.XtraReports.UI;
using PU.Models;

namespace PU.Views.FormsRW3_2015.Report
{
  public class RW3_2015_Re1 : DevExpress.XtraReports.UI.XtraReport
  {
    /// <summary>
    /// Band references for the top and bottom margins, the detail band and the page header and
    /// footer, all taken from the layout rather than created here.
    /// </summary>
    private TopMarginBand topMarginBand1;
    private DetailBand detailBand1;
    private BottomMarginBand bottomMarginBand1;
    private PageHeaderBand PageHeader;
    private PageFooterBand PageFooter;
    /// <summary>
    /// Tables and labels retrieved from the layout; their position, text and styling are not set
    /// anywhere in this class.
    /// </summary>
    private XRTable table2;
    private XRLabel label7;
    private XRLabel label6;
    private XRTable table1;
    private XRLabel label1;
    /// <summary>
    /// Each row and cell is matched to its field only by the exact string passed to GetControl, so
    /// a field can be renamed freely but that string must still equal a control name in the .repx.
    /// </summary>
    private XRTableRow tableRow17;
    private XRTableRow tableRow23;
    private XRTableRow tableRow24;
    private XRTableRow tableRow22;
    private XRTableRow tableRow21;
    private XRTableRow tableRow20;
    private XRTableRow tableRow19;
    /// <summary>
    /// The numbers in these cell names follow no order the code relies on; nothing here indexes or
    /// iterates the cells, so their placement is known only from the layout.
    /// </summary>
    private XRTableCell tableCell79;
    private XRTableCell tableCell55;
    private XRTableCell tableCell56;
    private XRTableCell tableCell57;
    private XRTableCell tableCell80;
    private XRTableCell tableCell73;
    private XRTableCell tableCell74;
    private XRTableCell tableCell75;
    private XRTableCell tableCell88;
    private XRTableCell tableCell96;
    private XRTableCell tableCell81;
    private XRTableCell tableCell76;
    private XRTableCell tableCell77;
    private XRTableCell tableCell78;
    private XRTableCell tableCell89;
    private XRTableCell tableCell97;
    private XRTableCell tableCell82;
    private XRTableCell tableCell70;
    private XRTableCell tableCell71;
    private XRTableCell tableCell72;
    private XRTableCell tableCell90;
    private XRTableCell tableCell98;
    private XRTableCell tableCell83;
    private XRTableCell tableCell67;
    private XRTableCell tableCell68;
    private XRTableCell tableCell69;
    private XRTableCell tableCell91;
    private XRTableCell tableCell99;
    private XRTableCell tableCell84;
    private XRTableCell tableCell64;
    private XRTableCell tableCell65;
    private XRTableCell tableCell66;
    private XRTableCell tableCell92;
    private XRTableCell tableCell100;
    private XRTableCell tableCell85;
    private XRTableCell tableCell61;
    private XRTableCell tableCell62;
    private XRTableCell tableCell63;
    private XRTableCell tableCell93;
    private XRTableCell tableCell101;
    /// <summary>
    /// A second run of rows, tableRow1 through tableRow16; which table holds each row is recorded
    /// in the layout, not in code.
    /// </summary>
    private XRTableRow tableRow1;
    private XRTableRow tableRow2;
    private XRTableRow tableRow3;
    private XRTableRow tableRow4;
    private XRTableRow tableRow5;
    private XRTableRow tableRow6;
    private XRTableRow tableRow7;
    private XRTableRow tableRow8;
    private XRTableRow tableRow9;
    private XRTableRow tableRow10;
    private XRTableRow tableRow11;
    private XRTableRow tableRow12;
    private XRTableRow tableRow13;
    private XRTableRow tableRow14;
    private XRTableRow tableRow15;
    private XRTableRow tableRow16;
    /// <summary>
    /// Cells for the rows above, fetched one by one by name exactly like the earlier group.
    /// </summary>
    private XRTableCell tableCell1;
    private XRTableCell tableCell2;
    private XRTableCell tableCell3;
    private XRTableCell tableCell4;
    private XRTableCell tableCell5;
    private XRTableCell tableCell6;
    private XRTableCell tableCell7;
    private XRTableCell tableCell8;
    private XRTableCell tableCell9;
    private XRTableCell tableCell10;
    private XRTableCell tableCell11;
    private XRTableCell tableCell12;
    private XRTableCell tableCell13;
    private XRTableCell tableCell49;
    private XRTableCell tableCell14;
    private XRTableCell tableCell15;
    private XRTableCell tableCell16;
    private XRTableCell tableCell50;
    private XRTableCell tableCell17;
    private XRTableCell tableCell18;
    private XRTableCell tableCell19;
    private XRTableCell tableCell51;
    private XRTableCell tableCell20;
    private XRTableCell tableCell21;
    private XRTableCell tableCell22;
    private XRTableCell tableCell23;
    private XRTableCell tableCell24;
    private XRTableCell tableCell25;
    private XRTableCell tableCell26;
    private XRTableCell tableCell27;
    private XRTableCell tableCell28;
    private XRTableCell tableCell29;
    private XRTableCell tableCell30;
    private XRTableCell tableCell31;
    private XRTableCell tableCell32;
    private XRTableCell tableCell33;
    private XRTableCell tableCell34;
    private XRTableCell tableCell52;
    private XRTableCell tableCell35;
    private XRTableCell tableCell36;
    private XRTableCell tableCell37;
    private XRTableCell tableCell53;
    private XRTableCell tableCell38;
    private XRTableCell tableCell39;
    private XRTableCell tableCell40;
    private XRTableCell tableCell54;
    private XRTableCell tableCell41;
    private XRTableCell tableCell42;
    private XRTableCell tableCell43;
    private XRTableCell tableCell44;
    private XRTableCell tableCell45;
    private XRTableCell tableCell46;
    private XRTableCell tableCell47;
    private XRTableCell tableCell48;

    /// <summary>
    /// Labels declared after the table parts; InitializeComponent also assigns them last, though
    /// the order of the GetControl calls does not matter because each lookup is independent.
    /// </summary>
    private XRLabel label5;
    private XRLabel label4;
    private XRLabel label3;
    private XRLabel label2;
    private XRLabel label11;
    private XRLabel label12;
    private XRLabel label10;
    private XRLabel label9;
    private XRLabel label8;   

    /// <summary>
    /// Every control field is null until InitializeComponent runs, so any code added here that
    /// touches a control must come after that call.
    /// </summary>
    public RW3_2015_Re1()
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
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRW3_2015.Report.RW3_2015_Re1.repx");
      this.topMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
      this.detailBand1 = init.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
      this.bottomMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
      this.PageHeader = init.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>("PageHeader");
      this.PageFooter = init.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
      this.table2 = init.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
      this.label7 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
      this.label6 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
      this.table1 = init.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
      this.label1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
      this.tableRow17 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow17");
      this.tableRow23 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow23");
      this.tableRow24 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow24");
      this.tableRow22 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow22");
      this.tableRow21 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow21");
      this.tableRow20 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow20");
      this.tableRow19 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow19");
      this.tableCell79 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell79");
      this.tableCell55 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell55");
      this.tableCell56 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell56");
      this.tableCell57 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
      this.tableCell80 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell80");
      this.tableCell73 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell73");
      this.tableCell74 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell74");
      this.tableCell75 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell75");
      this.tableCell88 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell88");
      this.tableCell96 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell96");
      this.tableCell81 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell81");
      this.tableCell76 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell76");
      this.tableCell77 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell77");
      this.tableCell78 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell78");
      this.tableCell89 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell89");
      this.tableCell97 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell97");
      this.tableCell82 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell82");
      this.tableCell70 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell70");
      this.tableCell71 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell71");
      this.tableCell72 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell72");
      this.tableCell90 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell90");
      this.tableCell98 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell98");
      this.tableCell83 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell83");
      this.tableCell67 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell67");
      this.tableCell68 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell68");
      this.tableCell69 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell69");
      this.tableCell91 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell91");
      this.tableCell99 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell99");
      this.tableCell84 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell84");
      this.tableCell64 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
      this.tableCell65 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell65");
      this.tableCell66 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell66");
      this.tableCell92 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell92");
      this.tableCell100 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell100");
      this.tableCell85 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell85");
      this.tableCell61 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell61");
      this.tableCell62 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell62");
      this.tableCell63 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell63");
      this.tableCell93 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell93");
      this.tableCell101 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell101");
      this.tableRow1 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
      this.tableRow2 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
      this.tableRow3 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
      this.tableRow4 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
      this.tableRow5 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
      this.tableRow6 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow6");
      this.tableRow7 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
      this.tableRow8 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow8");
      this.tableRow9 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow9");
      this.tableRow10 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow10");
      this.tableRow11 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow11");
      this.tableRow12 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow12");
      this.tableRow13 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow13");
      this.tableRow14 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow14");
      this.tableRow15 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow15");
      this.tableRow16 = init.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow16");
      this.tableCell1 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
      this.tableCell2 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
      this.tableCell3 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
      this.tableCell4 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
      this.tableCell5 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
      this.tableCell6 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
      this.tableCell7 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
      this.tableCell8 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
      this.tableCell9 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
      this.tableCell10 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
      this.tableCell11 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
      this.tableCell12 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
      this.tableCell13 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
      this.tableCell49 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell49");
      this.tableCell14 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
      this.tableCell15 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
      this.tableCell16 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
      this.tableCell50 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
      this.tableCell17 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
      this.tableCell18 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
      this.tableCell19 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
      this.tableCell51 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell51");
      this.tableCell20 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
      this.tableCell21 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
      this.tableCell22 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
      this.tableCell23 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
      this.tableCell24 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
      this.tableCell25 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
      this.tableCell26 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
      this.tableCell27 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
      this.tableCell28 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
      this.tableCell29 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
      this.tableCell30 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
      this.tableCell31 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
      this.tableCell32 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
      this.tableCell33 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
      this.tableCell34 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
      this.tableCell52 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell52");
      this.tableCell35 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
      this.tableCell36 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
      this.tableCell37 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
      this.tableCell53 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell53");
      this.tableCell38 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
      this.tableCell39 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
      this.tableCell40 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
      this.tableCell54 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell54");
      this.tableCell41 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
      this.tableCell42 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell42");
      this.tableCell43 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell43");
      this.tableCell44 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
      this.tableCell45 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell45");
      this.tableCell46 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
      this.tableCell47 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
      this.tableCell48 = init.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell48");
      this.label5 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
      this.label4 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
      this.label3 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
      this.label2 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
      this.label11 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
      this.label12 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
      this.label10 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
      this.label9 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
      this.label8 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
    }

    #endregion

  }
}
