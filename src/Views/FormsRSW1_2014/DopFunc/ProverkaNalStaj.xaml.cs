/*
 * Code-behind for an Avalonia window whose shown constructor only builds the window from its
 * markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using PU.Models;
using Window = Avalonia.Controls.Window;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class ProverkaNalStaj : Window
    {
        public ProverkaNalStaj()
        {
            // Loads the markup layout; its controls exist only after this returns.
            InitializeComponent();
        }
    }
}
