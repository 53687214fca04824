/*
 * Builds a DevExpress report whose whole layout comes from an embedded .repx resource rather than
 * from code. The constructor calls InitializeComponent, which opens that resource through a
 * ReportInitializer bound to this report. It then fetches each band, label, table, row and cell by
 * its name and stores it in the matching private field. The fields only give code typed handles to
 * controls that the layout already defines and places.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW1_2014.Report
{
    public class RSW2014_Re4 : XtraReport
    {
        /// <summary>
        /// Band fields are fetched first in InitializeComponent. They share one ReportInitializer
        /// with every control below.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private PageFooterBand PageFooter;
        /// <summary>
        /// These labels are declared in no numeric order. Each field is found by the name passed to
        /// GetControl, not by its position here, so the order can change freely.
        /// </summary>
        private XRLabel label38;
        private XRLabel label39;
        private XRLabel label42;
        private XRLabel label41;
        private XRLabel label40;
        private XRLabel label2;
        private XRLabel label4;
        private XRLabel label5;
        private XRLabel label7;
        private XRLabel label8;
        private XRLabel label1;
        /// <summary>
        /// The rows and cells below belong to this table. Each row is fetched just before its
        /// cells, but only the layout resource decides which cell sits in which row.
        /// </summary>
        private XRTable table1;
        private XRTableRow tableRow2;
        private XRTableCell tableCell15;
        private XRTableCell tableCell16;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRTableCell tableCell28;
        private XRTableRow tableRow3;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell31;
        private XRTableCell tableCell32;
        private XRTableCell tableCell42;
        private XRTableRow tableRow4;
        private XRTableCell tableCell43;
        private XRTableCell tableCell44;
        private XRTableCell tableCell45;
        private XRTableCell tableCell46;
        private XRTableCell tableCell48;
        private XRTableCell tableCell50;
        private XRTableCell tableCell52;
        private XRTableCell tableCell53;
        private XRTableCell tableCell56;
        private XRTableRow tableRow5;
        private XRTableCell tableCell57;
        private XRTableCell tableCell58;
        private XRTableCell tableCell59;
        private XRTableCell tableCell60;
        private XRTableCell tableCell61;
        private XRTableCell tableCell62;
        private XRTableCell tableCell63;
        private XRTableCell tableCell64;
        private XRTableCell tableCell65;
        private XRTableCell tableCell66;
        private XRTableCell tableCell67;
        private XRTableCell tableCell68;
        private XRTableCell tableCell69;
        private XRTableCell tableCell70;
        private XRTableRow tableRow6;
        private XRTableCell tableCell71;
        private XRTableCell tableCell72;
        private XRTableCell tableCell73;
        private XRTableCell tableCell74;
        private XRTableCell tableCell75;
        private XRTableCell tableCell76;
        private XRTableCell tableCell77;
        private XRTableCell tableCell78;
        private XRTableCell tableCell79;
        private XRTableCell tableCell80;
        private XRTableCell tableCell81;
        private XRTableCell tableCell82;
        private XRTableCell tableCell83;
        private XRTableCell tableCell84;
        private XRTableCell tableCell39;
        private XRTableCell tableCell36;
        private XRTableCell tableCell34;
        private XRTableCell tableCell20;
        private XRTableRow tableRow7;
        private XRTableCell tableCell3;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell9;
        private XRTableCell tableCell10;
        private XRTableCell tableCell11;
        private XRTableCell tableCell12;
        private XRTableCell tableCell13;
        private XRTableCell tableCell14;
        private XRTableCell tableCell85;
        private XRTableCell tableCell86;
        private XRTableCell tableCell87;
        private XRTableCell tableCell88;
        private XRTableCell tableCell89;
        private XRTableRow tableRow1;
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell4;
        private XRTableCell tableCell5;
        private XRTableCell tableCell90;

        /// <summary>
        /// Every field stays null until InitializeComponent runs, so any setup added to this
        /// constructor must come after the call.
        /// </summary>
        public RSW2014_Re4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The resource string is a literal, so renaming the class or namespace does not change it.
        /// Each name given to GetControl must match the control's name in the .repx exactly.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re4.repx");
            this.topMarginBand1 = resources.GetControl<TopMarginBand>("topMarginBand1");
            this.detailBand1 = resources.GetControl<DetailBand>("detailBand1");
            this.bottomMarginBand1 = resources.GetControl<BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = resources.GetControl<ReportHeaderBand>("ReportHeader");
            this.PageFooter = resources.GetControl<PageFooterBand>("PageFooter");
            this.label38 = resources.GetControl<XRLabel>("label38");

            this.label39 = resources.GetControl<XRLabel>("label39");

            this.label42 = resources.GetControl<XRLabel>("label42");

            this.label41 = resources.GetControl<XRLabel>("label41");

            this.label40 = resources.GetControl<XRLabel>("label40");

            this.label2 = resources.GetControl<XRLabel>("label2");

            this.label4 = resources.GetControl<XRLabel>("label4");

            this.label5 = resources.GetControl<XRLabel>("label5");

            this.label7 = resources.GetControl<XRLabel>("label7");

            this.label8 = resources.GetControl<XRLabel>("label8");

            this.label1 = resources.GetControl<XRLabel>("label1");

            this.table1 = resources.GetControl<XRTable>("table1");
            this.tableRow2 = resources.GetControl<XRTableRow>("tableRow2");
            this.tableCell15 = resources.GetControl<XRTableCell>("tableCell15");

            this.tableCell16 = resources.GetControl<XRTableCell>("tableCell16");

            this.tableCell17 = resources.GetControl<XRTableCell>("tableCell17");

            this.tableCell18 = resources.GetControl<XRTableCell>("tableCell18");

            this.tableCell28 = resources.GetControl<XRTableCell>("tableCell28");

            this.tableRow3 = resources.GetControl<XRTableRow>("tableRow3");
            this.tableCell29 = resources.GetControl<XRTableCell>("tableCell29");

            this.tableCell30 = resources.GetControl<XRTableCell>("tableCell30");

            this.tableCell31 = resources.GetControl<XRTableCell>("tableCell31");

            this.tableCell32 = resources.GetControl<XRTableCell>("tableCell32");

            this.tableCell42 = resources.GetControl<XRTableCell>("tableCell42");

            this.tableRow4 = resources.GetControl<XRTableRow>("tableRow4");
            this.tableCell43 = resources.GetControl<XRTableCell>("tableCell43");

            this.tableCell44 = resources.GetControl<XRTableCell>("tableCell44");

            this.tableCell45 = resources.GetControl<XRTableCell>("tableCell45");

            this.tableCell46 = resources.GetControl<XRTableCell>("tableCell46");

            this.tableCell48 = resources.GetControl<XRTableCell>("tableCell48");

            this.tableCell50 = resources.GetControl<XRTableCell>("tableCell50");

            this.tableCell52 = resources.GetControl<XRTableCell>("tableCell52");

            this.tableCell53 = resources.GetControl<XRTableCell>("tableCell53");

            this.tableCell56 = resources.GetControl<XRTableCell>("tableCell56");

            this.tableRow5 = resources.GetControl<XRTableRow>("tableRow5");
            this.tableCell57 = resources.GetControl<XRTableCell>("tableCell57");

            this.tableCell58 = resources.GetControl<XRTableCell>("tableCell58");

            this.tableCell59 = resources.GetControl<XRTableCell>("tableCell59");

            this.tableCell60 = resources.GetControl<XRTableCell>("tableCell60");

            this.tableCell61 = resources.GetControl<XRTableCell>("tableCell61");

            this.tableCell62 = resources.GetControl<XRTableCell>("tableCell62");

            this.tableCell63 = resources.GetControl<XRTableCell>("tableCell63");

            this.tableCell64 = resources.GetControl<XRTableCell>("tableCell64");

            this.tableCell65 = resources.GetControl<XRTableCell>("tableCell65");

            this.tableCell66 = resources.GetControl<XRTableCell>("tableCell66");

            this.tableCell67 = resources.GetControl<XRTableCell>("tableCell67");

            this.tableCell68 = resources.GetControl<XRTableCell>("tableCell68");

            this.tableCell69 = resources.GetControl<XRTableCell>("tableCell69");

            this.tableCell70 = resources.GetControl<XRTableCell>("tableCell70");

            this.tableRow6 = resources.GetControl<XRTableRow>("tableRow6");
            this.tableCell71 = resources.GetControl<XRTableCell>("tableCell71");

            this.tableCell72 = resources.GetControl<XRTableCell>("tableCell72");

            this.tableCell73 = resources.GetControl<XRTableCell>("tableCell73");

            this.tableCell74 = resources.GetControl<XRTableCell>("tableCell74");

            this.tableCell75 = resources.GetControl<XRTableCell>("tableCell75");

            this.tableCell76 = resources.GetControl<XRTableCell>("tableCell76");

            this.tableCell77 = resources.GetControl<XRTableCell>("tableCell77");

            this.tableCell78 = resources.GetControl<XRTableCell>("tableCell78");

            this.tableCell79 = resources.GetControl<XRTableCell>("tableCell79");

            this.tableCell80 = resources.GetControl<XRTableCell>("tableCell80");

            this.tableCell81 = resources.GetControl<XRTableCell>("tableCell81");

            this.tableCell82 = resources.GetControl<XRTableCell>("tableCell82");

            this.tableCell83 = resources.GetControl<XRTableCell>("tableCell83");

            this.tableCell84 = resources.GetControl<XRTableCell>("tableCell84");

            this.tableCell39 = resources.GetControl<XRTableCell>("tableCell39");
            this.tableCell36 = resources.GetControl<XRTableCell>("tableCell36");

            this.tableCell34 = resources.GetControl<XRTableCell>("tableCell34");

            this.tableCell20 = resources.GetControl<XRTableCell>("tableCell20");

            this.tableRow7 = resources.GetControl<XRTableRow>("tableRow7");
            this.tableCell3 = resources.GetControl<XRTableCell>("tableCell3");

            this.tableCell7 = resources.GetControl<XRTableCell>("tableCell7");

            this.tableCell8 = resources.GetControl<XRTableCell>("tableCell8");

            this.tableCell9 = resources.GetControl<XRTableCell>("tableCell9");

            this.tableCell10 = resources.GetControl<XRTableCell>("tableCell10");

            this.tableCell11 = resources.GetControl<XRTableCell>("tableCell11");

            this.tableCell12 = resources.GetControl<XRTableCell>("tableCell12");

            this.tableCell13 = resources.GetControl<XRTableCell>("tableCell13");

            this.tableCell14 = resources.GetControl<XRTableCell>("tableCell14");

            this.tableCell85 = resources.GetControl<XRTableCell>("tableCell85");

            this.tableCell86 = resources.GetControl<XRTableCell>("tableCell86");

            this.tableCell87 = resources.GetControl<XRTableCell>("tableCell87");

            this.tableCell88 = resources.GetControl<XRTableCell>("tableCell88");

            this.tableCell89 = resources.GetControl<XRTableCell>("tableCell89");

            this.tableRow1 = resources.GetControl<XRTableRow>("tableRow1");
            this.tableCell1 = resources.GetControl<XRTableCell>("tableCell1");

            this.tableCell2 = resources.GetControl<XRTableCell>("tableCell2");

            this.tableCell4 = resources.GetControl<XRTableCell>("tableCell4");

            this.tableCell5 = resources.GetControl<XRTableCell>("tableCell5");

            this.tableCell90 = resources.GetControl<XRTableCell>("tableCell90");

        }

    }
}
