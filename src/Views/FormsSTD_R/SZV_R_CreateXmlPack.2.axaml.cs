/*
 * Avalonia window whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using Avalonia.Controls;
using PU.ViewModels.FormsSTD_R;

namespace PU.Views.FormsSTD_R
{
    public partial class SZV_R_CreateXmlPack : Window
    {
        public SZV_R_CreateXmlPack()
        {
            this.InitializeComponent();
        }
    }
}
