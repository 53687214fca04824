/*
 * Opens an Avalonia window: it loads the window's XAML markup, then sets as its data context a
 * view model that receives the window itself.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_2016_Edit : Window
    {

        public SZV_M_2016_Edit()
        {
            this.InitializeComponent();
            // This runs after the markup has loaded, so the view model is given a window whose
            // declared controls already exist.
            this.DataContext = new SZV_M_2016_EditViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, which leaves the window without its declared
        /// controls.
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
