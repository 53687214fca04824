/*
 * Avalonia window that loads its XAML markup, then binds a view model that receives the window
 * itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_CreateXmlPack : Window
    {
        public SZV_M_CreateXmlPack()
        {
            InitializeComponent();
            DataContext = new SZV_M_2016_CreateXmlPackViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, leaving the window without its declared content.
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
