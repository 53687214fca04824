/*
 * Avalonia window that loads its XAML layout and uses a ZP_Schr_EditViewModel, built with this
 * window, an action and an item, as its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using PU.ViewModels;
using PU.Models;

namespace PU.Views.FormsEFS.ZP
{
    public class ZP_Schr_Edit : Window
    {
        public ZP_Schr_Edit()
        {
            InitializeComponent();
            // With no arguments, the view model gets an empty action and a null item.
            var vm = new ZP_Schr_EditViewModel(this, "", null);
            DataContext = vm;
            // Close is set only when the view model's constructor left CloseAction unset, so a
            // callback it chose is kept.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = Close;
            }
        }

        public ZP_Schr_Edit(string action, FormsZP_Razd_1_ZP_schr item)
        {
            InitializeComponent();
            var vm = new ZP_Schr_EditViewModel(this, action, item);
            DataContext = vm;
            if (vm.CloseAction == null)
            {
                vm.CloseAction = Close;
            }
        }

        /// <summary>
        /// Passing false skips loading the XAML markup.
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
