/*
 * Avalonia edit window that loads its XAML, looks up three named grids, then hands itself to a new
 * view model set as its data context and forwards three event handlers to that view model's edit
 * methods.
 */
using Avalonia.Controls;
using Avalonia;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using PU.ViewModels;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_Edit : Window
    {
        internal DataGrid Table1;
        internal DataGrid Table2;
        internal DataGrid Table3;

        public SZV_STAJ_EditViewModel vm { get; set; }
        public SZV_STAJ_Edit()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so Table1 to Table3 are already assigned when the
            // view model receives this window.
            vm = new SZV_STAJ_EditViewModel(this);
            this.DataContext = vm;
        }
        #region Page1
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.razd5_editBtn_Click();
        }
        #endregion
        #region Page2
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.osnEdit_Click();
        }
        #endregion
        #region Page3
        public void PointerPressedHandler3(object sender, RoutedEventArgs e)
        {
            vm.dopEdit_Click();
        }
        #endregion
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            Table1 = this.FindControl<DataGrid>(nameof(Table1));
            Table2 = this.FindControl<DataGrid>(nameof(Table2));
            Table3 = this.FindControl<DataGrid>(nameof(Table3));
        }
    }
}
