/*
 * Avalonia window whose constructor loads its layout from the paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsSZV_DSO_2023
{
    public partial class DSOLFrm : Window
    {
        public DSOLFrm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
