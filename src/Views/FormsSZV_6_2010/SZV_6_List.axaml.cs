/*
 * Window whose constructor loads its XAML layout, creates a view model given this window and binds
 * it as DataContext; pointer presses on two tables call that view model's separate edit methods.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;
namespace PU.Views.FormsSZV_6_2010
{
    public partial class SZV_6_List : Window
    {
        public ViewModels.SZV_6_ListViewModel vm { get; set; }
        public SZV_6_List()
        {
            InitializeComponent();
            // The XAML loads before the view model is created.
            vm = new ViewModels.SZV_6_ListViewModel(this);
            DataContext = vm;
        }
        public void PointerPressedHandlerTable1(object sender, RoutedEventArgs e)
        {
            // The null-conditional call skips the press if vm has been set to null.
            vm?.EditBtn_Click();
        }
        public void PointerPressedHandlerTable2(object sender, RoutedEventArgs e)
        {
            vm?.EditBtn2_Click();
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }
}
