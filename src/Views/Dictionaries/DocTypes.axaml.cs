using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.ViewModels;
using Avalonia.Interactivity;
using Avalonia.Threading;

namespace PU.Views.Dictionaries
{
    public class DocTypes : Window
    {
        internal DataGrid Table1;
        public DocTypesViewModel vm { get; set; }
        public DocTypes()
        {
            this.InitializeComponent(); 
            // Created after InitializeComponent, so Table1 has already been looked up when the
            // view model receives this window.
            vm = new DocTypesViewModel(this);
            DataContext = vm;
        }
        
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            // The static IsMainWindow flag decides which view model action a press runs:
            // editBtn_Click when true, SlcBtn_Click otherwise.
            if (IsMainWindow.isMainWindow)
                vm.editBtn_Click();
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
