/*
 * Avalonia window that loads its XAML, then binds a view model built with itself and gives that
 * model a callback to close it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class DictionEdit : Window
    {
        public DictionEdit()
        {
            InitializeComponent();
            DictionEditViewModel dataContext = new DictionEditViewModel(this);
            DataContext = dataContext;
            // ??= keeps any CloseAction the view model already assigned.
            dataContext.CloseAction ??= new(() => Close());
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
