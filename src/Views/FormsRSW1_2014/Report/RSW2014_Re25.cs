using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW1_2014.Report {

    /// <summary>
    /// Section 2.5 page of the RSW-1 form (RSW2014_ReportBuilder.FillRe25): the page label and the
    /// table1 of packs, a header row and ten rows of five cells. The .repx layout is not in the
    /// sources: the controls are made by the ReportInitializer like the other RSW2014_Re* layouts,
    /// the rows of table1 here.
    /// </summary>
    public class RSW2014_Re25 : XtraReport {

        public RSW2014_Re25() {
            InitializeComponent();
        }

        void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re25.repx");

            this.topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            this.label1.Text = "2.5. Перечень пачек документов, содержащих сведения индивидуального (персонифицированного) учета";
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            this.table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            string[] header = { "№ п/п", "Имя файла", "Количество застрахованных лиц", "Сумма выплат", "Сумма страховых взносов" };
            for (int r = 0; r <= 10; r++) {
                var row = new XRTableRow { HeightF = 18f };
                for (int c = 0; c < header.Length; c++)
                    row.Cells.Add(new XRTableCell { Text = r == 0 ? header[c] : "", StyleName = "TableStyle" });
                this.table1.Rows.Add(row);
            }
        }

        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRTable table1;
    }
}
