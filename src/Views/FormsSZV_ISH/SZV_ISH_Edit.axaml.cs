/*
 * Code-behind for a window that loads its XAML, looks up four named data grids, then builds a view
 * model with the window passed in and makes it the data context. Lookups run before the view model
 * is created, so the grids are set when it receives the window. Four handlers forward routed
 * events to view-model methods.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

using PU.ViewModels;
using Avalonia.Interactivity;

namespace PU.Views.FormsSZV_ISH
{
    public partial class SZV_ISH_Edit : Window
    {
        /// <summary>
        /// Assigned by name in InitializeComponent and null if the XAML has no grid of that name.
        /// </summary>
        internal DataGrid Table1;
        internal DataGrid Table2;
        internal DataGrid Table3;
        internal DataGrid Table4;
        
        public SZV_ISH_EditViewModel vm { get; set; }
        public SZV_ISH_Edit()
        {
            this.InitializeComponent();
            
            vm = new SZV_ISH_EditViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// Ignores sender and event arguments and only calls into the view model.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.editBtn_4_Click();
        }
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.editDtn_7_Click();
        }
        public void PointerPressedHandler3(object sender, RoutedEventArgs e)
        {
            vm.radButton14_Click();
        }
        public void PointerPressedHandler4(object sender, RoutedEventArgs e)
        {
            vm.radButton18_Click();
        }
        /// <summary>
        /// With loadXaml false, the XAML is not loaded, but the grid lookups still run.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            Table1 = this.FindControl<DataGrid>(nameof(Table1));
            Table2 = this.FindControl<DataGrid>(nameof(Table2));
            Table3 = this.FindControl<DataGrid>(nameof(Table3));
            Table4 = this.FindControl<DataGrid>(nameof(Table4));
        }
      
    } 
}
