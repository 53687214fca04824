/*
 * Avalonia window whose content comes from its XAML markup, loaded once during construction.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014.DopFunc.GridResults
{
    public class NachVznosy : Window
    {
        public NachVznosy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With loadXaml false, nothing from the markup is applied to the window.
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
