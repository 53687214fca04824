/*
 * Avalonia window that loads its markup, looks up two DataGrids by name and makes a view model,
 * given the window itself, its DataContext; two pointer handlers forward presses to that view
 * model's edit methods.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsEFS.Oss
{
  public partial class EFS_OSS_Edit : Window
  {
    
    public EFS_OSS_EditViewModel vm { get; set; }
    
    internal DataGrid Table1;
    
    internal DataGrid Table2;
    
    public EFS_OSS_Edit()
    {
      this.InitializeComponent(true);
      // Created after InitializeComponent, so Table1 and Table2 are already set when the view
      // model receives the window.
      this.vm = new EFS_OSS_EditViewModel(this);
      base.DataContext = vm;
    }
    
    public void PointerPressedHandler(object sender, RoutedEventArgs e)
    {
      vm.editOved_Click();
    }
    
    public void PointerPressedHandler2(object sender, RoutedEventArgs e)
    {
      vm.editIsv_Click();
    }
    
    public void InitializeComponent(bool loadXaml = true)
    {
      if (loadXaml)
      {
        AvaloniaXamlLoader.Load(this);
      }
      this.Table1 = this.FindControl<DataGrid>("Table1");
      this.Table2 = this.FindControl<DataGrid>("Table2");
    }
  }
}
