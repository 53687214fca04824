/*
 * Fixed-size window that builds its view model with a reference to itself, binds it, and routes
 * pointer presses to editing or selecting depending on a global flag.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.Classes;

namespace PU.Views;

public class StaffFrm : Window
{
    public StaffFrm()
    {
        InitializeComponent();
        CanResize = false;
        vm = new StaffFrmViewModel(this);
        DataContext = vm;
        // Keeps any close action the view model already set.
        if (vm.CloseAction == null)
        {
            vm.CloseAction = Close;
        }
    }

    public StaffFrmViewModel vm { get; set; }

    public void PointerPressedHandler(object sender, RoutedEventArgs e)
    {
        if (IsMainWindow.isMainWindow)
        {
            vm.StaffEdit_Edit_Click();
        }
        else
        {
            vm.SelectBtn();
        }
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
