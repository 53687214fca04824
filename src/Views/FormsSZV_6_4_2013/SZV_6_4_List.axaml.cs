/*
 * Avalonia window that builds its view model with a reference to itself, binds it as the data
 * context, and forwards two table handlers to that view model's edit actions.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_6_4_2013
{
    public partial class SZV_6_4_List : Window
    {
        public SZV_6_4_ListViewModel vm { get; set; }
        public SZV_6_4_List()
        {
            InitializeComponent();
            // The view model is built after the markup loads and receives this window.
            vm = new SZV_6_4_ListViewModel(this);
            this.DataContext = vm;
        }
        public void PointerPressedHandlerTable1(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // If vm is null, the call is skipped.
            vm?.EditBtn_Click();
        }
        public void PointerPressedHandlerTable2(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm?.EditBtn2_Click();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
