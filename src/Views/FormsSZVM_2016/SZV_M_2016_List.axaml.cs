/*
 * Window code-behind that loads its markup, looks up the two grids and three edit buttons by name,
 * and hands itself to a new view model that becomes its data context; the two pointer handlers
 * forward presses to that view model's edit actions.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia.Interactivity;
using Avalonia.VisualTree;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_2016_List : Window
    {
        public SZV_M_2016_List()
        {
            // Runs first so the control fields are filled before the view model receives this
            // window.
            InitializeComponent();
            vm = new SZV_M_2016_ListViewModel(this);
            DataContext = vm;
        }

        public SZV_M_2016_ListViewModel vm { get; set; }


        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }

        /// <summary>
        /// Same as the handler above, but calls the view model's second edit action.
        /// </summary>
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_A_Click();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            Table1 = this.FindControl<DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Button>("EFS_Edit_Add");
            EFS_Edit_Edit = this.FindControl<Button>("EFS_Edit_Edit");
            EFS_Edit_Del = this.FindControl<Button>("EFS_Edit_Del");
            Table2 = this.FindControl<DataGrid>("Table2");
        }

        internal DataGrid Table1;
        internal Button EFS_Edit_Add;
        internal Button EFS_Edit_Edit;
        internal Button EFS_Edit_Del;
        internal DataGrid Table2;
    }
}
