/*
 * Window that loads its XAML markup, then uses a new ReasonFiredEditViewModel, built with the
 * window itself, as its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Themes.Fluent;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class ReasonFiredEdit : Window
    {
        public ReasonFiredEdit()
        {
            // Markup loads first, so the window's controls already exist when the view model
            // receives the window.
            InitializeComponent();
            var x = new ReasonFiredEditViewModel( this );
            DataContext = x;
        }

        /// <summary>
        /// Passing false skips loading the markup and leaves the window without its declared
        /// content.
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
