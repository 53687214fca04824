/*
 * Avalonia window that builds its view model with itself as argument, makes it the data context,
 * and forwards four pointer-press handlers to view-model click methods; InitializeComponent loads
 * the XAML, then finds the four grids by name.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using PU.ViewModels;

namespace PU.Views.FormsSZV_KORR
{
    public partial class SZV_KORR_Edit : Window
    {
        internal DataGrid Table1;
        internal DataGrid Table2;
        internal DataGrid Table3;
        internal DataGrid Table4;

        public SZV_KORR_Edit()
        {
            InitializeComponent();
            // The grids are looked up before the view model is created.
            vm = new SZV_KORR_EditViewModel(this);
            DataContext = vm;

            // Only fills in the close callback when the view model has none, so an existing one is
            // kept.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new Action(Close);
            }
        }

        public SZV_KORR_EditViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {   
            vm.editBtn_4_Click();
        }
                
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.editBtn_5_Click();
        }

        public void PointerPressedHandler3(object sender, RoutedEventArgs e)
        {
            vm.radButton14_Click();
        }

        public void PointerPressedHandler4(object sender, RoutedEventArgs e)
        {
            vm.radButton18_Click();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            
            Table1 = this.FindControl<DataGrid>("Table1");
            Table2 = this.FindControl<DataGrid>("Table2");
            Table3 = this.FindControl<DataGrid>("Table3");
            Table4 = this.FindControl<DataGrid>("Table4");
        }
    }
}
