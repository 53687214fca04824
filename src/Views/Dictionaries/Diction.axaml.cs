/*
 * Window that loads its markup, finds the Table1 grid and hands itself and its name to a view
 * model that becomes its data context. A pointer press calls edit or select on that view model,
 * chosen by a shared flag.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class Diction : Window
    {
        internal DataGrid Table1;

        public Diction()
        {
            InitializeComponent();
            // NAME is not assigned in this constructor, so the view model receives null.
            vm = new DictionViewModel(this, NAME);
            DataContext = vm;

            // Keeps any close action the view model set itself; otherwise closing goes to this
            // window.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }
        
        public Diction(string name)
        {
            InitializeComponent();
            // Set before the view model is built so it receives the name.
            NAME = name;
            vm = new DictionViewModel(this, NAME);
            DataContext = vm;

            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public string NAME { get; set; }

        public DictionViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            if (IsMainWindow.isMainWindow)
            {
                vm.editBtn_Click();
            }
            else
                vm.SlcBtn_Click();
        }

        /// <summary>
        /// With loadXaml false the markup is not loaded, but Table1 is still looked up.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
