/*
 * Window that loads its XAML markup, then binds a new view model that receives the window itself.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using PU.ViewModels;

namespace PU.Views.FormsSTD_R
{
    public partial class SZV_R_CreateXmlPack : Window
    {
        public SZV_R_CreateXmlPack()
        {
            InitializeComponent();
            DataContext = new SZV_R_CreateXmlPackViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, so the window's declared controls are never
        /// created.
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
