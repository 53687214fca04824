/*
 * Defines a DevExpress report whose bands, table, rows, cells and labels are not built in code but
 * fetched by name. The constructor calls InitializeComponent. That method creates a
 * ReportInitializer for this instance with a .repx layout name, then asks it for each control by a
 * string key and an expected type. Each result is stored in a private field of the same name. No
 * data binding, event handling or sizing appears here, so the fields serve only as typed handles
 * for code that changes the report later.
 */
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW1_2014.Report
{
    /// <summary>
    /// A report class for the layout named in InitializeComponent. It depends on the XtraReport
    /// base class for printing and preview.
    /// </summary>
    public class RSW2014_Re21_2015 : XtraReport
    {
        /// <summary>
        /// These band fields hold the report's sections as looked up from the layout. Their
        /// placement and heights are not set in this code.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private PageFooterBand PageFooter;
        /// <summary>
        /// These labels are assigned like every other field, by a matching string key in
        /// InitializeComponent.
        /// </summary>
        private XRLabel label15;
        private XRLabel label14;
        private XRLabel label13;
        /// <summary>
        /// The single table that owns the rows and cells declared below. Its structure comes from
        /// the layout, not from this class.
        /// </summary>
        private XRTable table1;
        private XRLabel label1;
        private XRLabel label7;
        /// <summary>
        /// The rows are numbered 1 to 20 but declared out of numeric order. Declaration order means
        /// nothing here, because each field is matched only through its name string.
        /// </summary>
        private XRTableRow tableRow1;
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
        private XRTableRow tableRow15;
        private XRTableRow tableRow16;
        private XRTableRow tableRow18;
        private XRTableRow tableRow19;
        private XRTableRow tableRow13;
        private XRTableRow tableRow14;
        private XRTableRow tableRow17;
        private XRTableRow tableRow20;
        private XRTableRow tableRow2;
        /// <summary>
        /// The cell numbers have gaps and do not follow any row order. Which row holds a given cell
        /// is not visible in this code.
        /// </summary>
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell3;
        private XRTableCell tableCell4;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell9;
        private XRTableCell tableCell5;
        private XRTableCell tableCell32;
        private XRTableCell tableCell6;
        private XRTableCell tableCell10;
        private XRTableCell tableCell11;
        private XRTableCell tableCell12;
        private XRTableCell tableCell34;
        private XRTableCell tableCell44;
        private XRTableCell tableCell54;
        private XRTableCell tableCell13;
        private XRTableCell tableCell16;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRTableCell tableCell36;
        private XRTableCell tableCell46;
        private XRTableCell tableCell56;
        private XRTableCell tableCell31;
        private XRTableCell tableCell23;
        private XRTableCell tableCell24;
        private XRTableCell tableCell38;
        private XRTableCell tableCell48;
        private XRTableCell tableCell58;
        private XRTableCell tableCell41;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell39;
        private XRTableCell tableCell49;
        private XRTableCell tableCell59;
        private XRTableCell tableCell51;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell40;
        private XRTableCell tableCell50;
        private XRTableCell tableCell60;
        private XRTableCell tableCell19;
        private XRTableCell tableCell21;
        private XRTableCell tableCell37;
        private XRTableCell tableCell47;
        private XRTableCell tableCell57;
        private XRTableCell tableCell64;
        private XRTableCell tableCell79;
        private XRTableCell tableCell14;
        private XRTableCell tableCell81;
        private XRTableCell tableCell82;
        private XRTableCell tableCell83;
        private XRTableCell tableCell84;
        private XRTableCell tableCell85;
        private XRTableCell tableCell88;
        private XRTableCell tableCell15;
        private XRTableCell tableCell90;
        private XRTableCell tableCell91;
        private XRTableCell tableCell92;
        private XRTableCell tableCell93;
        private XRTableCell tableCell94;
        private XRTableCell tableCell116;
        private XRTableCell tableCell117;
        private XRTableCell tableCell118;
        private XRTableCell tableCell119;
        private XRTableCell tableCell120;
        private XRTableCell tableCell121;
        private XRTableCell tableCell125;
        private XRTableCell tableCell126;
        private XRTableCell tableCell127;
        private XRTableCell tableCell128;
        private XRTableCell tableCell129;
        private XRTableCell tableCell130;
        private XRTableCell tableCell142;
        private XRTableCell tableCell151;
        private XRTableCell tableCell153;
        private XRTableCell tableCell154;
        private XRTableCell tableCell155;
        private XRTableCell tableCell156;
        private XRTableCell tableCell157;
        private XRTableCell tableCell136;
        private XRTableCell tableCell80;
        private XRTableCell tableCell89;
        private XRTableCell tableCell97;
        private XRTableCell tableCell98;
        private XRTableCell tableCell99;
        private XRTableCell tableCell137;
        private XRTableCell tableCell103;
        private XRTableCell tableCell104;
        private XRTableCell tableCell105;
        private XRTableCell tableCell106;
        private XRTableCell tableCell107;
        private XRTableCell tableCell138;
        private XRTableCell tableCell111;
        private XRTableCell tableCell112;
        private XRTableCell tableCell113;
        private XRTableCell tableCell114;
        private XRTableCell tableCell133;
        private XRTableCell tableCell139;
        private XRTableCell tableCell141;
        private XRTableCell tableCell143;
        private XRTableCell tableCell152;
        private XRTableCell tableCell160;
        private XRTableCell tableCell161;
        private XRTableCell tableCell20;
        private XRTableCell tableCell22;
        private XRTableCell tableCell25;
        private XRTableCell tableCell28;
        private XRTableCell tableCell33;
        private XRTableCell tableCell35;
        /// <summary>
        /// A second group of labels, fetched after the table cells in the same way as the first
        /// group.
        /// </summary>
        private XRLabel label4;
        private XRLabel label2;
        private XRLabel label3;
        private XRLabel label5;
        private XRLabel label6;
        private XRLabel label8;
        private XRLabel label9;
        private XRLabel label10;
        private XRLabel label11;
        private XRLabel label12;

        /// <summary>
        /// By the time the constructor returns, InitializeComponent has assigned every field,
        /// unless a lookup throws first.
        /// </summary>
        public RSW2014_Re21_2015()
        {
            // This must stay the first step, because any later constructor code that touches a
            // field would otherwise see null.
            InitializeComponent();
        }

        /// <summary>
        /// The layout name is the class's full namespace plus its class name plus .repx, written as
        /// a literal string. Renaming or moving the class does not update that string. Each
        /// GetControl key is the only link between a field and a control in the layout. Renaming a
        /// field leaves its lookup unchanged. Changing a key string changes which control the field
        /// receives. A new control needs both a field and a matching GetControl line here.
        /// </summary>
        private void InitializeComponent()
        {
            var initializer = new ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re21_2015.repx");

            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            ReportHeader = initializer.GetControl<ReportHeaderBand>("ReportHeader");
            PageFooter = initializer.GetControl<PageFooterBand>("PageFooter");
            label15 = initializer.GetControl<XRLabel>("label15");
            label14 = initializer.GetControl<XRLabel>("label14");
            label13 = initializer.GetControl<XRLabel>("label13");
            table1 = initializer.GetControl<XRTable>("table1");
            label1 = initializer.GetControl<XRLabel>("label1");
            label7 = initializer.GetControl<XRLabel>("label7");

            tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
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
            tableRow15 = initializer.GetControl<XRTableRow>("tableRow15");
            tableRow16 = initializer.GetControl<XRTableRow>("tableRow16");
            tableRow18 = initializer.GetControl<XRTableRow>("tableRow18");
            tableRow19 = initializer.GetControl<XRTableRow>("tableRow19");
            tableRow13 = initializer.GetControl<XRTableRow>("tableRow13");
            tableRow14 = initializer.GetControl<XRTableRow>("tableRow14");
            tableRow17 = initializer.GetControl<XRTableRow>("tableRow17");
            tableRow20 = initializer.GetControl<XRTableRow>("tableRow20");
            tableRow2 = initializer.GetControl<XRTableRow>("tableRow2");

            tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            tableCell32 = initializer.GetControl<XRTableCell>("tableCell32");
            tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            tableCell34 = initializer.GetControl<XRTableCell>("tableCell34");
            tableCell44 = initializer.GetControl<XRTableCell>("tableCell44");
            tableCell54 = initializer.GetControl<XRTableCell>("tableCell54");
            tableCell13 = initializer.GetControl<XRTableCell>("tableCell13");
            tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            tableCell18 = initializer.GetControl<XRTableCell>("tableCell18");
            tableCell36 = initializer.GetControl<XRTableCell>("tableCell36");
            tableCell46 = initializer.GetControl<XRTableCell>("tableCell46");
            tableCell56 = initializer.GetControl<XRTableCell>("tableCell56");
            tableCell31 = initializer.GetControl<XRTableCell>("tableCell31");
            tableCell23 = initializer.GetControl<XRTableCell>("tableCell23");
            tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            tableCell38 = initializer.GetControl<XRTableCell>("tableCell38");
            tableCell48 = initializer.GetControl<XRTableCell>("tableCell48");
            tableCell58 = initializer.GetControl<XRTableCell>("tableCell58");
            tableCell41 = initializer.GetControl<XRTableCell>("tableCell41");
            tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            tableCell27 = initializer.GetControl<XRTableCell>("tableCell27");
            tableCell39 = initializer.GetControl<XRTableCell>("tableCell39");
            tableCell49 = initializer.GetControl<XRTableCell>("tableCell49");
            tableCell59 = initializer.GetControl<XRTableCell>("tableCell59");
            tableCell51 = initializer.GetControl<XRTableCell>("tableCell51");
            tableCell29 = initializer.GetControl<XRTableCell>("tableCell29");
            tableCell30 = initializer.GetControl<XRTableCell>("tableCell30");
            tableCell40 = initializer.GetControl<XRTableCell>("tableCell40");
            tableCell50 = initializer.GetControl<XRTableCell>("tableCell50");
            tableCell60 = initializer.GetControl<XRTableCell>("tableCell60");
            tableCell19 = initializer.GetControl<XRTableCell>("tableCell19");
            tableCell21 = initializer.GetControl<XRTableCell>("tableCell21");
            tableCell37 = initializer.GetControl<XRTableCell>("tableCell37");
            tableCell47 = initializer.GetControl<XRTableCell>("tableCell47");
            tableCell57 = initializer.GetControl<XRTableCell>("tableCell57");
            tableCell64 = initializer.GetControl<XRTableCell>("tableCell64");
            tableCell79 = initializer.GetControl<XRTableCell>("tableCell79");
            tableCell14 = initializer.GetControl<XRTableCell>("tableCell14");
            tableCell81 = initializer.GetControl<XRTableCell>("tableCell81");
            tableCell82 = initializer.GetControl<XRTableCell>("tableCell82");
            tableCell83 = initializer.GetControl<XRTableCell>("tableCell83");
            tableCell84 = initializer.GetControl<XRTableCell>("tableCell84");
            tableCell85 = initializer.GetControl<XRTableCell>("tableCell85");
            tableCell88 = initializer.GetControl<XRTableCell>("tableCell88");
            tableCell15 = initializer.GetControl<XRTableCell>("tableCell15");
            tableCell90 = initializer.GetControl<XRTableCell>("tableCell90");
            tableCell91 = initializer.GetControl<XRTableCell>("tableCell91");
            tableCell92 = initializer.GetControl<XRTableCell>("tableCell92");
            tableCell93 = initializer.GetControl<XRTableCell>("tableCell93");
            tableCell94 = initializer.GetControl<XRTableCell>("tableCell94");
            tableCell116 = initializer.GetControl<XRTableCell>("tableCell116");
            tableCell117 = initializer.GetControl<XRTableCell>("tableCell117");
            tableCell118 = initializer.GetControl<XRTableCell>("tableCell118");
            tableCell119 = initializer.GetControl<XRTableCell>("tableCell119");
            tableCell120 = initializer.GetControl<XRTableCell>("tableCell120");
            tableCell121 = initializer.GetControl<XRTableCell>("tableCell121");
            tableCell125 = initializer.GetControl<XRTableCell>("tableCell125");
            tableCell126 = initializer.GetControl<XRTableCell>("tableCell126");
            tableCell127 = initializer.GetControl<XRTableCell>("tableCell127");
            tableCell128 = initializer.GetControl<XRTableCell>("tableCell128");
            tableCell129 = initializer.GetControl<XRTableCell>("tableCell129");
            tableCell130 = initializer.GetControl<XRTableCell>("tableCell130");
            tableCell142 = initializer.GetControl<XRTableCell>("tableCell142");
            tableCell151 = initializer.GetControl<XRTableCell>("tableCell151");
            tableCell153 = initializer.GetControl<XRTableCell>("tableCell153");
            tableCell154 = initializer.GetControl<XRTableCell>("tableCell154");
            tableCell155 = initializer.GetControl<XRTableCell>("tableCell155");
            tableCell156 = initializer.GetControl<XRTableCell>("tableCell156");
            tableCell157 = initializer.GetControl<XRTableCell>("tableCell157");
            tableCell136 = initializer.GetControl<XRTableCell>("tableCell136");
            tableCell80 = initializer.GetControl<XRTableCell>("tableCell80");
            tableCell89 = initializer.GetControl<XRTableCell>("tableCell89");
            tableCell97 = initializer.GetControl<XRTableCell>("tableCell97");
            tableCell98 = initializer.GetControl<XRTableCell>("tableCell98");
            tableCell99 = initializer.GetControl<XRTableCell>("tableCell99");
            tableCell137 = initializer.GetControl<XRTableCell>("tableCell137");
            tableCell103 = initializer.GetControl<XRTableCell>("tableCell103");
            tableCell104 = initializer.GetControl<XRTableCell>("tableCell104");
            tableCell105 = initializer.GetControl<XRTableCell>("tableCell105");
            tableCell106 = initializer.GetControl<XRTableCell>("tableCell106");
            tableCell107 = initializer.GetControl<XRTableCell>("tableCell107");
            tableCell138 = initializer.GetControl<XRTableCell>("tableCell138");
            tableCell111 = initializer.GetControl<XRTableCell>("tableCell111");
            tableCell112 = initializer.GetControl<XRTableCell>("tableCell112");
            tableCell113 = initializer.GetControl<XRTableCell>("tableCell113");
            tableCell114 = initializer.GetControl<XRTableCell>("tableCell114");
            tableCell133 = initializer.GetControl<XRTableCell>("tableCell133");
            tableCell139 = initializer.GetControl<XRTableCell>("tableCell139");
            tableCell141 = initializer.GetControl<XRTableCell>("tableCell141");
            tableCell143 = initializer.GetControl<XRTableCell>("tableCell143");
            tableCell152 = initializer.GetControl<XRTableCell>("tableCell152");
            tableCell160 = initializer.GetControl<XRTableCell>("tableCell160");
            tableCell161 = initializer.GetControl<XRTableCell>("tableCell161");
            tableCell20 = initializer.GetControl<XRTableCell>("tableCell20");
            tableCell22 = initializer.GetControl<XRTableCell>("tableCell22");
            tableCell25 = initializer.GetControl<XRTableCell>("tableCell25");
            tableCell28 = initializer.GetControl<XRTableCell>("tableCell28");
            tableCell33 = initializer.GetControl<XRTableCell>("tableCell33");
            tableCell35 = initializer.GetControl<XRTableCell>("tableCell35");

            label4 = initializer.GetControl<XRLabel>("label4");
            label2 = initializer.GetControl<XRLabel>("label2");
            label3 = initializer.GetControl<XRLabel>("label3");
            label5 = initializer.GetControl<XRLabel>("label5");
            label6 = initializer.GetControl<XRLabel>("label6");
            label8 = initializer.GetControl<XRLabel>("label8");
            label9 = initializer.GetControl<XRLabel>("label9");
            label10 = initializer.GetControl<XRLabel>("label10");
            label11 = initializer.GetControl<XRLabel>("label11");
            label12 = initializer.GetControl<XRLabel>("label12");
        }
    }
}
