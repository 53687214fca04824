/*
 * Code-behind for an Avalonia window with two data grids. It creates its view model, handing it
 * this window, and passes grid clicks and the first grid's selection to that model. The model's
 * OnShown call waits until the window has opened.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSPW2_2014
{
    public partial class SPW2_List : Window
    {
        internal DataGrid Table1;
        internal Button StaffFrm;
        internal DataGrid Table2;

        public SPW2_ListViewModel? vm { get; set; }

        public SPW2_List()
        {
            InitializeComponent(true);
            vm = new SPW2_ListViewModel(this);
            DataContext = vm;
            // Deferred to Opened so the model sees the window after the XAML controls are loaded.
            this.Opened += (s, e) =>
            {
                vm.OnShown();
            };
        }
        public void PointerPressedHandlerTable1(object sender, RoutedEventArgs e)
        {
            vm?.EditBtn_Click();
        }
        public void PointerPressedHandlerTable2(object sender, RoutedEventArgs e)
        {
            vm?.EditBtn2_Click();
        }

        public void Table1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm is not null)
            {
                if (sender is DataGrid dataGrid)
                {
                    // Replaces the whole ID list on each change. Two selected rows give two IDs,
                    // and items of other types are dropped by OfType.
                    vm.staffList_temp = dataGrid.SelectedItems.OfType<SPW2_ListViewModel.Table1Class>().Select(x => x.ID).ToList();
                }
            }
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            Table1 = this.FindControl<DataGrid>("Table1");
            StaffFrm = this.FindControl<Button>("StaffFrm");
            Table2 = this.FindControl<DataGrid>("Table2");
        }
    }
}
