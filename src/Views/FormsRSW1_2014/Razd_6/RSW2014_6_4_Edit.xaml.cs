/*
 * Opens an Avalonia edit window bound to a view model that receives the window and, by default,
 * its Close method.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014.Razd_6
{
    public partial class RSW2014_6_4_Edit : Window
    {
        public RSW2014_6_4_Edit()
        {
            InitializeComponent();

            var vm = new RSW2014_6_4_EditViewModel(this);

            DataContext = vm;

            // A close action the view model set itself is kept.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml) AvaloniaXamlLoader.Load(this);
        }
    }
}
