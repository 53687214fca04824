/*
 * Editing window that builds its layout, then binds a new view model given this window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014.Razd_6
{
    public partial class RSW2014_6_7_Edit : Window
    {
        public RSW2014_6_7_Edit()
        {
            InitializeComponent();
            var vm = new RSW2014_6_7_EditViewModel(this);
            DataContext = vm;
            // The view model's own close action is kept; otherwise it closes this window.
            if (vm.CloseAction == null) {
                vm.CloseAction = Close;
            }
        }

        /// <summary>
        /// Passing false skips building the layout.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                BuildLayout();
            }
        }
    }
}
