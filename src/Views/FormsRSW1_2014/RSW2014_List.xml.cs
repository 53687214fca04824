/*
 * Avalonia window that loads its XAML layout, makes a view model that receives the window itself
 * and uses it as the data context, then passes presses on three tables to that view model's edit
 * handlers.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_List : Avalonia.Controls.Window
    {
        public PU.ViewModels.RSW2014_ListViewModel vm { get; set; }
        public RSW2014_List()
        {


            InitializeComponent();
            // This runs after InitializeComponent, so the layout is already loaded when the view
            // model gets the window.
            vm = new PU.ViewModels.RSW2014_ListViewModel(this);


            DataContext = vm;
        }

        public void PointerPressedHandlerTable1(object sender, RoutedEventArgs e)
        {
            vm.EditBtn_Click();
        }
        public void PointerPressedHandlerTable2(object sender, RoutedEventArgs e)
        {
            vm.EditBtn2_Click();
        }
        public void PointerPressedHandlerTable3(object sender, RoutedEventArgs e)
        {
            vm.Edit3Btn_Click();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
