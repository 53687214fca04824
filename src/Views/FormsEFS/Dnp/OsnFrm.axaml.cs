using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels.FormsEFS.Dnp;
using ReactiveUI;
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Principal;
using Avalonia.VisualTree;

namespace PU.Views.FormsEFS.Dnp;

public partial class OsnFrm : Window
{
    public OsnFrm()
    {
        AvaloniaXamlLoader.Load(this);
        this.Closing += Zp_before_close;
    }

     /// <summary>
     /// Named by the grid's DoubleTapped attribute in the XAML, so keep the name.
     /// </summary>
     void PointerPressedHandler(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
    }

    private void Zp_before_close(object? sender, EventArgs e)
    {
        // Clearing DataContext on closing detaches bindings from the view model.
        DataContext = null;
        try
        {
            if (Owner != null)
            {
                Owner.Activate();
            }
        }
        catch
        {
        }
    }


}
