/*
 * An Avalonia window that loads its XAML markup, then takes as data context a view model built
 * with the window itself.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;



namespace PU.Views.FormsPredPens
{
    public partial class PredPensZapros_Edit : Window
    {

        public PredPensZapros_Edit()
        {
            InitializeComponent();
            DataContext = new PredPensZapros_EditViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, so the window gets none of its XAML-defined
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
