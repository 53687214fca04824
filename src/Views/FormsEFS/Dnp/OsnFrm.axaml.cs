/*
 * On closing, clears the data context to detach the view model, then brings the owner window back
 * to the front if one is set.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using PU.Models;
using ReactiveUI;
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Principal;
using Avalonia.VisualTree;

namespace PU.Views.FormsEFS.Dnp;

public partial class OsnFrm : Window
{
    private void Zp_before_close(object? sender, EventArgs e)
    {
        DataContext = null;
        try
        {
            if (Owner != null)
            {
                // Any exception raised by activating the owner is swallowed, so the handler itself
                // never throws.
                Owner.Activate();
            }
        }
        catch
        {
        }
    }


}
