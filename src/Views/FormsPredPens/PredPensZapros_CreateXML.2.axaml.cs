/*
 * Avalonia window whose constructor just loads its markup-defined layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;

namespace PU.Views.FormsPredPens
{
    public partial class PredPensZapros_CreateXML : Window
    {
        public PredPensZapros_CreateXML()
        {
            // Controls declared in markup exist only after this call returns.
            InitializeComponent();
        }
    }
}
