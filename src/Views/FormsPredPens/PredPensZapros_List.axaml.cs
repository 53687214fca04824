/*
 * Window that loads its layout, builds a PredPensZapros_ListViewModel given the window itself, and
 * binds it as DataContext; pointer presses on the two grids forward to the view model's edit
 * actions.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsPredPens
{
    public partial class PredPensZapros_List : Window
    {
        public PredPensZapros_ListViewModel vm { get; set; }

        public PredPensZapros_List()
        {
            InitializeComponent();
            // Built after the XAML loads, then set as DataContext so bindings resolve against it.
            vm = new PredPensZapros_ListViewModel(this);
            DataContext = vm;
        }

        public void PointerPressedHandlerTable1(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }

        public void PointerPressedHandlerTable2(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.Edit_Btn_A_Click();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        internal DataGrid Table1;
        internal DataGrid Table2;

        /// <summary>
        /// Loads the XAML unless told not to, then looks up both grids by name into Table1 and
        /// Table2.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
            Table2 = this.FindControl<DataGrid>("Table2");
        }
    }
}
