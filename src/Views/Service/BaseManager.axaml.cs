/*
 * Window code-behind that loads its XAML, builds a view model holding this window, sets it as
 * DataContext, and forwards pointer presses to its Select_Btn_Click.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using PU.ViewModels;
using PU.Views.DevExpResorts;
namespace PU.Views.Service;
public partial class BaseManager:Window
{
    public BaseManager()
    {
        InitializeComponent();
        vm = new BaseManagerViewModel(this);
        DataContext = vm;
    }
    public BaseManagerViewModel vm{get;set;}
    
    /// <summary>
    /// Sender and event arguments are ignored, so any control wired to this handler triggers the
    /// same selection.
    /// </summary>
    public void PointerPressedHandler(object sender, RoutedEventArgs e)=>vm.Select_Btn_Click();
    /// <summary>
    /// Passing false skips loading, leaving the window without its XAML-defined content.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
  {
    if (!loadXaml)
      return;
    AvaloniaXamlLoader.Load((object) this);
  }
}
