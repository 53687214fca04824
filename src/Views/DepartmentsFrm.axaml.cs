/*
 * Window code-behind that creates its view model, binds it as DataContext and lets it close the
 * window; a pointer press picks or edits according to two static flags.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.Classes;

namespace PU.Views;
public partial class DepartmentsFrm : Window
{
    public DepartmentsFrm()
    {
        InitializeComponent();

        vm = new DepartmentsFrmViewModel(this);

        DataContext = vm;

        // Assigns Close only when the view model has not set its own close action.
        if (vm.CloseAction == null)
        {
            vm.CloseAction = Close;
        }
    }
    
    public DepartmentsFrmViewModel vm { get; set; }
    
    public void PointerPressedHandler(object sender, RoutedEventArgs e)
    {
        // Checked first, so the fromStaff case selects even though isMainWindow alone would edit.
        if (IsMainWindow.isMainWindow && IsMainWindow.fromStaff)
        {
            vm.selectBtn_Click();
            return;
        }

        if (IsMainWindow.isMainWindow)
        {
            vm.EditBtn_Click();    
        }
        else
        {
            vm.selectBtn_Click();
        }
    }

    private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
}
