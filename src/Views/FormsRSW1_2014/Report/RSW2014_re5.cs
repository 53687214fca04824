/*
 * Builds a second DevExpress report the same way, loading its layout from the embedded
 * RSW2014_Re5.repx resource. InitializeComponent fetches two tables and their rows and cells, two
 * sub-bands and a set of labels by name into typed fields. Nothing in the class reads or changes
 * those controls after they are fetched.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW1_2014.Report
{
    public class RSW2014_Re5 : XtraReport
    {
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private PageFooterBand PageFooter;
        private XRLabel label8;
        private XRLabel label7;
        private XRLabel label5;
        private XRLabel label4;
        private XRLabel label1;
        /// <summary>
        /// Sub-bands are part of this layout. The .repx resource decides which parent band each one
        /// hangs under.
        /// </summary>
        private SubBand SubBand1;
        private SubBand SubBand2;
        private XRTable table1;
        private XRTableRow tableRow1;
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell3;
        private XRTableCell tableCell5;
        private XRTableRow tableRow2;
        private XRTableCell tableCell9;
        private XRTableCell tableCell10;
        private XRTableCell tableCell11;
        private XRTableCell tableCell12;
        private XRTableCell tableCell13;
        private XRTableCell tableCell14;
        private XRTableRow tableRow3;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRTableCell tableCell19;
        private XRTableCell tableCell20;
        private XRTableCell tableCell21;
        private XRTableCell tableCell22;
        private XRTableCell tableCell23;
        private XRTableCell tableCell24;
        private XRTableRow tableRow4;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell28;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell31;
        private XRTableCell tableCell32;
        /// <summary>
        /// This table is fetched after every row and cell of table1. Its rows carry on the
        /// numbering from tableRow5, but their cell names skip around.
        /// </summary>
        private XRTable table2;
        private XRTableRow tableRow5;
        private XRTableCell tableCell4;
        private XRTableCell tableCell6;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableRow tableRow6;
        private XRTableCell tableCell15;
        private XRTableCell tableCell16;
        private XRTableCell tableCell33;
        private XRTableCell tableCell34;
        private XRTableRow tableRow7;
        private XRTableCell tableCell35;
        private XRTableCell tableCell36;
        private XRTableCell tableCell37;
        private XRTableCell tableCell38;
        private XRTableRow tableRow8;
        private XRTableCell tableCell39;
        private XRTableCell tableCell40;
        private XRTableCell tableCell41;
        private XRTableCell tableCell42;
        private XRTableRow tableRow9;
        private XRTableCell tableCell43;
        private XRTableCell tableCell44;
        private XRTableCell tableCell45;
        private XRTableCell tableCell46;
        private XRLabel label40;
        private XRLabel label41;
        private XRLabel label42;
        private XRLabel label39;
        private XRLabel label38;
        private XRLabel label2;
        private XRLabel label3;

        /// <summary>
        /// The call must stay first. Until it runs, every field is null.
        /// </summary>
        public RSW2014_Re5()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This builds its own ReportInitializer for this report. Each GetControl name must match a
        /// control named in the resource.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re5.repx");
            this.topMarginBand1 = resources.GetControl<TopMarginBand>("topMarginBand1");
            this.detailBand1 = resources.GetControl<DetailBand>("detailBand1");
            this.bottomMarginBand1 = resources.GetControl<BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = resources.GetControl<ReportHeaderBand>("ReportHeader");
            this.PageFooter = resources.GetControl<PageFooterBand>("PageFooter");
            this.label8 = resources.GetControl<XRLabel>("label8");

            this.label7 = resources.GetControl<XRLabel>("label7");

            this.label5 = resources.GetControl<XRLabel>("label5");

            this.label4 = resources.GetControl<XRLabel>("label4");

            this.label1 = resources.GetControl<XRLabel>("label1");

            this.SubBand1 = resources.GetControl<SubBand>("SubBand1");
            this.SubBand2 = resources.GetControl<SubBand>("SubBand2");
            this.table1 = resources.GetControl<XRTable>("table1");
            this.tableRow1 = resources.GetControl<XRTableRow>("tableRow1");
            this.tableCell1 = resources.GetControl<XRTableCell>("tableCell1");

            this.tableCell2 = resources.GetControl<XRTableCell>("tableCell2");

            this.tableCell3 = resources.GetControl<XRTableCell>("tableCell3");

            this.tableCell5 = resources.GetControl<XRTableCell>("tableCell5");

            this.tableRow2 = resources.GetControl<XRTableRow>("tableRow2");
            this.tableCell9 = resources.GetControl<XRTableCell>("tableCell9");

            this.tableCell10 = resources.GetControl<XRTableCell>("tableCell10");

            this.tableCell11 = resources.GetControl<XRTableCell>("tableCell11");

            this.tableCell12 = resources.GetControl<XRTableCell>("tableCell12");

            this.tableCell13 = resources.GetControl<XRTableCell>("tableCell13");

            this.tableCell14 = resources.GetControl<XRTableCell>("tableCell14");

            this.tableRow3 = resources.GetControl<XRTableRow>("tableRow3");
            this.tableCell17 = resources.GetControl<XRTableCell>("tableCell17");

            this.tableCell18 = resources.GetControl<XRTableCell>("tableCell18");

            this.tableCell19 = resources.GetControl<XRTableCell>("tableCell19");

            this.tableCell20 = resources.GetControl<XRTableCell>("tableCell20");

            this.tableCell21 = resources.GetControl<XRTableCell>("tableCell21");

            this.tableCell22 = resources.GetControl<XRTableCell>("tableCell22");

            this.tableCell23 = resources.GetControl<XRTableCell>("tableCell23");

            this.tableCell24 = resources.GetControl<XRTableCell>("tableCell24");

            this.tableRow4 = resources.GetControl<XRTableRow>("tableRow4");
            this.tableCell25 = resources.GetControl<XRTableCell>("tableCell25");

            this.tableCell26 = resources.GetControl<XRTableCell>("tableCell26");

            this.tableCell27 = resources.GetControl<XRTableCell>("tableCell27");

            this.tableCell28 = resources.GetControl<XRTableCell>("tableCell28");

            this.tableCell29 = resources.GetControl<XRTableCell>("tableCell29");

            this.tableCell30 = resources.GetControl<XRTableCell>("tableCell30");

            this.tableCell31 = resources.GetControl<XRTableCell>("tableCell31");

            this.tableCell32 = resources.GetControl<XRTableCell>("tableCell32");

            this.table2 = resources.GetControl<XRTable>("table2");
            this.tableRow5 = resources.GetControl<XRTableRow>("tableRow5");
            this.tableCell4 = resources.GetControl<XRTableCell>("tableCell4");

            this.tableCell6 = resources.GetControl<XRTableCell>("tableCell6");

            this.tableCell7 = resources.GetControl<XRTableCell>("tableCell7");

            this.tableCell8 = resources.GetControl<XRTableCell>("tableCell8");

            this.tableRow6 = resources.GetControl<XRTableRow>("tableRow6");
            this.tableCell15 = resources.GetControl<XRTableCell>("tableCell15");

            this.tableCell16 = resources.GetControl<XRTableCell>("tableCell16");

            this.tableCell33 = resources.GetControl<XRTableCell>("tableCell33");

            this.tableCell34 = resources.GetControl<XRTableCell>("tableCell34");

            this.tableRow7 = resources.GetControl<XRTableRow>("tableRow7");
            this.tableCell35 = resources.GetControl<XRTableCell>("tableCell35");

            this.tableCell36 = resources.GetControl<XRTableCell>("tableCell36");

            this.tableCell37 = resources.GetControl<XRTableCell>("tableCell37");

            this.tableCell38 = resources.GetControl<XRTableCell>("tableCell38");

            this.tableRow8 = resources.GetControl<XRTableRow>("tableRow8");
            this.tableCell39 = resources.GetControl<XRTableCell>("tableCell39");

            this.tableCell40 = resources.GetControl<XRTableCell>("tableCell40");

            this.tableCell41 = resources.GetControl<XRTableCell>("tableCell41");

            this.tableCell42 = resources.GetControl<XRTableCell>("tableCell42");

            this.tableRow9 = resources.GetControl<XRTableRow>("tableRow9");
            this.tableCell43 = resources.GetControl<XRTableCell>("tableCell43");

            this.tableCell44 = resources.GetControl<XRTableCell>("tableCell44");

            this.tableCell45 = resources.GetControl<XRTableCell>("tableCell45");

            this.tableCell46 = resources.GetControl<XRTableCell>("tableCell46");

            this.label40 = resources.GetControl<XRLabel>("label40");

            this.label41 = resources.GetControl<XRLabel>("label41");

            this.label42 = resources.GetControl<XRLabel>("label42");

            this.label39 = resources.GetControl<XRLabel>("label39");

            this.label38 = resources.GetControl<XRLabel>("label38");

            this.label2 = resources.GetControl<XRLabel>("label2");

            this.label3 = resources.GetControl<XRLabel>("label3");

        }

    }
}
