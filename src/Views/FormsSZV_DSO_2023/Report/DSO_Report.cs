/*
 * A DevExpress XtraReport whose constructor only calls InitializeComponent and adds no behavior of
 * its own.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_DSO_2023.Report
{
	public partial class DSO_Report : XtraReport
	{
		public DSO_Report()
		{
			InitializeComponent();
		}
	}
}
