/*
 * Avalonia window that loads its XAML markup, then binds a DocTypesEditViewModel built with the
 * window itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries;

public class DocTypesEdit : Window
{
    public DocTypesEdit()
    {
        InitializeComponent();
        DataContext = new DocTypesEditViewModel(this);
    }

    /// <summary>
    /// Passing false skips loading the markup.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
