/*
 * A window that loads its XAML layout, creates a view model given the window itself, binds to it,
 * and forwards two pointer-press handlers to view model actions.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using Avalonia;


using PU.ViewModels;

namespace PU.Views.FormsSZV_TD
{
    public class SZV_TD_List:Window
    {
        internal Avalonia.Controls.DataGrid Table1;
        internal Avalonia.Controls.Button EFS_Edit_Add;
        internal Avalonia.Controls.DataGrid Table2;

        public SZV_TD_ListViewModel vm { get; set; }
        public SZV_TD_List()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the three control fields are already assigned
            // when the window is handed to the view model.
            vm = new SZV_TD_ListViewModel(this);
            DataContext = vm;
        }
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.OpenSZV_TD_EditStaffFrmEdit();
        }



        /// <summary>
        /// With loadXaml false the layout load is skipped, but the control fields are still looked
        /// up by name.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Button>("EFS_Edit_Add");
            Table2 = this.FindControl<DataGrid>("Table2");
        }
    }
}
