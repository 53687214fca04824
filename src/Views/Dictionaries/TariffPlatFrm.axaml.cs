/*
 * Loads an Avalonia window from XAML, finds its Table1 grid, and sets a view model built with the
 * window as its data context; pointer presses call the view model's edit action.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class TariffPlatFrm : Window
    {
        internal DataGrid Table1;

        public TariffPlatFrm()
        {
            InitializeComponent();
            // Created after InitializeComponent, so the window's controls are already loaded when
            // the view model receives it.
            vm = new TariffPlatFrmViewModel(this);
            DataContext = vm;
        }

        public TariffPlatFrmViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.editBtn_Click();
        }

        /// <summary>
        /// With loadXaml false, the markup isn't loaded and Table1 is looked up in whatever content
        /// already exists.
        /// </summary>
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
