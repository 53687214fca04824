/*
 * Avalonia window that creates its view model with itself as owner, binds it as DataContext, and
 * sends pointer presses to the view model's edit or choose action depending on a global flag.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries;

public partial class ViplatiFrm : Window
{
    public ViewModels.ViplatiFrmViewModel vm { set; get; }
    public ViplatiFrm()
    {
        InitializeComponent();

        vm = new ViewModels.ViplatiFrmViewModel(this);
        DataContext = vm;

        // Close is assigned only when CloseAction is still null after the view model's
        // constructor, so a close action the view model already set is kept.
        vm.CloseAction ??= Close;
    }

    public void PointerPressedHandler(object sender, RoutedEventArgs e)
    {
        if (PU.Classes.IsMainWindow.isMainWindow) vm.editBtn_Click();
        else vm.chooseBtn_Click();
    }

    private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
}
