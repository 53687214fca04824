/*
 * Window that loads its Avalonia markup, then binds a view model constructed with a reference to
 * this window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_TD
{
    public partial class SZV_TD_CreateXmlPack : Window
    {
        public SZV_TD_CreateXmlPack()
        {
            InitializeComponent();
            // Runs after the markup has loaded, and passes this window instance to the view model.
            DataContext = new SZV_TD_CreateXmlPackViewModel(this);
        }

        /// <summary>
        /// When loadXaml is false, no markup is loaded and the window keeps no controls from XAML.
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
