/*
 * Avalonia window that creates its view model with itself as argument, binds it as DataContext,
 * and routes pointer presses to the view model's edit action.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.ViewModels;

namespace PU.Views.Dictionaries;

public partial class TariffCodeFrm : Window
{
    public TariffCodeFrm()
    {
        InitializeComponent();
        vm = new TariffCodeFrmViewModel(this);
        DataContext = vm;
        // A close action the view model already set is kept; otherwise closing falls back to this
        // window's Close.
        if (vm.CloseAction == null)
        {
            vm.CloseAction = Close;
        }
    }

    public TariffCodeFrmViewModel vm { get; set; }
    
    public void PointerPressedHandler(object sender, RoutedEventArgs e)
    {
        vm.editBtn_Click();
    }

    private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
}
