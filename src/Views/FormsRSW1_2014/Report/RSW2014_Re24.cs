/*
 * Defines a DevExpress report whose layout is stored in a separate .repx resource rather than
 * built in code. The constructor calls InitializeComponent, which creates a ReportInitializer tied
 * to this report and the resource name. It then fetches each band, label, table, row and cell by
 * name and stores it in a matching private field. Nothing here sets text, data sources or
 * positions, so what the report prints comes from the .repx layout and from whatever other code
 * works with the instance. The fields are null until InitializeComponent has run, so the fetch
 * must come before anything reads them.
 */
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW1_2014.Report
{
    /// <summary>
    /// Inherits page setup, printing and export from XtraReport. This class only adds typed handles
    /// to controls defined in the layout resource. Each field name must match, character for
    /// character, the string passed to GetControl and the control name inside the .repx file.
    /// Otherwise the field will not point at the intended control.
    /// </summary>
    public class RSW2014_Re24 : XtraReport
    {
        /// <summary>
        /// Margin and detail bands. In DevExpress the detail band repeats once per data record, or
        /// prints once when no data source is set. The margin bands occupy the top and bottom page
        /// margins.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        /// <summary>
        /// A report header band prints once, at the start of the report, before the first detail
        /// band.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        /// <summary>
        /// A page footer band prints at the bottom of every page, so anything placed in it repeats
        /// on each page.
        /// </summary>
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// Labels are declared in no numeric order, and their names have gaps. The numbers in the
        /// names do not show print order or position on the page. Only the layout's coordinates
        /// decide that.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label13;
        /// <summary>
        /// In DevExpress an XRTable is made of XRTableRow objects that each hold XRTableCell
        /// objects. Which of the row and cell fields below belong to this table, and in what order,
        /// is set by the layout resource, not by this declaration list.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table1;
        private DevExpress.XtraReports.UI.XRLabel label7;
        /// <summary>
        /// The row names are out of numeric order here (tableRow1, 3, 4, 6, 8, 9, 10, 7). Do not
        /// read the visual row order from the numbers.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow3;
        private DevExpress.XtraReports.UI.XRTableRow tableRow4;
        private DevExpress.XtraReports.UI.XRTableRow tableRow6;
        private DevExpress.XtraReports.UI.XRTableRow tableRow8;
        private DevExpress.XtraReports.UI.XRTableRow tableRow9;
        private DevExpress.XtraReports.UI.XRTableRow tableRow10;
        private DevExpress.XtraReports.UI.XRTableRow tableRow7;
        /// <summary>
        /// Cell names skip numbers and jump between ranges, such as tableCell32 after tableCell5.
        /// Locate a cell on the printed form through the layout, not by guessing from its number.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell32;
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        private DevExpress.XtraReports.UI.XRTableCell tableCell34;
        private DevExpress.XtraReports.UI.XRTableCell tableCell44;
        private DevExpress.XtraReports.UI.XRTableCell tableCell54;
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        private DevExpress.XtraReports.UI.XRTableCell tableCell31;
        private DevExpress.XtraReports.UI.XRTableCell tableCell23;
        private DevExpress.XtraReports.UI.XRTableCell tableCell24;
        private DevExpress.XtraReports.UI.XRTableCell tableCell38;
        private DevExpress.XtraReports.UI.XRTableCell tableCell48;
        private DevExpress.XtraReports.UI.XRTableCell tableCell58;
        private DevExpress.XtraReports.UI.XRTableCell tableCell41;
        private DevExpress.XtraReports.UI.XRTableCell tableCell26;
        private DevExpress.XtraReports.UI.XRTableCell tableCell27;
        private DevExpress.XtraReports.UI.XRTableCell tableCell39;
        private DevExpress.XtraReports.UI.XRTableCell tableCell49;
        private DevExpress.XtraReports.UI.XRTableCell tableCell59;
        private DevExpress.XtraReports.UI.XRTableCell tableCell51;
        private DevExpress.XtraReports.UI.XRTableCell tableCell29;
        private DevExpress.XtraReports.UI.XRTableCell tableCell30;
        private DevExpress.XtraReports.UI.XRTableCell tableCell40;
        private DevExpress.XtraReports.UI.XRTableCell tableCell50;
        private DevExpress.XtraReports.UI.XRTableCell tableCell60;
        private DevExpress.XtraReports.UI.XRTableCell tableCell19;
        private DevExpress.XtraReports.UI.XRTableCell tableCell21;
        private DevExpress.XtraReports.UI.XRTableCell tableCell37;
        private DevExpress.XtraReports.UI.XRTableCell tableCell47;
        private DevExpress.XtraReports.UI.XRTableCell tableCell57;
        private DevExpress.XtraReports.UI.XRTableCell tableCell64;
        /// <summary>
        /// Another group of labels. A label prints a single text block at a fixed position in its
        /// band. Whether these take static text, bound values or expressions is set in the layout
        /// resource.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label19;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label21;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label24;
        /// <summary>
        /// From here on, each row field is declared just before a run of cell fields. That ordering
        /// is only a naming habit. The actual parent of every cell is recorded in the layout, and
        /// moving a declaration line changes nothing on the page.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        private DevExpress.XtraReports.UI.XRTableCell tableCell18;
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        private DevExpress.XtraReports.UI.XRTableRow tableRow5;
        /// <summary>
        /// Only one cell field follows this row, where most rows here are followed by six. A
        /// control that exists in the layout but has no field still prints. It simply cannot be
        /// reached through a typed field of this class.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        private DevExpress.XtraReports.UI.XRTableRow tableRow11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell42;
        private DevExpress.XtraReports.UI.XRTableCell tableCell43;
        private DevExpress.XtraReports.UI.XRTableCell tableCell45;
        private DevExpress.XtraReports.UI.XRTableCell tableCell46;
        private DevExpress.XtraReports.UI.XRTableCell tableCell52;
        private DevExpress.XtraReports.UI.XRTableCell tableCell53;
        private DevExpress.XtraReports.UI.XRTableRow tableRow12;
        private DevExpress.XtraReports.UI.XRTableCell tableCell55;
        private DevExpress.XtraReports.UI.XRTableCell tableCell56;
        private DevExpress.XtraReports.UI.XRTableCell tableCell61;
        private DevExpress.XtraReports.UI.XRTableCell tableCell62;
        private DevExpress.XtraReports.UI.XRTableCell tableCell63;
        private DevExpress.XtraReports.UI.XRTableCell tableCell65;
        private DevExpress.XtraReports.UI.XRTableRow tableRow13;
        private DevExpress.XtraReports.UI.XRTableCell tableCell66;
        private DevExpress.XtraReports.UI.XRTableCell tableCell67;
        private DevExpress.XtraReports.UI.XRTableCell tableCell68;
        private DevExpress.XtraReports.UI.XRTableCell tableCell69;
        private DevExpress.XtraReports.UI.XRTableCell tableCell70;
        private DevExpress.XtraReports.UI.XRTableCell tableCell71;
        private DevExpress.XtraReports.UI.XRTableRow tableRow14;
        private DevExpress.XtraReports.UI.XRTableCell tableCell72;
        private DevExpress.XtraReports.UI.XRTableCell tableCell73;
        private DevExpress.XtraReports.UI.XRTableCell tableCell74;
        private DevExpress.XtraReports.UI.XRTableCell tableCell75;
        private DevExpress.XtraReports.UI.XRTableCell tableCell76;
        private DevExpress.XtraReports.UI.XRTableCell tableCell77;
        private DevExpress.XtraReports.UI.XRTableRow tableRow15;
        private DevExpress.XtraReports.UI.XRTableCell tableCell78;
        private DevExpress.XtraReports.UI.XRTableCell tableCell79;
        private DevExpress.XtraReports.UI.XRTableCell tableCell80;
        private DevExpress.XtraReports.UI.XRTableCell tableCell81;
        private DevExpress.XtraReports.UI.XRTableCell tableCell82;
        private DevExpress.XtraReports.UI.XRTableCell tableCell83;
        private DevExpress.XtraReports.UI.XRTableRow tableRow16;
        private DevExpress.XtraReports.UI.XRTableCell tableCell84;
        /// <summary>
        /// Rows from here to tableRow33 follow the same pattern as above: a row field, then its
        /// cell fields, with tableRow22 and tableRow28 again followed by a single cell.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow17;
        private DevExpress.XtraReports.UI.XRTableCell tableCell90;
        private DevExpress.XtraReports.UI.XRTableCell tableCell91;
        private DevExpress.XtraReports.UI.XRTableCell tableCell92;
        private DevExpress.XtraReports.UI.XRTableCell tableCell93;
        private DevExpress.XtraReports.UI.XRTableCell tableCell94;
        private DevExpress.XtraReports.UI.XRTableCell tableCell95;
        private DevExpress.XtraReports.UI.XRTableRow tableRow18;
        private DevExpress.XtraReports.UI.XRTableCell tableCell96;
        private DevExpress.XtraReports.UI.XRTableCell tableCell97;
        private DevExpress.XtraReports.UI.XRTableCell tableCell98;
        private DevExpress.XtraReports.UI.XRTableCell tableCell99;
        private DevExpress.XtraReports.UI.XRTableCell tableCell100;
        private DevExpress.XtraReports.UI.XRTableCell tableCell101;
        private DevExpress.XtraReports.UI.XRTableRow tableRow19;
        private DevExpress.XtraReports.UI.XRTableCell tableCell102;
        private DevExpress.XtraReports.UI.XRTableCell tableCell103;
        private DevExpress.XtraReports.UI.XRTableCell tableCell104;
        private DevExpress.XtraReports.UI.XRTableCell tableCell105;
        private DevExpress.XtraReports.UI.XRTableCell tableCell106;
        private DevExpress.XtraReports.UI.XRTableCell tableCell107;
        private DevExpress.XtraReports.UI.XRTableRow tableRow20;
        private DevExpress.XtraReports.UI.XRTableCell tableCell108;
        private DevExpress.XtraReports.UI.XRTableCell tableCell109;
        private DevExpress.XtraReports.UI.XRTableCell tableCell110;
        private DevExpress.XtraReports.UI.XRTableCell tableCell111;
        private DevExpress.XtraReports.UI.XRTableCell tableCell112;
        private DevExpress.XtraReports.UI.XRTableCell tableCell113;
        private DevExpress.XtraReports.UI.XRTableRow tableRow21;
        private DevExpress.XtraReports.UI.XRTableCell tableCell114;
        private DevExpress.XtraReports.UI.XRTableCell tableCell115;
        private DevExpress.XtraReports.UI.XRTableCell tableCell116;
        private DevExpress.XtraReports.UI.XRTableCell tableCell117;
        private DevExpress.XtraReports.UI.XRTableCell tableCell118;
        private DevExpress.XtraReports.UI.XRTableCell tableCell119;
        private DevExpress.XtraReports.UI.XRTableRow tableRow22;
        /// <summary>
        /// Single cell field declared after tableRow22, like tableCell22 and tableCell84 after
        /// their rows.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell120;
        private DevExpress.XtraReports.UI.XRTableRow tableRow23;
        private DevExpress.XtraReports.UI.XRTableCell tableCell126;
        private DevExpress.XtraReports.UI.XRTableCell tableCell127;
        private DevExpress.XtraReports.UI.XRTableCell tableCell128;
        private DevExpress.XtraReports.UI.XRTableCell tableCell129;
        private DevExpress.XtraReports.UI.XRTableCell tableCell130;
        private DevExpress.XtraReports.UI.XRTableCell tableCell131;
        private DevExpress.XtraReports.UI.XRTableRow tableRow24;
        private DevExpress.XtraReports.UI.XRTableCell tableCell132;
        private DevExpress.XtraReports.UI.XRTableCell tableCell133;
        private DevExpress.XtraReports.UI.XRTableCell tableCell134;
        private DevExpress.XtraReports.UI.XRTableCell tableCell135;
        private DevExpress.XtraReports.UI.XRTableCell tableCell136;
        private DevExpress.XtraReports.UI.XRTableCell tableCell137;
        private DevExpress.XtraReports.UI.XRTableRow tableRow25;
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        private DevExpress.XtraReports.UI.XRTableCell tableCell28;
        private DevExpress.XtraReports.UI.XRTableCell tableCell33;
        private DevExpress.XtraReports.UI.XRTableCell tableCell35;
        private DevExpress.XtraReports.UI.XRTableCell tableCell36;
        private DevExpress.XtraReports.UI.XRTableCell tableCell85;
        private DevExpress.XtraReports.UI.XRTableRow tableRow26;
        private DevExpress.XtraReports.UI.XRTableCell tableCell86;
        private DevExpress.XtraReports.UI.XRTableCell tableCell87;
        private DevExpress.XtraReports.UI.XRTableCell tableCell88;
        private DevExpress.XtraReports.UI.XRTableCell tableCell89;
        private DevExpress.XtraReports.UI.XRTableCell tableCell121;
        private DevExpress.XtraReports.UI.XRTableCell tableCell122;
        private DevExpress.XtraReports.UI.XRTableRow tableRow27;
        private DevExpress.XtraReports.UI.XRTableCell tableCell123;
        private DevExpress.XtraReports.UI.XRTableCell tableCell124;
        private DevExpress.XtraReports.UI.XRTableCell tableCell125;
        private DevExpress.XtraReports.UI.XRTableCell tableCell138;
        private DevExpress.XtraReports.UI.XRTableCell tableCell139;
        private DevExpress.XtraReports.UI.XRTableCell tableCell140;
        private DevExpress.XtraReports.UI.XRTableRow tableRow28;
        /// <summary>
        /// Single cell field declared after tableRow28. The rows declared after it go back to six
        /// cell fields each.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell141;
        private DevExpress.XtraReports.UI.XRTableRow tableRow29;
        private DevExpress.XtraReports.UI.XRTableCell tableCell147;
        private DevExpress.XtraReports.UI.XRTableCell tableCell148;
        private DevExpress.XtraReports.UI.XRTableCell tableCell149;
        private DevExpress.XtraReports.UI.XRTableCell tableCell150;
        private DevExpress.XtraReports.UI.XRTableCell tableCell151;
        private DevExpress.XtraReports.UI.XRTableCell tableCell152;
        private DevExpress.XtraReports.UI.XRTableRow tableRow30;
        private DevExpress.XtraReports.UI.XRTableCell tableCell153;
        private DevExpress.XtraReports.UI.XRTableCell tableCell154;
        private DevExpress.XtraReports.UI.XRTableCell tableCell155;
        private DevExpress.XtraReports.UI.XRTableCell tableCell156;
        private DevExpress.XtraReports.UI.XRTableCell tableCell157;
        private DevExpress.XtraReports.UI.XRTableCell tableCell158;
        private DevExpress.XtraReports.UI.XRTableRow tableRow31;
        private DevExpress.XtraReports.UI.XRTableCell tableCell159;
        private DevExpress.XtraReports.UI.XRTableCell tableCell160;
        private DevExpress.XtraReports.UI.XRTableCell tableCell161;
        private DevExpress.XtraReports.UI.XRTableCell tableCell162;
        private DevExpress.XtraReports.UI.XRTableCell tableCell163;
        private DevExpress.XtraReports.UI.XRTableCell tableCell164;
        private DevExpress.XtraReports.UI.XRTableRow tableRow32;
        private DevExpress.XtraReports.UI.XRTableCell tableCell165;
        private DevExpress.XtraReports.UI.XRTableCell tableCell166;
        private DevExpress.XtraReports.UI.XRTableCell tableCell167;
        private DevExpress.XtraReports.UI.XRTableCell tableCell168;
        private DevExpress.XtraReports.UI.XRTableCell tableCell169;
        private DevExpress.XtraReports.UI.XRTableCell tableCell170;
        /// <summary>
        /// Last row and cell group declared. When adding a control, declare its field and add its
        /// GetControl line in InitializeComponent, or it stays null.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow33;
        private DevExpress.XtraReports.UI.XRTableCell tableCell171;
        private DevExpress.XtraReports.UI.XRTableCell tableCell172;
        private DevExpress.XtraReports.UI.XRTableCell tableCell173;
        private DevExpress.XtraReports.UI.XRTableCell tableCell174;
        private DevExpress.XtraReports.UI.XRTableCell tableCell175;
        private DevExpress.XtraReports.UI.XRTableCell tableCell176;
        /// <summary>
        /// The parameterless constructor is the only one shown. Each new instance loads its layout
        /// by calling InitializeComponent.
        /// </summary>
        public RSW2014_Re24()
        {
            // Has to run before any code touches the control fields, because every one of them is
            // assigned only inside this call.
            InitializeComponent();
        }

        /// <summary>
        /// Creates a ReportInitializer for this report and the layout resource, then assigns every
        /// field with GetControl&lt;T&gt;(name). Each call passes the control type, and the field's
        /// own name as the lookup string. The resource string is the namespace
        /// "PU.Views.FormsRSW1_2014.Report" plus the class name "RSW2014_Re24" plus ".repx". It is
        /// a literal, though, so renaming the class or moving it to another namespace does not
        /// update it, and it must be edited to match the embedded resource. The assignments follow
        /// the field declaration order, and each one is independent of the others.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re24.repx");
            this.topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            this.PageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
            this.label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            this.table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            this.label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            this.tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
            this.tableRow3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
            this.tableRow4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
            this.tableRow6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow6");
            this.tableRow8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow8");
            this.tableRow9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow9");
            this.tableRow10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow10");
            this.tableRow7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
            this.tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
            this.tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
            this.tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
            this.tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
            this.tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
            this.tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
            this.tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
            this.tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
            this.tableCell32 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
            this.tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
            this.tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
            this.tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
            this.tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
            this.tableCell34 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
            this.tableCell44 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
            this.tableCell54 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell54");
            this.tableCell16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
            this.tableCell31 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
            this.tableCell23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            this.tableCell24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            this.tableCell38 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
            this.tableCell48 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell48");
            this.tableCell58 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell58");
            this.tableCell41 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
            this.tableCell26 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            this.tableCell27 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
            this.tableCell39 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
            this.tableCell49 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell49");
            this.tableCell59 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell59");
            this.tableCell51 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell51");
            this.tableCell29 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            this.tableCell30 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
            this.tableCell40 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
            this.tableCell50 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
            this.tableCell60 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell60");
            this.tableCell19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
            this.tableCell21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
            this.tableCell37 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
            this.tableCell47 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
            this.tableCell57 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
            this.tableCell64 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
            this.label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            this.label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            this.label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            this.label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            this.label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            this.label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            this.label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            this.label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            this.label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            this.label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
            this.label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
            this.label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
            this.label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
            this.label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
            this.label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            this.label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label21");
            this.label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
            this.label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
            this.label24 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label24");
            this.tableRow2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
            this.tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
            this.tableCell14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
            this.tableCell15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
            this.tableCell17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
            this.tableCell18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
            this.tableCell20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
            this.tableRow5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
            this.tableCell22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            this.tableRow11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow11");
            this.tableCell42 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell42");
            this.tableCell43 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell43");
            this.tableCell45 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell45");
            this.tableCell46 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
            this.tableCell52 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell52");
            this.tableCell53 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell53");
            this.tableRow12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow12");
            this.tableCell55 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell55");
            this.tableCell56 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell56");
            this.tableCell61 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell61");
            this.tableCell62 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell62");
            this.tableCell63 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell63");
            this.tableCell65 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell65");
            this.tableRow13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow13");
            this.tableCell66 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell66");
            this.tableCell67 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell67");
            this.tableCell68 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell68");
            this.tableCell69 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell69");
            this.tableCell70 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell70");
            this.tableCell71 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell71");
            this.tableRow14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow14");
            this.tableCell72 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell72");
            this.tableCell73 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell73");
            this.tableCell74 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell74");
            this.tableCell75 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell75");
            this.tableCell76 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell76");
            this.tableCell77 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell77");
            this.tableRow15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow15");
            this.tableCell78 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell78");
            this.tableCell79 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell79");
            this.tableCell80 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell80");
            this.tableCell81 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell81");
            this.tableCell82 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell82");
            this.tableCell83 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell83");
            this.tableRow16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow16");
            this.tableCell84 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell84");
            this.tableRow17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow17");
            this.tableCell90 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell90");
            this.tableCell91 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell91");
            this.tableCell92 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell92");
            this.tableCell93 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell93");
            this.tableCell94 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell94");
            this.tableCell95 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell95");
            this.tableRow18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow18");
            this.tableCell96 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell96");
            this.tableCell97 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell97");
            this.tableCell98 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell98");
            this.tableCell99 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell99");
            this.tableCell100 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell100");
            this.tableCell101 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell101");
            this.tableRow19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow19");
            this.tableCell102 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell102");
            this.tableCell103 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell103");
            this.tableCell104 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell104");
            this.tableCell105 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell105");
            this.tableCell106 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell106");
            this.tableCell107 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell107");
            this.tableRow20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow20");
            this.tableCell108 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell108");
            this.tableCell109 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell109");
            this.tableCell110 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell110");
            this.tableCell111 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell111");
            this.tableCell112 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell112");
            this.tableCell113 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell113");
            this.tableRow21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow21");
            this.tableCell114 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell114");
            this.tableCell115 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell115");
            this.tableCell116 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell116");
            this.tableCell117 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell117");
            this.tableCell118 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell118");
            this.tableCell119 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell119");
            this.tableRow22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow22");
            this.tableCell120 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell120");
            this.tableRow23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow23");
            this.tableCell126 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell126");
            this.tableCell127 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell127");
            this.tableCell128 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell128");
            this.tableCell129 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell129");
            this.tableCell130 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell130");
            this.tableCell131 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell131");
            this.tableRow24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow24");
            this.tableCell132 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell132");
            this.tableCell133 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell133");
            this.tableCell134 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell134");
            this.tableCell135 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell135");
            this.tableCell136 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell136");
            this.tableCell137 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell137");
            this.tableRow25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow25");
            this.tableCell25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            this.tableCell28 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
            this.tableCell33 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
            this.tableCell35 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
            this.tableCell36 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
            this.tableCell85 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell85");
            this.tableRow26 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow26");
            this.tableCell86 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell86");
            this.tableCell87 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell87");
            this.tableCell88 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell88");
            this.tableCell89 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell89");
            this.tableCell121 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell121");
            this.tableCell122 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell122");
            this.tableRow27 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow27");
            this.tableCell123 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell123");
            this.tableCell124 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell124");
            this.tableCell125 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell125");
            this.tableCell138 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell138");
            this.tableCell139 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell139");
            this.tableCell140 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell140");
            this.tableRow28 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow28");
            this.tableCell141 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell141");
            this.tableRow29 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow29");
            this.tableCell147 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell147");
            this.tableCell148 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell148");
            this.tableCell149 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell149");
            this.tableCell150 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell150");
            this.tableCell151 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell151");
            this.tableCell152 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell152");
            this.tableRow30 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow30");
            this.tableCell153 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell153");
            this.tableCell154 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell154");
            this.tableCell155 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell155");
            this.tableCell156 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell156");
            this.tableCell157 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell157");
            this.tableCell158 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell158");
            this.tableRow31 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow31");
            this.tableCell159 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell159");
            this.tableCell160 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell160");
            this.tableCell161 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell161");
            this.tableCell162 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell162");
            this.tableCell163 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell163");
            this.tableCell164 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell164");
            this.tableRow32 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow32");
            this.tableCell165 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell165");
            this.tableCell166 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell166");
            this.tableCell167 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell167");
            this.tableCell168 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell168");
            this.tableCell169 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell169");
            this.tableCell170 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell170");
            this.tableRow33 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow33");
            this.tableCell171 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell171");
            this.tableCell172 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell172");
            this.tableCell173 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell173");
            this.tableCell174 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell174");
            this.tableCell175 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell175");
            this.tableCell176 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell176");
        }
    }
}
