/*
 * Window that loads its XAML layout, then sets a new XMLViewerViewModel, given itself and an
 * optional path, as its data context.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using PU.ViewModels;
namespace PU.Views.Viewers;
public class XMLViewer : Window
{
    public string? path { get; set; }
    public XMLViewer()
    {
        this.InitializeComponent();
        // Nothing has set path yet here, so the view model receives null, even if an object
        // initializer sets path afterwards.
        this.DataContext = new XMLViewerViewModel(this, this.path);
    }
    public XMLViewer(string? pathe)
    {
        this.InitializeComponent();
        // The path must be stored before the view model is built, since the view model reads it
        // from this property.
        path = pathe;
        this.DataContext = new XMLViewerViewModel(this, this.path);
    }
    public void InitializeComponent(bool loadXaml = true) { if (loadXaml) { AvaloniaXamlLoader.Load(this); } }
}
