/*
 * Builds a printable report whose whole layout comes from a .repx layout resource rather than from
 * code. The constructor calls InitializeComponent, which loads that layout into this instance
 * through a DevExpress ReportInitializer. It then looks up each named band, label, table, row and
 * cell and stores it in a typed field. The fields only give code a handle on controls that the
 * layout already places, so they are null until InitializeComponent has run. No data binding or
 * event handling is set up here; any such wiring would have to come from the layout itself or from
 * code that uses these fields.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_KORR.Report
{
    
/// <summary>
/// A DevExpress report subclass with no members of its own beyond the constructor, the control
/// fields and the loader. Every band and control it shows is defined in the layout resource.
/// </summary>
public class SZV_KORR_Rep : DevExpress.XtraReports.UI.XtraReport
{
    /// <summary>
    /// The band fields cover the top and bottom margins, the detail band, the report header and
    /// footer, and one sub-band. Each band field name has to match the name string passed to
    /// GetControl below.
    /// </summary>
    DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
    DevExpress.XtraReports.UI.DetailBand detailBand1;
    DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
    DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
    DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
    /// <summary>
    /// A sub-band prints beneath a parent band. Which band is its parent is set in the layout
    /// resource, not in this class.
    /// </summary>
    DevExpress.XtraReports.UI.SubBand SubBand1;
    /// <summary>
    /// The labels, tables and panels from here on are fetched by name, in the same order as this
    /// declaration list. Renaming one of them means changing both the field and the string in
    /// InitializeComponent.
    /// </summary>
    DevExpress.XtraReports.UI.XRLabel label22;
    DevExpress.XtraReports.UI.XRTable table5;
    DevExpress.XtraReports.UI.XRTable table4;
    DevExpress.XtraReports.UI.XRLabel label21;
    DevExpress.XtraReports.UI.XRTable table2;
    DevExpress.XtraReports.UI.XRLabel label20;
    DevExpress.XtraReports.UI.XRTable table1;
    DevExpress.XtraReports.UI.XRLabel label18;
    DevExpress.XtraReports.UI.XRTable table3;
    DevExpress.XtraReports.UI.XRLabel label16;
    DevExpress.XtraReports.UI.XRLabel nameShort;
    DevExpress.XtraReports.UI.XRLabel label14;
    DevExpress.XtraReports.UI.XRPanel panel2;
    DevExpress.XtraReports.UI.XRPanel panel1;
    DevExpress.XtraReports.UI.XRLabel label6;
    DevExpress.XtraReports.UI.XRLabel TypeInfo;
    DevExpress.XtraReports.UI.XRLabel label10;
    DevExpress.XtraReports.UI.XRLabel Code;
    DevExpress.XtraReports.UI.XRLabel CodeKorr;
    DevExpress.XtraReports.UI.XRLabel YearKorr;
    DevExpress.XtraReports.UI.XRLabel Year;
    DevExpress.XtraReports.UI.XRLabel label3;
    DevExpress.XtraReports.UI.XRLabel label8;
    DevExpress.XtraReports.UI.XRLabel label4;
    DevExpress.XtraReports.UI.XRLabel label1;
    DevExpress.XtraReports.UI.XRLabel label2;
    /// <summary>
    /// The numbered rows and cells are held as fields, so code can reach any cell's text or
    /// formatting. This includes cells that carry only fixed text in the layout.
    /// </summary>
    DevExpress.XtraReports.UI.XRTableRow tableRow11;
    DevExpress.XtraReports.UI.XRTableRow tableRow13;
    DevExpress.XtraReports.UI.XRTableRow tableRow14;
    DevExpress.XtraReports.UI.XRTableCell tableCell23;
    DevExpress.XtraReports.UI.XRTableCell tableCell43;
    DevExpress.XtraReports.UI.XRTableCell tableCell51;
    DevExpress.XtraReports.UI.XRTableCell tableCell52;
    DevExpress.XtraReports.UI.XRTableCell tableCell78;
    DevExpress.XtraReports.UI.XRTableCell tableCell85;
    DevExpress.XtraReports.UI.XRTableCell tableCell89;
    DevExpress.XtraReports.UI.XRTableCell tableCell58;
    DevExpress.XtraReports.UI.XRTableCell tableCell63;
    DevExpress.XtraReports.UI.XRTableCell tableCell64;
    DevExpress.XtraReports.UI.XRTableCell tableCell68;
    DevExpress.XtraReports.UI.XRTableCell tableCell79;
    DevExpress.XtraReports.UI.XRTableCell tableCell84;
    DevExpress.XtraReports.UI.XRTableCell tableCell86;
    DevExpress.XtraReports.UI.XRTableCell tableCell88;
    DevExpress.XtraReports.UI.XRTableCell tableCell90;
    DevExpress.XtraReports.UI.XRTableCell tableCell91;
    DevExpress.XtraReports.UI.XRTableCell tableCell92;
    DevExpress.XtraReports.UI.XRTableCell tableCell93;
    DevExpress.XtraReports.UI.XRTableCell tableCell94;
    DevExpress.XtraReports.UI.XRTableCell tableCell95;
    DevExpress.XtraReports.UI.XRTableCell tableCell96;
    DevExpress.XtraReports.UI.XRTableCell tableCell97;
    DevExpress.XtraReports.UI.XRTableCell tableCell98;
    DevExpress.XtraReports.UI.XRTableCell tableCell99;
    DevExpress.XtraReports.UI.XRTableRow tableRow8;
    DevExpress.XtraReports.UI.XRTableRow tableRow10;
    DevExpress.XtraReports.UI.XRTableCell tableCell14;
    DevExpress.XtraReports.UI.XRTableCell tableCell17;
    DevExpress.XtraReports.UI.XRTableCell tableCell18;
    DevExpress.XtraReports.UI.XRTableCell tableCell19;
    DevExpress.XtraReports.UI.XRTableCell tableCell24;
    DevExpress.XtraReports.UI.XRTableCell tableCell28;
    DevExpress.XtraReports.UI.XRTableCell tableCell41;
    DevExpress.XtraReports.UI.XRTableCell tableCell42;
    DevExpress.XtraReports.UI.XRTableRow tableRow3;
    DevExpress.XtraReports.UI.XRTableRow tableRow4;
    DevExpress.XtraReports.UI.XRTableRow tableRow5;
    DevExpress.XtraReports.UI.XRTableRow tableRow6;
    DevExpress.XtraReports.UI.XRTableRow tableRow7;
    DevExpress.XtraReports.UI.XRTableCell tableCell13;
    DevExpress.XtraReports.UI.XRTableCell tableCell46;
    DevExpress.XtraReports.UI.XRTableCell tableCell73;
    DevExpress.XtraReports.UI.XRTableCell tableCell20;
    DevExpress.XtraReports.UI.XRTableCell tableCell21;
    DevExpress.XtraReports.UI.XRTableCell tableCell22;
    DevExpress.XtraReports.UI.XRTableCell tableCell47;
    DevExpress.XtraReports.UI.XRTableCell tableCell59;
    DevExpress.XtraReports.UI.XRTableCell tableCell69;
    DevExpress.XtraReports.UI.XRTableCell tableCell74;
    DevExpress.XtraReports.UI.XRTableCell tableCell25;
    DevExpress.XtraReports.UI.XRTableCell tableCell26;
    DevExpress.XtraReports.UI.XRTableCell tableCell27;
    DevExpress.XtraReports.UI.XRTableCell tableCell29;
    DevExpress.XtraReports.UI.XRTableCell tableCell48;
    DevExpress.XtraReports.UI.XRTableCell tableCell54;
    DevExpress.XtraReports.UI.XRTableCell tableCell60;
    DevExpress.XtraReports.UI.XRTableCell tableCell65;
    DevExpress.XtraReports.UI.XRTableCell tableCell70;
    DevExpress.XtraReports.UI.XRTableCell tableCell75;
    DevExpress.XtraReports.UI.XRTableCell tableCell80;
    DevExpress.XtraReports.UI.XRTableCell tableCell30;
    DevExpress.XtraReports.UI.XRTableCell tableCell31;
    DevExpress.XtraReports.UI.XRTableCell tableCell32;
    DevExpress.XtraReports.UI.XRTableCell tableCell33;
    DevExpress.XtraReports.UI.XRTableCell tableCell34;
    DevExpress.XtraReports.UI.XRTableCell tableCell44;
    DevExpress.XtraReports.UI.XRTableCell tableCell49;
    DevExpress.XtraReports.UI.XRTableCell tableCell56;
    DevExpress.XtraReports.UI.XRTableCell tableCell61;
    DevExpress.XtraReports.UI.XRTableCell tableCell66;
    DevExpress.XtraReports.UI.XRTableCell tableCell71;
    DevExpress.XtraReports.UI.XRTableCell tableCell76;
    DevExpress.XtraReports.UI.XRTableCell tableCell81;
    DevExpress.XtraReports.UI.XRTableCell tableCell35;
    DevExpress.XtraReports.UI.XRTableCell tableCell36;
    DevExpress.XtraReports.UI.XRTableCell tableCell37;
    DevExpress.XtraReports.UI.XRTableCell tableCell38;
    DevExpress.XtraReports.UI.XRTableCell tableCell39;
    DevExpress.XtraReports.UI.XRTableCell tableCell45;
    DevExpress.XtraReports.UI.XRTableCell tableCell50;
    DevExpress.XtraReports.UI.XRTableCell tableCell57;
    DevExpress.XtraReports.UI.XRTableCell tableCell62;
    DevExpress.XtraReports.UI.XRTableCell tableCell67;
    DevExpress.XtraReports.UI.XRTableCell tableCell72;
    DevExpress.XtraReports.UI.XRTableCell tableCell77;
    DevExpress.XtraReports.UI.XRTableCell tableCell82;
    DevExpress.XtraReports.UI.XRTableRow tableRow1;
    DevExpress.XtraReports.UI.XRTableRow tableRow2;
    DevExpress.XtraReports.UI.XRTableCell tableCell3;
    DevExpress.XtraReports.UI.XRTableCell tableCell4;
    DevExpress.XtraReports.UI.XRTableCell tableCell5;
    DevExpress.XtraReports.UI.XRTableCell tableCell6;
    DevExpress.XtraReports.UI.XRTableCell tableCell11;
    DevExpress.XtraReports.UI.XRTableCell tableCell7;
    DevExpress.XtraReports.UI.XRTableCell tableCell8;
    DevExpress.XtraReports.UI.XRTableCell tableCell9;
    DevExpress.XtraReports.UI.XRTableCell tableCell10;
    DevExpress.XtraReports.UI.XRTableCell tableCell12;
    DevExpress.XtraReports.UI.XRTableRow tableRow12;
    DevExpress.XtraReports.UI.XRTableRow tableRow9;
    DevExpress.XtraReports.UI.XRTableCell tableCell53;
    DevExpress.XtraReports.UI.XRTableCell tableCell55;
    DevExpress.XtraReports.UI.XRTableCell tableCell1;
    DevExpress.XtraReports.UI.XRTableCell tableCell15;
    DevExpress.XtraReports.UI.XRTableCell tableCell40;
    /// <summary>
    /// This cell is fetched under the name "jan", unlike its numbered neighbours, so that exact
    /// string must stay in the layout.
    /// </summary>
    DevExpress.XtraReports.UI.XRTableCell jan;
    DevExpress.XtraReports.UI.XRTableCell tableCell2;
    DevExpress.XtraReports.UI.XRTableCell tableCell16;
    /// <summary>
    /// These three labels end in Korr, and RegNum2, KPP2 and INN2 further down form a second set of
    /// three. Each is looked up under its own name, so the two sets are independent controls.
    /// </summary>
    DevExpress.XtraReports.UI.XRLabel RegNumKorr;
    DevExpress.XtraReports.UI.XRLabel label15;
    DevExpress.XtraReports.UI.XRLabel KPPKorr;
    DevExpress.XtraReports.UI.XRLabel label17;
    DevExpress.XtraReports.UI.XRLabel INNKorr;
    DevExpress.XtraReports.UI.XRLabel label19;
    DevExpress.XtraReports.UI.XRLabel label9;
    DevExpress.XtraReports.UI.XRLabel RegNum2;
    DevExpress.XtraReports.UI.XRLabel label13;
    DevExpress.XtraReports.UI.XRLabel KPP2;
    DevExpress.XtraReports.UI.XRLabel label12;
    DevExpress.XtraReports.UI.XRLabel INN2;
    DevExpress.XtraReports.UI.XRLabel label11;
    DevExpress.XtraReports.UI.XRLabel label7;
    DevExpress.XtraReports.UI.XRLabel label5;
    DevExpress.XtraReports.UI.XRLabel label25;
    /// <summary>
    /// ConfirmFIO, ConfirmDolgn and DateFilling sit among plain numbered labels. They are the named
    /// labels in this group that code can address directly.
    /// </summary>
    DevExpress.XtraReports.UI.XRLabel ConfirmFIO;
    DevExpress.XtraReports.UI.XRLabel textBox77;
    DevExpress.XtraReports.UI.XRLabel label28;
    DevExpress.XtraReports.UI.XRLabel label33;
    DevExpress.XtraReports.UI.XRLabel DateFilling;
    DevExpress.XtraReports.UI.XRLabel label24;
    DevExpress.XtraReports.UI.XRLabel ConfirmDolgn;
    DevExpress.XtraReports.UI.XRLabel label36;
    /// <summary>
    /// The cells of tableRow15 are named LastName, FirstName, MiddleName and SNILS. Code can reach
    /// them by those names instead of by position in the row.
    /// </summary>
    DevExpress.XtraReports.UI.XRTableRow tableRow15;
    DevExpress.XtraReports.UI.XRTableCell LastName;
    DevExpress.XtraReports.UI.XRTableCell FirstName;
    DevExpress.XtraReports.UI.XRTableCell MiddleName;
    DevExpress.XtraReports.UI.XRTableCell SNILS;
    /// <summary>
    /// The cells of tableRow16 are named ContractType, ContractNum, ContractDate, DopTarCode and
    /// PlatCategory. Like the cells of tableRow15, they are fetched individually by name.
    /// </summary>
    DevExpress.XtraReports.UI.XRTableRow tableRow16;
    DevExpress.XtraReports.UI.XRTableCell ContractType;
    DevExpress.XtraReports.UI.XRTableCell ContractNum;
    DevExpress.XtraReports.UI.XRTableCell ContractDate;
    DevExpress.XtraReports.UI.XRTableCell DopTarCode;
    DevExpress.XtraReports.UI.XRTableCell PlatCategory;

/// <summary>
/// Creating the report loads the full layout at once, so a new instance is ready to be previewed or
/// exported once this constructor returns.
/// </summary>
public SZV_KORR_Rep()
{
    // This call must come before anything reads the control fields. Until it runs, every one of
    // those fields is null.
    InitializeComponent();
}

/// <summary>
/// First it creates a ReportInitializer for this instance, using the resource name built from the
/// namespace plus the .repx file name. Then it fills each field with GetControl&lt;T&gt;, passing
/// the control's name. The type argument must match the control's actual type in the layout, and
/// every name string must match the Name stored there. Adding a control to the layout makes it
/// reachable from code only after a matching field and GetControl line are added here.
/// </summary>
private void InitializeComponent()
{
    DevExpress.XtraReports.ReportInitializer __reportInitializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_KORR.Report.SZV_KORR_Rep.repx");
    this.topMarginBand1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
    this.detailBand1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
    this.bottomMarginBand1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
    this.ReportHeader = __reportInitializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
    this.ReportFooter = __reportInitializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
    this.SubBand1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
    this.label22 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
    this.table5 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table5");
    this.table4 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table4");
    this.label21 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label21");
    this.table2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
    this.label20 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
    this.table1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
    this.label18 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
    this.table3 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table3");
    this.label16 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
    this.nameShort = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("nameShort");
    this.label14 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
    this.panel2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRPanel>("panel2");
    this.panel1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRPanel>("panel1");
    this.label6 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
    this.TypeInfo = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("TypeInfo");
    this.label10 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
    this.Code = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("Code");
    this.CodeKorr = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("CodeKorr");
    this.YearKorr = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("YearKorr");
    this.Year = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("Year");
    this.label3 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
    this.label8 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
    this.label4 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
    this.label1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
    this.label2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
    this.tableRow11 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow11");
    this.tableRow13 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow13");
    this.tableRow14 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow14");
    this.tableCell23 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
    this.tableCell43 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell43");
    this.tableCell51 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell51");
    this.tableCell52 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell52");
    this.tableCell78 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell78");
    this.tableCell85 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell85");
    this.tableCell89 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell89");
    this.tableCell58 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell58");
    this.tableCell63 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell63");
    this.tableCell64 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
    this.tableCell68 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell68");
    this.tableCell79 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell79");
    this.tableCell84 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell84");
    this.tableCell86 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell86");
    this.tableCell88 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell88");
    this.tableCell90 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell90");
    this.tableCell91 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell91");
    this.tableCell92 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell92");
    this.tableCell93 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell93");
    this.tableCell94 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell94");
    this.tableCell95 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell95");
    this.tableCell96 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell96");
    this.tableCell97 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell97");
    this.tableCell98 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell98");
    this.tableCell99 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell99");
    this.tableRow8 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow8");
    this.tableRow10 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow10");
    this.tableCell14 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
    this.tableCell17 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
    this.tableCell18 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
    this.tableCell19 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
    this.tableCell24 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
    this.tableCell28 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
    this.tableCell41 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
    this.tableCell42 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell42");
    this.tableRow3 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
    this.tableRow4 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
    this.tableRow5 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
    this.tableRow6 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow6");
    this.tableRow7 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
    this.tableCell13 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
    this.tableCell46 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
    this.tableCell73 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell73");
    this.tableCell20 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
    this.tableCell21 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
    this.tableCell22 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
    this.tableCell47 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
    this.tableCell59 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell59");
    this.tableCell69 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell69");
    this.tableCell74 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell74");
    this.tableCell25 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
    this.tableCell26 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
    this.tableCell27 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
    this.tableCell29 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
    this.tableCell48 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell48");
    this.tableCell54 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell54");
    this.tableCell60 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell60");
    this.tableCell65 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell65");
    this.tableCell70 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell70");
    this.tableCell75 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell75");
    this.tableCell80 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell80");
    this.tableCell30 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
    this.tableCell31 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
    this.tableCell32 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
    this.tableCell33 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
    this.tableCell34 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
    this.tableCell44 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
    this.tableCell49 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell49");
    this.tableCell56 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell56");
    this.tableCell61 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell61");
    this.tableCell66 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell66");
    this.tableCell71 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell71");
    this.tableCell76 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell76");
    this.tableCell81 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell81");
    this.tableCell35 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
    this.tableCell36 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
    this.tableCell37 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
    this.tableCell38 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
    this.tableCell39 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
    this.tableCell45 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell45");
    this.tableCell50 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
    this.tableCell57 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
    this.tableCell62 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell62");
    this.tableCell67 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell67");
    this.tableCell72 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell72");
    this.tableCell77 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell77");
    this.tableCell82 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell82");
    this.tableRow1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
    this.tableRow2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
    this.tableCell3 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
    this.tableCell4 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
    this.tableCell5 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
    this.tableCell6 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
    this.tableCell11 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
    this.tableCell7 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
    this.tableCell8 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
    this.tableCell9 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
    this.tableCell10 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
    this.tableCell12 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
    this.tableRow12 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow12");
    this.tableRow9 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow9");
    this.tableCell53 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell53");
    this.tableCell55 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell55");
    this.tableCell1 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
    this.tableCell15 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
    this.tableCell40 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
    this.jan = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("jan");
    this.tableCell2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
    this.tableCell16 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
    this.RegNumKorr = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("RegNumKorr");
    this.label15 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
    this.KPPKorr = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("KPPKorr");
    this.label17 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
    this.INNKorr = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("INNKorr");
    this.label19 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
    this.label9 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
    this.RegNum2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("RegNum2");
    this.label13 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
    this.KPP2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("KPP2");
    this.label12 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
    this.INN2 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("INN2");
    this.label11 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
    this.label7 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
    this.label5 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
    this.label25 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label25");
    this.ConfirmFIO = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ConfirmFIO");
    this.textBox77 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("textBox77");
    this.label28 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label28");
    this.label33 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label33");
    this.DateFilling = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateFilling");
    this.label24 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label24");
    this.ConfirmDolgn = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ConfirmDolgn");
    this.label36 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label36");
    this.tableRow15 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow15");
    this.LastName = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("LastName");
    this.FirstName = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("FirstName");
    this.MiddleName = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("MiddleName");
    this.SNILS = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("SNILS");
    this.tableRow16 = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow16");
    this.ContractType = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("ContractType");
    this.ContractNum = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("ContractNum");
    this.ContractDate = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("ContractDate");
    this.DopTarCode = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("DopTarCode");
    this.PlatCategory = __reportInitializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("PlatCategory");
}
}

}
