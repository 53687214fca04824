/*
 * A DevExpress report whose layout is not built in code but loaded from the embedded resource
 * named in InitializeComponent. The constructor runs that loader, which looks up each band, label,
 * table, row and cell by its name in the layout and stores it in the matching field. The fields
 * therefore hold only references to controls owned by the loaded layout, and are unset until the
 * constructor has finished.
 */
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsDSW3.Report {
    public class DSW3_Report : XtraReport {
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private SubBand SubBand1;
        private XRLabel label19;
        private XRLabel label17;
        private XRLabel label16;
        private XRTable table2;
        private XRLabel Year;
        private XRLabel label23;
        private XRLabel label22;
        private XRLabel label3;
        private XRLabel label15;
        private XRLabel executingDay;
        private XRLabel executingMonth;
        private XRLabel executingYear;
        private XRLabel label21;
        private XRLabel label18;
        private XRLabel paymentYear;
        private XRLabel paymentMonth;
        private XRLabel paymentDay;
        private XRLabel label10;
        private XRLabel label9;
        private XRLabel label8;
        private XRLabel label1;
        private XRLabel paymentNumber;
        private XRLabel label11;
        private XRLabel label12;
        private XRLabel label13;
        private XRLabel NameShort;
        private XRLabel label14;
        private XRLabel label7;
        private XRLabel RegNum;
        private XRLabel INN;
        private XRLabel KPP;
        private XRTableRow tableRow7;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell28;
        private XRTableCell tableCell1;
        private XRLabel label4;
        private XRLabel label2;
        private XRLabel label6;
        private XRLabel label5;
        private XRLabel label29;
        private XRLabel buhName;
        private XRLabel label32;
        private XRLabel buh;
        private XRLabel label26;
        private XRLabel label20;
        private XRLabel label24;
        private XRLabel rukName1;
        private XRLabel label28;
        private XRLabel DateFilling;
        private XRLabel label27;
        private XRLabel rukDolgn1;
        private XRLabel label36;

        /// <summary>
        /// Layout loading happens here, so code that sets label text or band options can rely on
        /// the fields once an instance exists.
        /// </summary>
        public DSW3_Report() {
            InitializeComponent();
        }

        /// <summary>
        /// Each string passed to GetControl must equal a control name in the .repx layout, and the
        /// resource name must equal the embedded file's manifest name; renaming either side alone
        /// breaks that binding.
        /// </summary>
        private void InitializeComponent() {
            var layout = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsDSW3.Report.DSW3_Report.repx");

            topMarginBand1 = layout.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = layout.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = layout.GetControl<BottomMarginBand>("bottomMarginBand1");
            ReportHeader = layout.GetControl<ReportHeaderBand>("ReportHeader");
            ReportFooter = layout.GetControl<ReportFooterBand>("ReportFooter");
            SubBand1 = layout.GetControl<SubBand>("SubBand1");

            label19 = layout.GetControl<XRLabel>("label19");
            label17 = layout.GetControl<XRLabel>("label17");
            label16 = layout.GetControl<XRLabel>("label16");
            table2 = layout.GetControl<XRTable>("table2");
            Year = layout.GetControl<XRLabel>("Year");
            label23 = layout.GetControl<XRLabel>("label23");
            label22 = layout.GetControl<XRLabel>("label22");
            label3 = layout.GetControl<XRLabel>("label3");
            label15 = layout.GetControl<XRLabel>("label15");
            executingDay = layout.GetControl<XRLabel>("executingDay");
            executingMonth = layout.GetControl<XRLabel>("executingMonth");
            executingYear = layout.GetControl<XRLabel>("executingYear");
            label21 = layout.GetControl<XRLabel>("label21");
            label18 = layout.GetControl<XRLabel>("label18");
            paymentYear = layout.GetControl<XRLabel>("paymentYear");
            paymentMonth = layout.GetControl<XRLabel>("paymentMonth");
            paymentDay = layout.GetControl<XRLabel>("paymentDay");
            label10 = layout.GetControl<XRLabel>("label10");
            label9 = layout.GetControl<XRLabel>("label9");
            label8 = layout.GetControl<XRLabel>("label8");
            label1 = layout.GetControl<XRLabel>("label1");
            paymentNumber = layout.GetControl<XRLabel>("paymentNumber");
            label11 = layout.GetControl<XRLabel>("label11");
            label12 = layout.GetControl<XRLabel>("label12");
            label13 = layout.GetControl<XRLabel>("label13");
            NameShort = layout.GetControl<XRLabel>("NameShort");
            label14 = layout.GetControl<XRLabel>("label14");
            label7 = layout.GetControl<XRLabel>("label7");
            RegNum = layout.GetControl<XRLabel>("RegNum");
            INN = layout.GetControl<XRLabel>("INN");
            KPP = layout.GetControl<XRLabel>("KPP");

            tableRow7 = layout.GetControl<XRTableRow>("tableRow7");
            tableCell25 = layout.GetControl<XRTableCell>("tableCell25");
            tableCell26 = layout.GetControl<XRTableCell>("tableCell26");
            tableCell27 = layout.GetControl<XRTableCell>("tableCell27");
            tableCell28 = layout.GetControl<XRTableCell>("tableCell28");
            tableCell1 = layout.GetControl<XRTableCell>("tableCell1");

            label4 = layout.GetControl<XRLabel>("label4");
            label2 = layout.GetControl<XRLabel>("label2");
            label6 = layout.GetControl<XRLabel>("label6");
            label5 = layout.GetControl<XRLabel>("label5");
            label29 = layout.GetControl<XRLabel>("label29");
            buhName = layout.GetControl<XRLabel>("buhName");
            label32 = layout.GetControl<XRLabel>("label32");
            buh = layout.GetControl<XRLabel>("buh");
            label26 = layout.GetControl<XRLabel>("label26");
            label20 = layout.GetControl<XRLabel>("label20");
            label24 = layout.GetControl<XRLabel>("label24");
            rukName1 = layout.GetControl<XRLabel>("rukName1");
            label28 = layout.GetControl<XRLabel>("label28");
            DateFilling = layout.GetControl<XRLabel>("DateFilling");
            label27 = layout.GetControl<XRLabel>("label27");
            rukDolgn1 = layout.GetControl<XRLabel>("rukDolgn1");
            label36 = layout.GetControl<XRLabel>("label36");
        }
    }
}
