/*
 * Partial Avalonia window that loads its XAML markup through AvaloniaXamlLoader.
 */
using System.Data.SQLite;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using DevExpress.XtraReports.UI;
using PU.Views.FormsSTD_R.Report;
namespace PU.Views.FormsSTD_R
{
    public partial class SZV_R_CreateXmlPack : Window
    {
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
         }
    }
}
