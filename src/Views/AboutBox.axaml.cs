/*
 * Window that loads its markup, then uses as its data context a view model given this window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views
{
    public class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();
            DataContext = new AboutBoxViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, so the window gets none of its declared content.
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
