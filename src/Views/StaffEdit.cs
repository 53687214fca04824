/*
 * Loads its XAML, locks its size, uses a StaffEditViewModel built with this window as its data
 * context, and lets that model close it.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views;

public partial class StaffEdit : Window
{
#pragma warning disable CS0169
#pragma warning disable CS0649
#pragma warning disable CA1805

    public StaffEdit()
    {
        InitializeComponent();

        CanResize = false;

        var ctx = new StaffEditViewModel(this);
        DataContext = ctx;

        // Close is attached only when the view model has set no CloseAction of its own.
        if (ctx.CloseAction == null)
        {
            ctx.CloseAction += Close;
        }
    }

    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml) AvaloniaXamlLoader.Load(this);
    }
}
