/*
 * Defines a DevExpress report whose constructor only runs its component initialization.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_STAJ.Report
{
    public partial class SZV_STAJ_Rep : DevExpress.XtraReports.UI.XtraReport
    {
        public SZV_STAJ_Rep()
        {
            InitializeComponent();
        }
    }
}
