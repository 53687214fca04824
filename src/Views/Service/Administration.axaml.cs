using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using Avalonia.Interactivity;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Input;

using PU.ViewModels;

namespace PU.Views.Service;

public partial class Administration : Window
{
    public AdministrationViewModel vm { get; set; }
    // The constructor, which builds the layout and sets vm, is in Administration.Layout.axaml.cs.
    /// <summary>
    /// Any pointer press starts editing the selected entry through the same edit action.
    /// </summary>
    public void PointerPressedHandler(object sender, RoutedEventArgs e) { vm.Edit_Btn_Click(); }
}
