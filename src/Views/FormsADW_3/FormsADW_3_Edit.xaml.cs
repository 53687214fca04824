/*
 * Avalonia window that loads its XAML, then makes a view model from itself and the ii value its
 * data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsADW_3;

public partial class FormsADW3_Edit : Window
{
    public int ii { get; set; }

    public FormsADW3_Edit()
    {
        InitializeComponent();
        // ii has not been set yet, so the view model gets 0.
        DataContext = new FormsADW3_EditViewModel(this,ii);
    }

    public FormsADW3_Edit(int i)
    {
        InitializeComponent();
        // Assigned before the view model is built so it receives i.
        ii = i;
        DataContext = new FormsADW3_EditViewModel(this,ii);
    }
    
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
