/*
 * A DevExpress report whose constructor loads its top margin, detail and bottom margin bands from
 * a .repx layout.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_DSO_2023.Report.Template {

	public partial class DSOTemplate : XtraReport {
		public DSOTemplate() {
			InitializeComponent();
		}
	}
}
