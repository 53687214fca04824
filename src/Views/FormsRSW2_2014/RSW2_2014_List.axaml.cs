/*
 * Code-behind for a window with a DataGrid named Table1 that passes user actions to a view model:
 * a pointer press on the table runs its edit action, showing the window calls OnShown, and Escape
 * closes it.
 */
using System;
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using PU.ViewModels.FormsRSW2_2014;

namespace PU.Views.FormsRSW2_2014
{
    public partial class RSW2_2014_List : Window
    {
        internal DataGrid Table1;

        public RSW2_2014_ListViewModel vm { get; set; }
        public RSW2_2014_List() : this((short)2014)
        {
        }

        public void PointerPressedHandlerTable1(object sender, RoutedEventArgs e)
        {
            // The null-conditional call ignores presses made before vm is assigned.
            vm?.EditBtn_Click();
        }

        /// <summary>
        /// Table1 is looked up by name only after the XAML load, so it stays null until this runs.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            Table1 = this.FindControl<DataGrid>("Table1");
        }

        private void Window_Shown(object s, EventArgs e)
        {
            vm.OnShown();
        }

        private void Window_KeyDown(object s, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
