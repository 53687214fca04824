/*
 * Avalonia window that loads its markup, makes a Diction2ViewModel its data context and sends each
 * pointer press to that view model's select or change action, chosen by the IsMainWindow flags.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class Diction2 : Window
    {
        internal DataGrid Table1;

        public Diction2()
        {
            InitializeComponent();

            DataContext = vm = new Diction2ViewModel(this, "");
        }

        public string NAME { get; set; }

        public Diction2(string name)
        {
            InitializeComponent();
            NAME = name;
            DataContext = vm = new Diction2ViewModel(this, NAME);
        }

        public Diction2ViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            // With both flags set, selection takes priority over change.
            if (IsMainWindow.isMainWindow && IsMainWindow.fromStaff)
            {
                vm.SlcBtn_Click();
                return;
            }

            if (IsMainWindow.isMainWindow)
            {
                vm.changeBtn_Click();
                return;
            }

            // When isMainWindow is false, a press always selects.
            vm.SlcBtn_Click();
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
