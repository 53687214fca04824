/*
 * Avalonia window whose XAML-defined Table1 grid is looked up after loading, and whose view model,
 * built with the window itself, becomes the data context and handles pointer presses.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using ReactiveUI;

namespace PU.Views.Dictionaries
{
    public class TariffCodeRW3Frm : Window
    {
        internal DataGrid Table1;

        public TariffCodeRW3FrmViewModel vm { get; set; }
        public TariffCodeRW3Frm()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the window handed to the view model already has
            // Table1 assigned.
            vm = new(this);
            DataContext = vm;
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.editBtn_Click();
        }

        public void InitializeComponent(bool loadXaml = true)
        { 
            if (loadXaml) 
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>(nameof(Table1));
        }
    }
}
