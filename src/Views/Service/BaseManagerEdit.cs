/*
 * Avalonia window that loads its XAML layout, then uses a view model given a reference to this
 * window as its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Service
{
    public partial class BaseManagerEdit : Window
    {
        public BaseManagerEdit()
        {
            InitializeComponent();
            DataContext = new BaseManagerEditViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the XAML, so the window gets none of its markup content.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            } 
        }
    }
}
