/*
 * Sets up the window's controls, then creates a view model that is given this window and becomes
 * its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_DSO_2023;

public partial class DSOYFrm : Window
{

    public DSOYFrm()
    {
        InitializeComponent();

        var vm = new DSOYFrmViewModel(this);

        DataContext = vm;
    }

    private void InitializeComponent() => InitializeLayout();

    /// <summary>
    /// Loads the XAML markup only when loadXaml is true; false does nothing.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
