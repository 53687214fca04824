namespace PU.Views.FormsSZV_DSO_2023.Report.Template
{
	partial class DSOTemplate
	{
		private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
		private DevExpress.XtraReports.UI.DetailBand detailBand1;
		private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;

		private void InitializeComponent()
		{
			var initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_DSO_2023.Report.Template.DSOTemplate.repx");

			this.topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
			this.detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
			this.bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
		}
	}
}
