/*
 * Avalonia window that loads its XAML layout, then uses as its data context a view model given a
 * reference to the window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_ISH
{
    public partial class SZV_ISH_7_Edit : Window
    {
        public SZV_ISH_7_Edit()
        {
            InitializeComponent();
            // Done after layout loading, so the loaded controls exist when their bindings pick up
            // this context.
            DataContext = new SZV_ISH_7_EditViewModel(this);
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
