/*
 * Builds the PredPensZapros_Edit window from its XAML markup when constructed.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;

namespace PU.Views.FormsPredPens
{
    public partial class PredPensZapros_Edit : Window
    {
        public PredPensZapros_Edit()
        {
            // Loads the markup, so its controls exist after construction.
            InitializeComponent();
        }
    }
}
