/*
 * Window that loads its markup, then uses a new view model built with this window as its data
 * context.
 */
namespace PU.Views;

public partial class FaqBox : Avalonia.Controls.Window
{
    public FaqBox()
    {
        InitializeComponent();
        DataContext = new PU.ViewModels.FaqBoxViewModel(this);
    }

    private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
}
