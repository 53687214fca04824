/*
 * Avalonia window that loads its XAML markup, then uses a view model built with a reference to
 * itself.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using PU.ViewModels;

namespace PU.Views.Service
{
    public class FormSQLScript : Window
    {
        public FormSQLScript()
        {
            InitializeComponent();
            // Assigned after the XAML loads, so the loaded controls bind to this view model.
            DataContext = new FormSQLScriptViewModel(this);
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
