/*
 * Avalonia window that loads its XAML, binds named grids and buttons to fields, and uses a view
 * model built from itself as data context; two handlers forward presses to its edit methods.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using PU.ViewModels;

namespace PU.Views.FormsADW_3
{
    public partial class FormsADW3_List : Window
    {
        internal DataGrid DataGrid1;
        internal DataGrid Table1;
        internal Button EFS_Edit_Add;
        internal Button EFS_Edit_Edit;
        internal Button EFS_Edit_Del;
        internal DataGrid Table2;

        public FormsADW3_ListViewModel vm { get; set; }
        public FormsADW3_List()
        {
            // Runs first so the control fields are already set when the view model receives this
            // window.
            InitializeComponent();
            vm = new FormsADW3_ListViewModel(this);
            DataContext = vm;
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_A_Click();
        }

        /// <summary>
        /// FindControl yields null for any name the loaded XAML lacks.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            DataGrid1 = this.FindControl<DataGrid>("DataGrid1");
            Table1 = this.FindControl<DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Button>("EFS_Edit_Add");
            EFS_Edit_Edit = this.FindControl<Button>("EFS_Edit_Edit");
            EFS_Edit_Del = this.FindControl<Button>("EFS_Edit_Del");
            Table2 = this.FindControl<DataGrid>("Table2");
        }
    }
}
