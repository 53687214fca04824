/*
 * Avalonia window that loads its markup on construction, then binds to a view model given the
 * window itself.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using PU.ViewModels;

namespace PU.Views.FormsSZV_DSO_2023;

public partial class DSO_Edit : Window
{
    public DSO_Edit()
    {
        InitializeComponent();
        // Set after markup loading, so the XAML-declared controls already exist.
        DataContext = new DSO_EditViewModel(this);
    }

    private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
}
