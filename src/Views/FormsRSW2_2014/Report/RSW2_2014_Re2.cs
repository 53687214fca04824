/*
 * Defines a second report built the same way as RSW2_2014_Re1, loading its own .repx resource
 * through a ReportInitializer and binding fields by name in InitializeComponent. Its table has
 * three rows, and its labels and bands are also exposed as fields.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW2_2014.Report
{
    public partial class RSW2_2014_Re2 : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The fields are set only by the name lookups below; tableRow3 is declared before
        /// tableRow2, which has no effect since matching is by name.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private XRLabel label1;
        private XRTable table1;
        private XRTableRow tableRow1;
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell10;
        private XRTableCell tableCell3;
        private XRTableRow tableRow3;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell11;
        private XRTableCell tableCell14;
        private XRTableCell tableCell9;
        private XRTableRow tableRow2;
        private XRTableCell tableCell4;
        private XRTableCell tableCell5;
        private XRTableCell tableCell12;
        private XRTableCell tableCell15;
        private XRTableCell tableCell6;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;
        private XRTableCell tableCell13;
        private XRTableCell tableCell16;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRTableCell tableCell19;
        private XRTableCell tableCell20;
        private XRTableCell tableCell24;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRLabel label3;
        private XRLabel label2;
        private XRLabel label5;
        private XRLabel label4;
        private XRLabel label8;
        private XRLabel label9;
        private XRLabel label10;
        private XRLabel label11;
        private XRLabel label12;

        public RSW2_2014_Re2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each line uses only the initializer and a name string, so the interleaved order of the
        /// bands and cells here is harmless.
        /// </summary>
        private void InitializeComponent()
        {
            ReportInitializer initializer = new ReportInitializer(this, "PU.Views.FormsRSW2_2014.Report.RSW2_2014_Re2.repx");
            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            label1 = initializer.GetControl<XRLabel>("label1");
            table1 = initializer.GetControl<XRTable>("table1");
            tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
            tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            tableRow3 = initializer.GetControl<XRTableRow>("tableRow3");
            tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            tableCell14 = initializer.GetControl<XRTableCell>("tableCell14");
            tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            tableRow2 = initializer.GetControl<XRTableRow>("tableRow2");
            tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            tableCell15 = initializer.GetControl<XRTableCell>("tableCell15");
            tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            PageHeader = initializer.GetControl<PageHeaderBand>("PageHeader");
            PageFooter = initializer.GetControl<PageFooterBand>("PageFooter");
            tableCell13 = initializer.GetControl<XRTableCell>("tableCell13");
            tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            tableCell18 = initializer.GetControl<XRTableCell>("tableCell18");
            tableCell19 = initializer.GetControl<XRTableCell>("tableCell19");
            tableCell20 = initializer.GetControl<XRTableCell>("tableCell20");
            tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            tableCell25 = initializer.GetControl<XRTableCell>("tableCell25");
            tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            label3 = initializer.GetControl<XRLabel>("label3");
            label2 = initializer.GetControl<XRLabel>("label2");
            label5 = initializer.GetControl<XRLabel>("label5");
            label4 = initializer.GetControl<XRLabel>("label4");
            label8 = initializer.GetControl<XRLabel>("label8");
            label9 = initializer.GetControl<XRLabel>("label9");
            label10 = initializer.GetControl<XRLabel>("label10");
            label11 = initializer.GetControl<XRLabel>("label11");
            label12 = initializer.GetControl<XRLabel>("label12");
        }
    }
}
