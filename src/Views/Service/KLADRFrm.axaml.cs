/*
 * Avalonia window that loads its XAML markup and then binds a view model built with the window
 * itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Service
{
    /// <summary>
    /// Окно загрузки КЛАДР: выбор папки и импорт.
    /// </summary>
    public class KLADRFrm : Window
    {
        public KLADRFrm()
        {
            InitializeComponent();
            DataContext = new KLADRFrmViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the XAML, so the window gets none of its markup-defined
        /// content.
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
