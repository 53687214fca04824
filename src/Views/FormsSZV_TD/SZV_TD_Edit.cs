/*
 * Avalonia window that loads its XAML markup, then uses a view model built with a reference to
 * itself as its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Logging;
using PU.ViewModels;

namespace PU.Views.FormsSZV_TD
{
    public partial class SZV_TD_Edit : Window
    {
        public SZV_TD_Edit()
        {
            this.InitializeComponent();
            // Runs after the markup loads, so its bindings attach to this view model.
            this.DataContext = new SZV_TD_EditViewModel(this);
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);

    }
}
