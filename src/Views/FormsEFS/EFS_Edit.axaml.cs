/*
 * Fixed-size Avalonia window that loads its XAML and binds an EFS_EditViewModel built with this
 * window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using PU.ViewModels;

namespace PU.Views.FormsEFS
{
    public class EFS_Edit : Window
    {
        public EFS_Edit()
        {
            InitializeComponent();
            this.CanResize = false;
 
            var vm = new EFS_EditViewModel(this);
            this.DataContext = vm;

            // Only when unset, CloseAction becomes this window's Close method.
            if (vm.CloseAction == null)
                vm.CloseAction = this.Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
