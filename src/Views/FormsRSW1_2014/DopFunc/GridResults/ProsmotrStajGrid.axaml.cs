/*
 * An Avalonia window whose constructor builds its content from the XAML markup paired with this
 * class.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014.DopFunc.GridResults
{
    public partial class ProsmotrStajGrid : Window
    {
        public ProsmotrStajGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads that XAML into this instance, so it must run before any of its controls are used.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
