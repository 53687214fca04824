/*
 * Defines a DevExpress report that sets itself up through InitializeComponent when constructed.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsEFS.Report;

public partial class Razdel21 : XtraReport
{
    public Razdel21()
    {
        InitializeComponent();
    }
}
