/*
 * Window that loads its layout, binds a new view model as data context, and routes pointer presses
 * to editing or selection by a global flag.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class CategoryFrm : Window
    {
        internal DataGrid Table1;
        public CategoryFrmViewModel vm { get; set; }
        public CategoryFrm()
        {
            InitializeComponent();
            vm = new CategoryFrmViewModel(this);
            this.DataContext = vm;
            // Close is only a fallback, so a close action the view model set in its constructor
            // stays.
            if (vm.CloseAction == null)
                vm.CloseAction = this.Close;
        }
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            if (PU.Classes.IsMainWindow.isMainWindow)
                vm.edit_Click();
            else
                vm.SlcBtn_Click();
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
