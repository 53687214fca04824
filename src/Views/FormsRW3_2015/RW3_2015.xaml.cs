/*
 * Avalonia window with no logic beyond loading its layout in the constructor.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace PU.Views.FormsRW3_2015
{
  public partial class RW3_2015_List : Window
  {
    public RW3_2015_List()
    {
      this.InitializeComponent();
    }
  }
}
