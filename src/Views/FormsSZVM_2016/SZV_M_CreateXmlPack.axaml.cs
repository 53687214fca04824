/*
 * Avalonia window whose constructor builds its controls from the paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using PU.ViewModels.FormsSZVM_2016;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_CreateXmlPack : Window
    {
        public SZV_M_CreateXmlPack()
        {
            InitializeComponent();
        }
    }
}
