/*
 * Loads the XAML markup paired with this window's class through Avalonia's loader.
 */
using Avalonia.Controls;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_FillStaff : Window
    {
        private void InitializeComponent()
        {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
