/*
 * Builds a DevExpress report whose bands, table, rows, cells and labels are described in an
 * embedded layout resource rather than constructed in code. The constructor runs
 * InitializeComponent, which creates one ReportInitializer for this report and that resource name,
 * then asks it for each control by its name and keeps the result in a typed field. No other member
 * reads or changes these fields here, so the file only makes the designed controls reachable by
 * name from code. What the report prints, and how, is set by the layout resource.
 */
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
namespace PU.Views.FormsRSW1_2014.Report
{
    /// <summary>
    /// Each private field below is assigned exactly once, in InitializeComponent, from the control
    /// with the same name in the layout. The fields are all null until that method has run.
    /// </summary>
    public class RSW2014_Re1 : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The band fields follow the XtraReports band model: report header, detail, page footer
        /// and the two margin bands. Which content sits in which band comes from the layout, not
        /// from this class.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private PageFooterBand PageFooter;
        /// <summary>
        /// Each label field is fetched with GetControl&lt;XRLabel&gt;, so the matching control in
        /// the layout is expected to be a label.
        /// </summary>
        private XRLabel label7;
        /// <summary>
        /// table1 is the only XRTable fetched here. The row and cell fields below are looked up by
        /// name on their own, not read through table1.
        /// </summary>
        private XRTable table1;
        private XRLabel label1;
        /// <summary>
        /// The order of these declarations has no effect on the printed report. The row order comes
        /// from the layout, so declaring tableRow8, 9 and 10 before tableRow7 changes nothing.
        /// </summary>
        private XRTableRow tableRow1;
        private XRTableRow tableRow2;
        private XRTableRow tableRow3;
        private XRTableRow tableRow4;
        private XRTableRow tableRow5;
        private XRTableRow tableRow6;
        private XRTableRow tableRow8;
        private XRTableRow tableRow9;
        private XRTableRow tableRow10;
        private XRTableRow tableRow7;
        private XRTableRow tableRow11;
        private XRTableRow tableRow12;
        private XRTableRow tableRow13;
        private XRTableRow tableRow14;
        private XRTableRow tableRow15;
        private XRTableRow tableRow16;
        private XRTableRow tableRow17;
        private XRTableRow tableRow18;
        private XRTableRow tableRow19;
        /// <summary>
        /// The cell numbers skip some values, so a field exists only for the exact name string
        /// passed for it in InitializeComponent. Adding a field means adding a matching GetControl
        /// call with the control's name as it appears in the layout.
        /// </summary>
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell3;
        private XRTableCell tableCell68;
        private XRTableCell tableCell4;
        private XRTableCell tableCell5;
        private XRTableCell tableCell6;
        private XRTableCell tableCell32;
        private XRTableCell tableCell52;
        private XRTableCell tableCell69;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell9;
        private XRTableCell tableCell33;
        private XRTableCell tableCell43;
        private XRTableCell tableCell53;
        private XRTableCell tableCell42;
        private XRTableCell tableCell70;
        private XRTableCell tableCell10;
        private XRTableCell tableCell11;
        private XRTableCell tableCell12;
        private XRTableCell tableCell34;
        private XRTableCell tableCell44;
        private XRTableCell tableCell54;
        private XRTableCell tableCell61;
        private XRTableCell tableCell71;
        private XRTableCell tableCell13;
        private XRTableCell tableCell14;
        private XRTableCell tableCell15;
        private XRTableCell tableCell35;
        private XRTableCell tableCell45;
        private XRTableCell tableCell55;
        private XRTableCell tableCell62;
        private XRTableCell tableCell72;
        private XRTableCell tableCell16;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRTableCell tableCell36;
        private XRTableCell tableCell46;
        private XRTableCell tableCell56;
        private XRTableCell tableCell63;
        private XRTableCell tableCell73;
        private XRTableCell tableCell22;
        private XRTableCell tableCell31;
        private XRTableCell tableCell23;
        private XRTableCell tableCell24;
        private XRTableCell tableCell38;
        private XRTableCell tableCell48;
        private XRTableCell tableCell58;
        private XRTableCell tableCell65;
        private XRTableCell tableCell75;
        private XRTableCell tableCell25;
        private XRTableCell tableCell41;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell39;
        private XRTableCell tableCell49;
        private XRTableCell tableCell59;
        private XRTableCell tableCell66;
        private XRTableCell tableCell76;
        private XRTableCell tableCell28;
        private XRTableCell tableCell51;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell40;
        private XRTableCell tableCell50;
        private XRTableCell tableCell60;
        private XRTableCell tableCell67;
        private XRTableCell tableCell77;
        private XRTableCell tableCell19;
        private XRTableCell tableCell21;
        private XRTableCell tableCell37;
        private XRTableCell tableCell47;
        private XRTableCell tableCell57;
        private XRTableCell tableCell64;
        private XRTableCell tableCell74;
        private XRTableCell tableCell78;
        private XRTableCell tableCell79;
        private XRTableCell tableCell81;
        private XRTableCell tableCell82;
        private XRTableCell tableCell83;
        private XRTableCell tableCell84;
        private XRTableCell tableCell85;
        private XRTableCell tableCell86;
        private XRTableCell tableCell87;
        private XRTableCell tableCell88;
        private XRTableCell tableCell90;
        private XRTableCell tableCell91;
        private XRTableCell tableCell92;
        private XRTableCell tableCell93;
        private XRTableCell tableCell94;
        private XRTableCell tableCell95;
        private XRTableCell tableCell96;
        private XRTableCell tableCell97;
        private XRTableCell tableCell99;
        private XRTableCell tableCell100;
        private XRTableCell tableCell101;
        private XRTableCell tableCell102;
        private XRTableCell tableCell103;
        private XRTableCell tableCell104;
        private XRTableCell tableCell105;
        private XRTableCell tableCell106;
        private XRTableCell tableCell108;
        private XRTableCell tableCell109;
        private XRTableCell tableCell110;
        private XRTableCell tableCell111;
        private XRTableCell tableCell112;
        private XRTableCell tableCell113;
        private XRTableCell tableCell114;
        private XRTableCell tableCell115;
        private XRTableCell tableCell116;
        private XRTableCell tableCell117;
        private XRTableCell tableCell118;
        private XRTableCell tableCell119;
        private XRTableCell tableCell120;
        private XRTableCell tableCell121;
        private XRTableCell tableCell122;
        private XRTableCell tableCell123;
        private XRTableCell tableCell124;
        private XRTableCell tableCell125;
        private XRTableCell tableCell126;
        private XRTableCell tableCell127;
        private XRTableCell tableCell128;
        private XRTableCell tableCell129;
        private XRTableCell tableCell130;
        private XRTableCell tableCell131;
        private XRTableCell tableCell132;
        private XRTableCell tableCell133;
        private XRTableCell tableCell134;
        private XRTableCell tableCell135;
        private XRTableCell tableCell136;
        private XRTableCell tableCell137;
        private XRTableCell tableCell138;
        private XRTableCell tableCell139;
        private XRTableCell tableCell140;
        private XRTableCell tableCell141;
        private XRTableCell tableCell142;
        private XRTableCell tableCell144;
        private XRTableCell tableCell145;
        private XRTableCell tableCell146;
        private XRTableCell tableCell147;
        private XRTableCell tableCell148;
        private XRTableCell tableCell149;
        private XRTableCell tableCell150;
        private XRTableCell tableCell151;
        private XRTableCell tableCell153;
        private XRTableCell tableCell154;
        private XRTableCell tableCell155;
        private XRTableCell tableCell156;
        private XRTableCell tableCell157;
        private XRTableCell tableCell158;
        private XRTableCell tableCell159;
        /// <summary>
        /// These labels are fetched last, after every table cell. The calls do not depend on one
        /// another, so their order does not matter.
        /// </summary>
        private XRLabel label2;
        private XRLabel label3;
        private XRLabel label4;
        private XRLabel label5;
        private XRLabel label12;
        private XRLabel label11;
        private XRLabel label10;
        private XRLabel label9;
        private XRLabel label8;
        private XRLabel label6;

