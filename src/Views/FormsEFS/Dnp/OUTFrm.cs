/*
 * Loads the window's XAML, then binds a view model built with this window as its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsEFS.Dnp
{
    public class OUTFrm : Avalonia.Controls.Window
    {
        public OUTFrm()
        {
            this.InitializeComponent();
            var vm = new OUTFrmViewModel(this);
            DataContext = vm;
            // A close action the view model set itself is kept; otherwise it gets this window's
            // Close.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml) AvaloniaXamlLoader.Load(this);
        }
    }
}
