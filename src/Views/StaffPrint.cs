/*
 * Avalonia window whose constructor only runs InitializeComponent to build its markup-defined
 * controls.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views
{
    public partial class StaffPrint : Window
    {
        public StaffPrint()
        {
            this.InitializeComponent();
        }
    }
}
