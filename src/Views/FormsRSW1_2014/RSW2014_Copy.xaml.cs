/*
 * Avalonia window that loads its markup, binds a view model given this window, and lets that model
 * close it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_Copy : Window
    {
        
        public RSW2014_Copy()
        {
            this.InitializeComponent();
            var vm = new RSW2014_CopyViewModel(this);
            DataContext = vm;
            // Only a null close action is replaced with this window's Close.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = this.Close;
            }
        }
    }
}
