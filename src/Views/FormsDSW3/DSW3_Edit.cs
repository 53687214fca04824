/*
 * Avalonia window that loads its markup on construction, then binds to a view model given this
 * window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_Edit : Window
    {
        public DSW3_Edit()
        {
            InitializeComponent();

            // Set after loading the markup, so its bindings resolve against this view model.
            DataContext = new DSW3_EditViewModel(this);

        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
