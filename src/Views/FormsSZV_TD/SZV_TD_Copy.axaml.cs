/*
 * Avalonia window that loads its XAML markup, then binds a view model handed this window.
 */
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_TD
{
    public partial class SZV_TD_Copy : Avalonia.Controls.Window
    {
        public SZV_TD_Copy()
        {
            this.InitializeComponent();
            this.DataContext = new SZV_TD_CopyViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, leaving the window without its XAML content.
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
