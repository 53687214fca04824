/*
 * A DevExpress report whose bands, labels, tables and style are looked up by name rather than
 * built in code. The constructor runs InitializeComponent. That method creates a ReportInitializer
 * from this report and the name of a .repx layout, then copies each named element into a typed
 * field. The fields are null until InitializeComponent has run. After that, code in the class can
 * work with the layout's elements through these fields.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsEFS.Report {
    /// <summary>
    /// Each field below is only a handle into the .repx layout, and its name here matches the
    /// string used to look it up.
    /// </summary>
    public class Razdel123 : XtraReport
    {
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private SubBand SubBand1;
        private SubBand SubBand2;
        private XRLabel label2;
        private XRLabel label12;
        private XRLabel label11;
        private XRLabel label14;
        private XRLabel label31;
        private XRLabel label30;
        private XRLabel ZayavOProdoljState;
        private XRLabel label29;
        private XRLabel label33;
        private XRLabel label16;
        private XRLabel label17;
        private XRLabel label34;
        private XRLabel label28;
        private XRLabel label32;
        private XRTable table1;
        private XRTableRow tableRow1;
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell3;
        private XRTableCell tableCell4;
        private XRTableCell tableCell5;
        private XRTableCell tableCell6;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell9;
        private XRLabel label20;
        private XRLabel label3;
        private XRLabel label4;
        private XRLabel label21;
        private XRLabel label5;
        private XRLabel label6;
        private XRLabel label8;
        private XRLabel label7;
        private XRLabel label10;
        private XRLabel label13;
        private XRLabel label9;
        private XRLabel label18;
        private XRLabel label15;
        private XRTable table2;
        private XRLabel label19;
        private XRLabel label22;
        private XRLabel label23;
        private XRTableRow tableRow4;
        private XRTableRow tableRow5;
        private XRTableCell tableCell28;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell31;
        private XRTableCell tableCell32;
        private XRTableCell tableCell33;
        private XRTableCell tableCell34;
        private XRTableCell tableCell35;
        private XRTableCell tableCell36;
        private XRTableCell tableCell37;
        private XRLabel label1;
        private XRLabel label24;
        /// <summary>
        /// A shared style rather than a control, so InitializeComponent reads it with GetStyle
        /// instead of GetControl.
        /// </summary>
        private XRControlStyle TableStyle;
        private XRTableRow tableRow3;
        private XRTableCell tableCell19;
        private XRTableCell tableCell20;
        private XRTableCell tableCell21;
        private XRTableCell tableCell22;
        private XRTableCell tableCell23;
        private XRTableCell tableCell24;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;

        public Razdel123()
        {
            // Must run before any field is used, since every field starts null.
            InitializeComponent();
        }

        /// <summary>
        /// The order of lookups doesn't matter, but each string must match an element's name in the
        /// .repx layout. A new field needs its own lookup line here, or it stays null.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer a = new DevExpress.XtraReports.ReportInitializer((DevExpress.XtraReports.UI.XtraReport) this, "PU.Views.FormsEFS.Report.Razdel123.repx");
            topMarginBand1 = a.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            detailBand1 = a.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            bottomMarginBand1 = a.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            ReportHeader = a.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            ReportFooter = a.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            SubBand1 = a.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            SubBand2 = a.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand2");
            label2 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            label12 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            label11 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            label14 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            label31 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label31");
            label30 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label30");
            ZayavOProdoljState = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("ZayavOProdoljState");
            label29 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label29");
            label33 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label33");
            label16 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
            label17 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
            label34 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label34");
            label28 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label28");
            label32 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label32");
            table1 = a.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            label20 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
            label3 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            label4 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            label21 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label21");
            tableRow1 = a.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
            tableRow3 = a.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
            tableCell1 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
            tableCell2 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
            tableCell3 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
            tableCell4 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
            tableCell5 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
            tableCell6 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
            tableCell7 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
            tableCell8 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
            tableCell9 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
            tableCell19 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
            tableCell20 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
            tableCell21 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
            tableCell22 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            tableCell23 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            tableCell24 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            tableCell25 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            tableCell26 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            tableCell27 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
            label5 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            label6 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            label8 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            label7 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            label10 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            label13 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            label9 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            label18 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
            label15 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
            table2 = a.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
            label19 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
            label22 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
            label23 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
            tableRow4 = a.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
            tableRow5 = a.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
            tableCell28 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
            tableCell29 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            tableCell30 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
            tableCell31 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
            tableCell32 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
            tableCell33 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
            tableCell34 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
            tableCell35 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
            tableCell36 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
            tableCell37 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
            label1 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            label24 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label24");
            TableStyle = a.GetStyle("TableStyle");
        }
    }
}
