/*
 * Dictionary window that loads its XAML layout, binds to a Diction3ViewModel built from itself and
 * NAME, and hands that view model its own Close unless it already has a close action.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class Diction3 : Window
    {
        internal DataGrid Table1;

        public string NAME { get; set; }

        public Diction3()
        {
            InitializeComponent();

            // NAME is not assigned before this call, so the view model receives the property's
            // default.
            vm = new Diction3ViewModel(this, NAME);
            DataContext = vm;

            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public Diction3(string name)
        {
            InitializeComponent();

            NAME = name;
            vm = new Diction3ViewModel(this, NAME);           // name береміз
            DataContext = vm;

            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public Diction3ViewModel vm { get; set; }

        public void PointerPressedHandler(object? sender, RoutedEventArgs e)
        {
            // Forwards the press only when IsMainWindow.isMainWindow is false.
            if (!IsMainWindow.isMainWindow)
                vm.SlcBtn_Click();
        }

        /// <summary>
        /// Table1 is looked up after loading, because FindControl searches the loaded layout.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
