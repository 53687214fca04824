/*
 * Window that loads its markup, binds a view model built with the window itself as argument, and
 * forwards pointer presses to that view model's edit handler.
 */
using PU.ViewModels;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsODV1
{
    public partial class ODV_1_5_Edit : Window
    {
        public ODV_1_5_Edit()
        {
            InitializeComponent();
            vm = new ODV_1_5_EditViewModel(this);
            DataContext = vm;
            // Only a null CloseAction is replaced with Close, so one the view model set is kept.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = Close;
            }
        }
        public ODV_1_5_EditViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.OUT_editBtn_Click();
        }
        
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");

        }

        internal DataGrid Table1;
    }
}
