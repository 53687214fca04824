/*
 * Builds the view model from this window, an action string and an optional ZPObject, then sets it
 * as DataContext. The two pointer handlers pass clicks to the view model's edit methods.
 * InitializeComponent loads the XAML, then finds both grids by name.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;


namespace PU.Views.FormsEFS.ZP
{
    public partial class EFS_ZP_Edit : Window
    {
        public EFS_ZP_EditViewModel vm { get; set; }
        internal Avalonia.Controls.DataGrid Table1;
        internal Avalonia.Controls.DataGrid Table2;
        public EFS_ZP_Edit()
        {
            InitializeComponent();
            vm = new EFS_ZP_EditViewModel(this, "", null);
            DataContext = vm;
            // Keeps any CloseAction the view model set; otherwise it uses this window's Close.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = Close;
            }
        }

        public EFS_ZP_Edit(string action = "", ZPObject item = null)
        {
            InitializeComponent();
            vm = new EFS_ZP_EditViewModel(this, action, item);
            DataContext = vm;
            if (vm.CloseAction == null)
            {
                vm.CloseAction = Close;
            }
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.staffEdit_Click();
        }
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.zpEdit_Click();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<Avalonia.Controls.DataGrid>("Table1");
            Table2 = this.FindControl<Avalonia.Controls.DataGrid>("Table2");
        }
    }
}
