/*
 * Code-behind for a window that creates its view model, binds it as the data context and gives it
 * a close callback. A pointer press runs the view model's selection handler unless the shared
 * main-window flag is set.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System;

namespace PU.Views.Dictionaries
{
    public class KodVred : Window
    {
        internal DataGrid Table1;

        public KodVredFrmViewModel vm { get; set; }
        public KodVred()
        {
            InitializeComponent();
            vm = new KodVredFrmViewModel(this);
            DataContext = vm;

            // The window's Close is only assigned when the view model has not already set its own
            // CloseAction.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new Action(Close);
            }
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            if (!PU.Classes.IsMainWindow.isMainWindow)
            {
                vm.SlcBtn_Click();
            }
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
