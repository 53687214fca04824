/*
 * Window that loads its markup, finds the Table1 grid and binds a view model built with a
 * reference to itself; pointer presses can pass on to the view model's edit check.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using PU.Classes;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class DolgnFrm : Window
    {
        internal DataGrid Table1;
        public string Action { get; set; }
        public DolgnFrm()
        {
            InitializeComponent();
            vm = new DolgnFrmEditViewModel(this);
            DataContext = vm;
            // Supplies Close only when the view model has set no close action of its own.
            if (vm.CloseAction == null) { vm.CloseAction = Close; };
        }
        public DolgnFrmEditViewModel vm { get; set; }
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            // Skips the edit check while isMainWindow is true, unless fromStaff is set.
            if (IsMainWindow.isMainWindow == false || IsMainWindow.fromStaff)
            {
                vm.CheckEdit_Click();
            }
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
