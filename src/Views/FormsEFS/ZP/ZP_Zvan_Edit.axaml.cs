/*
 * Window that loads its markup, then binds a view model built around itself and lets that model
 * close the window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsEFS.ZP
{
    public class ZP_Zvan_Edit : Window
    {
        public ZP_Zvan_Edit()
        {
            InitializeComponent();
            ZP_Zvan_EditViewModel vm = new(this);
            DataContext = vm;
            // Keeps any close action the view model already set; otherwise it defaults to closing
            // this window.
            vm.CloseAction ??= Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
