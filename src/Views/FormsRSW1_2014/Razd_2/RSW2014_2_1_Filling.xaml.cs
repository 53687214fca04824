/*
 * Avalonia window that loads its markup, binds a new view model that receives the window, and
 * hands that view model the window's Close method.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014.Razd_2
{
    public partial class RSW2014_2_1_Filling : Window
    {
        public RSW2014_2_1_Filling()
        {
            InitializeComponent(true);
            var vm = new RSW2014_2_1_FillingViewModel(this);
            DataContext = vm;
            // Keeps any CloseAction the view model set itself and falls back to closing this
            // window.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new System.Action(this.Close);
            }
        }

        /// <summary>
        /// Passing false skips loading the XAML.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
