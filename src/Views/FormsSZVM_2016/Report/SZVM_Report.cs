/*
 * Builds a DevExpress report whose layout comes from the embedded SZVM_Report.repx resource rather
 * than from code. The constructor calls InitializeComponent, which opens that resource through a
 * ReportInitializer and fetches each band, table, row, cell and label by name into its field.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZVM_2016.Report
{
    public class SZVM_Report : XtraReport
    {
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private SubBand SubBand1;
        private XRTable table2;
        private XRLabel label15;
        private XRLabel TypeInfo;
        private XRLabel label9;
        private XRLabel label10;
        private XRLabel Year;
        private XRLabel Month;
        private XRLabel label8;
        private XRLabel KPP;
        private XRLabel INN;
        private XRLabel RegNum;
        private XRLabel label7;
        private XRLabel label14;
        private XRLabel nameShort;
        private XRLabel label13;
        private XRLabel label12;
        private XRLabel label11;
        private XRTableRow tableRow7;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell28;
        private XRLabel label5;
        private XRLabel label6;
        private XRLabel label2;
        private XRLabel label4;
        private XRLabel label36;
        private XRLabel rukDolgn1;
        private XRLabel label27;
        private XRLabel DateFilling;
        private XRLabel label28;
        private XRLabel textBox55;
        private XRLabel rukName1;
        private XRLabel label23;
        private XRLabel label16;

        public SZVM_Report()
        {
            // The control fields stay null until this call returns, so code that reads controls
            // such as INN or Year must run after construction.
            InitializeComponent();
        }

        /// <summary>
        /// Each name passed to GetControl must match a control name in the .repx layout.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer a = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZVM_2016.Report.SZVM_Report.repx");
            this.topMarginBand1 = a.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = a.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = a.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = a.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            this.ReportFooter = a.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            this.SubBand1 = a.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            this.table2 = a.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
            this.label15 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
            this.TypeInfo = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("TypeInfo");
            this.label9 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            this.label10 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            this.Year = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("Year");
            this.Month = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("Month");
            this.label8 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            this.KPP = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("KPP");
            this.INN = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("INN");
            this.RegNum = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("RegNum");
            this.label7 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            this.label14 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            this.nameShort = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("nameShort");
            this.label13 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            this.label12 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            this.label11 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            this.tableRow7 = a.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
            this.tableCell25 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            this.tableCell26 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            this.tableCell27 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
            this.tableCell28 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
            this.label5 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            this.label6 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            this.label2 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            this.label4 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            this.label36 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label36");
            this.rukDolgn1 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("rukDolgn1");
            this.label27 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label27");
            this.DateFilling = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateFilling");
            this.label28 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label28");
            this.textBox55 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("textBox55");
            this.rukName1 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("rukName1");
            this.label23 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
            this.label16 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
        }
    }
}
