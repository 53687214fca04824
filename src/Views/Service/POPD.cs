/*
 * Avalonia window that builds its layout, then creates a view model from itself and an optional
 * input file path and makes it the binding context.
 */
namespace PU.Views.Service;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.VisualTree;
using Avalonia.ReactiveUI;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;

using ReactiveUI;
using System.Reactive.Linq;
public partial class POPD : Avalonia.Controls.Window
{
    
    /// <summary>
    /// Get-only, so it is assigned once, in the constructor.
    /// </summary>
    public PU.ViewModels.Service.POPDViewModel ViewModel
    {
        get;
    }

    /// <summary>
    /// Passes a null file path through to the view model.
    /// </summary>
    public POPD() : this(null)
    {
    }

    public POPD(string inputFilePath)
    {
        // Runs before the view model is created, so the window passed to it already has its
        // layout.
        InitializeComponent();
        ViewModel = new PU.ViewModels.Service.POPDViewModel(this, inputFilePath);
        DataContext = ViewModel;
    }

    /// <summary>
    /// Passing false leaves the window without its layout, which is built in code (POPD.Layout.cs).
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            Populate(null, this);
        }
    }
}
