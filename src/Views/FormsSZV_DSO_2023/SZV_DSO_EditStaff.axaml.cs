/*
 * Avalonia window that loads its XAML, creates a view model holding a reference to the window,
 * binds it as DataContext, and relays two events to that view model's table edit methods.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia.Interactivity;

namespace PU.Views.FormsSZV_DSO_2023
{
    public partial class SZV_DSO_EditStaff : Window
    {
        public SZV_DSO_EditStaffViewModel vm { get; set; }
        public SZV_DSO_EditStaff()
        {
            InitializeComponent();
            // The view model is created after the XAML loads so the window is fully built before
            // the view model receives it.
            vm = new SZV_DSO_EditStaffViewModel(this);
            DataContext = vm;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
        /// <summary>
        /// Relies on vm being set by the constructor.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.EditBtn_Table1_CLick();
        }

        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm.EditBtn_Table2_CLick();
        }
    }
}
