/*
 * Hosts an edit window whose logic lives in ZP_EditViewModel. Each constructor loads the markup,
 * finds three grids, builds the view model from the window, an action string and an optional item,
 * then binds it as DataContext. Three event handlers forward to view model methods.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.FormsEFS.ZP
{
    public partial class ZP_Edit : Window
    {
        public ZP_Edit()
        {
            InitializeComponent();
            vm = new ZP_EditViewModel(this, "", null);
            this.DataContext = vm;
            // CloseAction is set only when the view model left it null, so a close action the view
            // model set itself is kept.
            if (vm.CloseAction == null)
                vm.CloseAction = this.Close;
        }

        public ZP_Edit(string action = "", PU.Models.FormsZP_Razd_1_ZP item = null)
        {
            InitializeComponent();
            vm = new ZP_EditViewModel(this, action, item);
            this.DataContext = vm;
            if (vm.CloseAction == null)
                vm.CloseAction = this.Close;
        }

        public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.editBtn_ZP_SOUZ_Click();
        }

        public void PointerPressedHandler2(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.ZP_Schr_EditBtn_Click();
        }

        public void PointerPressedHandler3(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.ZP_Vipl_Edit_Btn_Click();
        }

        /// <summary>
        /// With loadXaml false the markup is not loaded, so the three lookups depend on content
        /// already present.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            Table1 = this.FindControl<Avalonia.Controls.DataGrid>("Table1");
            Table2 = this.FindControl<Avalonia.Controls.DataGrid>("Table2");
            Table3 = this.FindControl<Avalonia.Controls.DataGrid>("Table3");
        }

        public ZP_EditViewModel vm { get; set; }
        internal DataGrid Table1;
        internal DataGrid Table2;
        internal DataGrid Table3;
    }
}
