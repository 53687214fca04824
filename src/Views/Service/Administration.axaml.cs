using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using Avalonia.Interactivity;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Input;

using PU.ViewModels;
using PU.Models.Service;

namespace PU.Views.Service;

public partial class Administration : Window
{
    public AdministrationViewModel vm { get; set; }
    public Administration()
    {
        InitializeComponent();

        // The view model gets this window itself and is set as the data context for the bindings.
        vm = new AdministrationViewModel(this);  DataContext = vm;
    }
    /// <summary>
    /// Any pointer press starts editing the selected entry through the same edit action.
    /// </summary>
    public void PointerPressedHandler(object sender, RoutedEventArgs e) { vm.Edit_Btn_Click(); }
}
