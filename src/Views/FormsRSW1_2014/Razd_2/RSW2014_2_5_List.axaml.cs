/*
 * Avalonia window that loads its XAML, passes itself to a new view model bound as DataContext, and
 * lets that view model close it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014.Razd_2
{
    public partial class RSW2014_2_5_List : Window
    {
        public RSW2014_2_5_List()
        {
            InitializeComponent(true);

            var vm = new RSW2014_2_5_ListViewModel(this);
            DataContext = vm;

            // A close action the view model already set is kept, so Close is only the fallback.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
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
