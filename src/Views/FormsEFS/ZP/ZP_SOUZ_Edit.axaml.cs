/*
 * Avalonia window that loads its XAML, binds a new edit view model built from an action string and
 * optional item, and hands the view model the window's Close.
 */
using Avalonia.Controls;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.FormsEFS.ZP;

public partial class ZP_SOUZ_Edit : Window
{
    /// <summary>
    /// Same as the other constructor called with an empty action and no item.
    /// </summary>
    public ZP_SOUZ_Edit()
    {
        InitializeComponent();
        var vm = new ZP_SOUZ_EditViewModel(this, "", null);
        DataContext = vm;
        // Only fills the callback when the view model left it null, so a callback it set itself is
        // kept.
        if (vm.CloseAction is null) vm.CloseAction = Close;
    }

    public ZP_SOUZ_Edit(string action = "", FormsZP_Razd_1_ZP_souz? item = null)
    {
        InitializeComponent();
        var vm = new ZP_SOUZ_EditViewModel(this, action, item);
        DataContext = vm;
        if (vm.CloseAction is null) vm.CloseAction = Close;
    }

    private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
}

