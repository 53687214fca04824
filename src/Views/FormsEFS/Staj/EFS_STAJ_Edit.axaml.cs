/*
 * Loads the window's XAML layout, builds the view model with a reference to the window, binds it
 * as data context, and forwards two event handlers to the view model's edit actions.
 */
using System.Data.Common;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using PU.Models;
using ReactiveUI;
using PU.ViewModels.FormsEFS.Staj;

namespace PU.Views.FormsEFS.Staj
{
    public partial class EFS_STAJ_Edit : Window
    {
        internal TabControl Tab2;
        internal DataGrid Table1;
        internal DataGrid Table2;

        public EFS_STAJ_EditViewModel vm { get; set; }
        public EFS_STAJ_Edit()
        {
            InitializeComponent();
            vm = new EFS_STAJ_EditViewModel(this);
            DataContext = vm;
            // Close is only a fallback; a close action already set by the view model constructor
            // is kept.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            Tab2 = this.FindControl<TabControl>("Tab2");
            Table1 = this.FindControl<DataGrid>("Table1");
            Table2 = this.FindControl<DataGrid>("Table2");
        }
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.osnEdit_Click();
        }
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.dopEdit_Click();
        }
    }
}
