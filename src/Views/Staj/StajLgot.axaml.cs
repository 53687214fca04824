/*
 * Avalonia window that loads its XAML markup, then uses a view model given this window as its
 * DataContext.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.Staj;

namespace PU.Views.Staj {
    public partial class StajLgot:Window {
        public StajLgot() {
            InitializeComponent();
            DataContext = new StajLgotViewModel(this);
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }
}
