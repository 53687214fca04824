/*
 * Binds this report's fields to the bands, labels, table and cells of a layout loaded from the
 * embedded resource Razdel2.repx, so each field holds the control with the same name. The
 * constructor runs this binding once, and no other code in the class reads or changes these
 * fields.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsEFS.Report {
    /// <summary>
    /// Section 2 of EFS-1 (OSS contributions) for the printed pack: SubBand1 is the template that
    /// EFS_PrintViewModel.SubBand1_Razdel2_Insert copies and fills. As in Razdel123, the bands and
    /// controls come from the report definition by name, so the names here are the ones the print
    /// code looks up.
    /// </summary>
    public class Razdel2 : XtraReport
    {
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private SubBand SubBand1;
        private XRLabel inn;
        private XRLabel label3;
        private XRLabel label5;
        private XRLabel label9;
        private XRLabel label11;
        private XRLabel label17;
        private XRLabel label18;
        private XRLabel label19;
        private XRLabel label20;
        private XRTable table1;
        private XRTableCell tableCell22;
        private XRTableCell tableCell23;
        private XRTableCell tableCell24;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell31;
        private XRTableCell tableCell32;
        private XRTableCell tableCell33;
        private XRTableCell tableCell36;
        private XRTableCell tableCell37;
        private XRTableCell tableCell38;
        private XRTableCell tableCell39;
        private XRTableCell tableCell40;
        private XRTableCell tableCell43;
        private XRTableCell tableCell44;
        private XRTableCell tableCell45;
        private XRTableCell tableCell46;
        private XRTableCell tableCell47;
        private XRTableCell tableCell50;
        private XRTableCell tableCell57;
        private XRTableCell tableCell64;
        private XRTableCell tableCell71;
        private XRTableCell tableCell78;
        private XRTableCell tableCell79;
        private XRTableCell tableCell80;
        private XRTableCell tableCell81;
        private XRTableCell tableCell82;

        /// <summary>
        /// The fields stay unset until InitializeComponent has run, so any code that uses them must
        /// come after this call.
        /// </summary>
        public Razdel2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The resource string must match the embedded layout's full name, and each GetControl
        /// string must match a control name in that layout. Renaming a control in the layout
        /// without changing its string here breaks that lookup.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer a = new DevExpress.XtraReports.ReportInitializer((DevExpress.XtraReports.UI.XtraReport) this, "PU.Views.FormsEFS.Report.Razdel2.repx");
            topMarginBand1 = a.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            detailBand1 = a.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            bottomMarginBand1 = a.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            SubBand1 = a.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            inn = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("inn");
            label3 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            label5 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            label9 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            label11 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            label17 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
            label18 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
            label19 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
            label20 = a.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
            table1 = a.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            tableCell22 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            tableCell23 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            tableCell24 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            tableCell25 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            tableCell26 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            tableCell29 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            tableCell30 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
            tableCell31 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
            tableCell32 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
            tableCell33 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
            tableCell36 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
            tableCell37 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
            tableCell38 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
            tableCell39 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
            tableCell40 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
            tableCell43 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell43");
            tableCell44 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
            tableCell45 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell45");
            tableCell46 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
            tableCell47 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
            tableCell50 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
            tableCell57 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
            tableCell64 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
            tableCell71 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell71");
            tableCell78 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell78");
            tableCell79 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell79");
            tableCell80 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell80");
            tableCell81 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell81");
            tableCell82 = a.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell82");
        }
    }
}
