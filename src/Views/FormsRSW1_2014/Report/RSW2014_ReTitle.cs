/*
 * Builds the RSW-1 title page from an embedded layout. The constructor calls InitializeComponent,
 * which opens the layout resource through ReportInitializer and binds each field to the control of
 * the same name. Only the main heading gets its text here.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW1_2014.Report {

    /// <summary>
    /// Title page of the RSW-1 form (RSW2014_ReportBuilder.FillTitle fills it by control name).
    /// The .repx layout is not in the sources: the controls are the ones the builder names, made
    /// by the ReportInitializer in the same way as the other RSW2014_Re* layouts.
    /// </summary>
    public class RSW2014_ReTitle : XtraReport {

        public RSW2014_ReTitle() {
            InitializeComponent();
        }

        /// <summary>
        /// The resource name passed here and every control name passed to GetControl must match the
        /// embedded layout exactly. Otherwise the field is not bound to its layout control.
        /// </summary>
        void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_ReTitle.repx");

            this.topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.labelTitle = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelTitle");
            this.labelTitle.Text = "Расчет по начисленным и уплаченным страховым взносам на обязательное пенсионное страхование и на обязательное медицинское страхование (РСВ-1 ПФР)";
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            this.label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            this.label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            this.label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            this.label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            this.label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            this.label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            this.label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            this.label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
            this.label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
            this.label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
            this.label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label25");
            this.label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label27");
            this.label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label30");
            this.label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label33");
            this.label35 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label35");
            this.label40 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label40");
            this.label50 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label50");
            this.label54 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label54");
            this.label55 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label55");
            this.label56 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label56");
            this.label57 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label57");
            this.DateUnderwrite = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateUnderwrite");
        }

        /// <summary>
        /// These fields are set only by InitializeComponent, so they must not be used before the
        /// constructor has run.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRLabel labelTitle;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label25;
        private DevExpress.XtraReports.UI.XRLabel label27;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label35;
        private DevExpress.XtraReports.UI.XRLabel label40;
        private DevExpress.XtraReports.UI.XRLabel label50;
        private DevExpress.XtraReports.UI.XRLabel label54;
        private DevExpress.XtraReports.UI.XRLabel label55;
        private DevExpress.XtraReports.UI.XRLabel label56;
        private DevExpress.XtraReports.UI.XRLabel label57;
        private DevExpress.XtraReports.UI.XRLabel DateUnderwrite;
    }
}