        /// <summary>
        /// Calls InitializeComponent first. Any code added here that uses a field must come after
        /// that call, or it will find the field still null.
        /// </summary>
        public RSW2014_Re1()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Creates the ReportInitializer before any lookup because every GetControl call goes
        /// through it. The resource string must match the full name of the embedded layout
        /// resource, which is namespace plus file name, for example
        /// PU.Views.FormsRSW1_2014.Report.RSW2014_Re1.repx. Each string passed to GetControl must
        /// match a control name in that layout, and the type argument must match that control's
        /// type. For example, GetControl&lt;XRTableCell&gt;("tableCell68") fills tableCell68 from
        /// the layout control named tableCell68. If a control is renamed in the layout, its string
        /// here has to change with it.
        /// </summary>
        private void InitializeComponent()
        {
            ReportInitializer initializer = new ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re1.repx");
            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            ReportHeader = initializer.GetControl<ReportHeaderBand>("ReportHeader");
            PageFooter = initializer.GetControl<PageFooterBand>("PageFooter");
            label7 = initializer.GetControl<XRLabel>("label7");
            table1 = initializer.GetControl<XRTable>("table1");
            label1 = initializer.GetControl<XRLabel>("label1");
            tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
            tableRow2 = initializer.GetControl<XRTableRow>("tableRow2");
            tableRow3 = initializer.GetControl<XRTableRow>("tableRow3");
            tableRow4 = initializer.GetControl<XRTableRow>("tableRow4");
            tableRow5 = initializer.GetControl<XRTableRow>("tableRow5");
            tableRow6 = initializer.GetControl<XRTableRow>("tableRow6");
            tableRow8 = initializer.GetControl<XRTableRow>("tableRow8");
            tableRow9 = initializer.GetControl<XRTableRow>("tableRow9");
            tableRow10 = initializer.GetControl<XRTableRow>("tableRow10");
            tableRow7 = initializer.GetControl<XRTableRow>("tableRow7");
            tableRow11 = initializer.GetControl<XRTableRow>("tableRow11");
            tableRow12 = initializer.GetControl<XRTableRow>("tableRow12");
            tableRow13 = initializer.GetControl<XRTableRow>("tableRow13");
            tableRow14 = initializer.GetControl<XRTableRow>("tableRow14");
            tableRow15 = initializer.GetControl<XRTableRow>("tableRow15");
            tableRow16 = initializer.GetControl<XRTableRow>("tableRow16");
            tableRow17 = initializer.GetControl<XRTableRow>("tableRow17");
            tableRow18 = initializer.GetControl<XRTableRow>("tableRow18");
            tableRow19 = initializer.GetControl<XRTableRow>("tableRow19");
            tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            tableCell68 = initializer.GetControl<XRTableCell>("tableCell68");
            tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            tableCell32 = initializer.GetControl<XRTableCell>("tableCell32");
            tableCell52 = initializer.GetControl<XRTableCell>("tableCell52");
            tableCell69 = initializer.GetControl<XRTableCell>("tableCell69");
            tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            tableCell33 = initializer.GetControl<XRTableCell>("tableCell33");
            tableCell43 = initializer.GetControl<XRTableCell>("tableCell43");
            tableCell53 = initializer.GetControl<XRTableCell>("tableCell53");
            tableCell42 = initializer.GetControl<XRTableCell>("tableCell42");
            tableCell70 = initializer.GetControl<XRTableCell>("tableCell70");
            tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            tableCell34 = initializer.GetControl<XRTableCell>("tableCell34");
            tableCell44 = initializer.GetControl<XRTableCell>("tableCell44");
            tableCell54 = initializer.GetControl<XRTableCell>("tableCell54");
            tableCell61 = initializer.GetControl<XRTableCell>("tableCell61");
            tableCell71 = initializer.GetControl<XRTableCell>("tableCell71");
            tableCell13 = initializer.GetControl<XRTableCell>("tableCell13");
            tableCell14 = initializer.GetControl<XRTableCell>("tableCell14");
            tableCell15 = initializer.GetControl<XRTableCell>("tableCell15");
            tableCell35 = initializer.GetControl<XRTableCell>("tableCell35");
            tableCell45 = initializer.GetControl<XRTableCell>("tableCell45");
            tableCell55 = initializer.GetControl<XRTableCell>("tableCell55");
            tableCell62 = initializer.GetControl<XRTableCell>("tableCell62");
            tableCell72 = initializer.GetControl<XRTableCell>("tableCell72");
            tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            tableCell18 = initializer.GetControl<XRTableCell>("tableCell18");
            tableCell36 = initializer.GetControl<XRTableCell>("tableCell36");
            tableCell46 = initializer.GetControl<XRTableCell>("tableCell46");
            tableCell56 = initializer.GetControl<XRTableCell>("tableCell56");
            tableCell63 = initializer.GetControl<XRTableCell>("tableCell63");
            tableCell73 = initializer.GetControl<XRTableCell>("tableCell73");
            tableCell22 = initializer.GetControl<XRTableCell>("tableCell22");
            tableCell31 = initializer.GetControl<XRTableCell>("tableCell31");
            tableCell23 = initializer.GetControl<XRTableCell>("tableCell23");
            tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            tableCell38 = initializer.GetControl<XRTableCell>("tableCell38");
            tableCell48 = initializer.GetControl<XRTableCell>("tableCell48");
            tableCell58 = initializer.GetControl<XRTableCell>("tableCell58");
            tableCell65 = initializer.GetControl<XRTableCell>("tableCell65");
            tableCell75 = initializer.GetControl<XRTableCell>("tableCell75");
            tableCell25 = initializer.GetControl<XRTableCell>("tableCell25");
            tableCell41 = initializer.GetControl<XRTableCell>("tableCell41");
            tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            tableCell27 = initializer.GetControl<XRTableCell>("tableCell27");
            tableCell39 = initializer.GetControl<XRTableCell>("tableCell39");
            tableCell49 = initializer.GetControl<XRTableCell>("tableCell49");
            tableCell59 = initializer.GetControl<XRTableCell>("tableCell59");
            tableCell66 = initializer.GetControl<XRTableCell>("tableCell66");
            tableCell76 = initializer.GetControl<XRTableCell>("tableCell76");
            tableCell28 = initializer.GetControl<XRTableCell>("tableCell28");
            tableCell51 = initializer.GetControl<XRTableCell>("tableCell51");
            tableCell29 = initializer.GetControl<XRTableCell>("tableCell29");
            tableCell30 = initializer.GetControl<XRTableCell>("tableCell30");
            tableCell40 = initializer.GetControl<XRTableCell>("tableCell40");
            tableCell50 = initializer.GetControl<XRTableCell>("tableCell50");
            tableCell60 = initializer.GetControl<XRTableCell>("tableCell60");
            tableCell67 = initializer.GetControl<XRTableCell>("tableCell67");
            tableCell77 = initializer.GetControl<XRTableCell>("tableCell77");
            tableCell19 = initializer.GetControl<XRTableCell>("tableCell19");
            tableCell21 = initializer.GetControl<XRTableCell>("tableCell21");
            tableCell37 = initializer.GetControl<XRTableCell>("tableCell37");
            tableCell47 = initializer.GetControl<XRTableCell>("tableCell47");
            tableCell57 = initializer.GetControl<XRTableCell>("tableCell57");
            tableCell64 = initializer.GetControl<XRTableCell>("tableCell64");
            tableCell74 = initializer.GetControl<XRTableCell>("tableCell74");
            tableCell78 = initializer.GetControl<XRTableCell>("tableCell78");
            tableCell79 = initializer.GetControl<XRTableCell>("tableCell79");
            tableCell81 = initializer.GetControl<XRTableCell>("tableCell81");
            tableCell82 = initializer.GetControl<XRTableCell>("tableCell82");
            tableCell83 = initializer.GetControl<XRTableCell>("tableCell83");
            tableCell84 = initializer.GetControl<XRTableCell>("tableCell84");
            tableCell85 = initializer.GetControl<XRTableCell>("tableCell85");
            tableCell86 = initializer.GetControl<XRTableCell>("tableCell86");
            tableCell87 = initializer.GetControl<XRTableCell>("tableCell87");
            tableCell88 = initializer.GetControl<XRTableCell>("tableCell88");
            tableCell90 = initializer.GetControl<XRTableCell>("tableCell90");
            tableCell91 = initializer.GetControl<XRTableCell>("tableCell91");
            tableCell92 = initializer.GetControl<XRTableCell>("tableCell92");
            tableCell93 = initializer.GetControl<XRTableCell>("tableCell93");
            tableCell94 = initializer.GetControl<XRTableCell>("tableCell94");
            tableCell95 = initializer.GetControl<XRTableCell>("tableCell95");
            tableCell96 = initializer.GetControl<XRTableCell>("tableCell96");
            tableCell97 = initializer.GetControl<XRTableCell>("tableCell97");
            tableCell99 = initializer.GetControl<XRTableCell>("tableCell99");
            tableCell100 = initializer.GetControl<XRTableCell>("tableCell100");
            tableCell101 = initializer.GetControl<XRTableCell>("tableCell101");
            tableCell102 = initializer.GetControl<XRTableCell>("tableCell102");
            tableCell103 = initializer.GetControl<XRTableCell>("tableCell103");
            tableCell104 = initializer.GetControl<XRTableCell>("tableCell104");
            tableCell105 = initializer.GetControl<XRTableCell>("tableCell105");
            tableCell106 = initializer.GetControl<XRTableCell>("tableCell106");
            tableCell108 = initializer.GetControl<XRTableCell>("tableCell108");
            tableCell109 = initializer.GetControl<XRTableCell>("tableCell109");
            tableCell110 = initializer.GetControl<XRTableCell>("tableCell110");
            tableCell111 = initializer.GetControl<XRTableCell>("tableCell111");
            tableCell112 = initializer.GetControl<XRTableCell>("tableCell112");
            tableCell113 = initializer.GetControl<XRTableCell>("tableCell113");
            tableCell114 = initializer.GetControl<XRTableCell>("tableCell114");
            tableCell115 = initializer.GetControl<XRTableCell>("tableCell115");
            tableCell116 = initializer.GetControl<XRTableCell>("tableCell116");
            tableCell117 = initializer.GetControl<XRTableCell>("tableCell117");
            tableCell118 = initializer.GetControl<XRTableCell>("tableCell118");
            tableCell119 = initializer.GetControl<XRTableCell>("tableCell119");
            tableCell120 = initializer.GetControl<XRTableCell>("tableCell120");
            tableCell121 = initializer.GetControl<XRTableCell>("tableCell121");
            tableCell122 = initializer.GetControl<XRTableCell>("tableCell122");
            tableCell123 = initializer.GetControl<XRTableCell>("tableCell123");
            tableCell124 = initializer.GetControl<XRTableCell>("tableCell124");
            tableCell125 = initializer.GetControl<XRTableCell>("tableCell125");
            tableCell126 = initializer.GetControl<XRTableCell>("tableCell126");
            tableCell127 = initializer.GetControl<XRTableCell>("tableCell127");
            tableCell128 = initializer.GetControl<XRTableCell>("tableCell128");
            tableCell129 = initializer.GetControl<XRTableCell>("tableCell129");
            tableCell130 = initializer.GetControl<XRTableCell>("tableCell130");
            tableCell131 = initializer.GetControl<XRTableCell>("tableCell131");
            tableCell132 = initializer.GetControl<XRTableCell>("tableCell132");
            tableCell133 = initializer.GetControl<XRTableCell>("tableCell133");
            tableCell134 = initializer.GetControl<XRTableCell>("tableCell134");
            tableCell135 = initializer.GetControl<XRTableCell>("tableCell135");
            tableCell136 = initializer.GetControl<XRTableCell>("tableCell136");
            tableCell137 = initializer.GetControl<XRTableCell>("tableCell137");
            tableCell138 = initializer.GetControl<XRTableCell>("tableCell138");
            tableCell139 = initializer.GetControl<XRTableCell>("tableCell139");
            tableCell140 = initializer.GetControl<XRTableCell>("tableCell140");
            tableCell141 = initializer.GetControl<XRTableCell>("tableCell141");
            tableCell142 = initializer.GetControl<XRTableCell>("tableCell142");
            tableCell144 = initializer.GetControl<XRTableCell>("tableCell144");
            tableCell145 = initializer.GetControl<XRTableCell>("tableCell145");
            tableCell146 = initializer.GetControl<XRTableCell>("tableCell146");
            tableCell147 = initializer.GetControl<XRTableCell>("tableCell147");
            tableCell148 = initializer.GetControl<XRTableCell>("tableCell148");
            tableCell149 = initializer.GetControl<XRTableCell>("tableCell149");
            tableCell150 = initializer.GetControl<XRTableCell>("tableCell150");
            tableCell151 = initializer.GetControl<XRTableCell>("tableCell151");
            tableCell153 = initializer.GetControl<XRTableCell>("tableCell153");
            tableCell154 = initializer.GetControl<XRTableCell>("tableCell154");
            tableCell155 = initializer.GetControl<XRTableCell>("tableCell155");
            tableCell156 = initializer.GetControl<XRTableCell>("tableCell156");
            tableCell157 = initializer.GetControl<XRTableCell>("tableCell157");
            tableCell158 = initializer.GetControl<XRTableCell>("tableCell158");
            tableCell159 = initializer.GetControl<XRTableCell>("tableCell159");
            label2 = initializer.GetControl<XRLabel>("label2");
            label3 = initializer.GetControl<XRLabel>("label3");
            label4 = initializer.GetControl<XRLabel>("label4");
            label5 = initializer.GetControl<XRLabel>("label5");
            label12 = initializer.GetControl<XRLabel>("label12");
            label11 = initializer.GetControl<XRLabel>("label11");
            label10 = initializer.GetControl<XRLabel>("label10");
            label9 = initializer.GetControl<XRLabel>("label9");
            label8 = initializer.GetControl<XRLabel>("label8");
            label6 = initializer.GetControl<XRLabel>("label6");
        }
    }
}
