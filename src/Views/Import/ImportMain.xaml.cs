/*
 * Defines an Avalonia window whose constructor loads its XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
namespace PU.Views.Import
{
    public partial class ImportMain : Window
    {
        public ImportMain()
        {
            this.InitializeComponent(true);
        }

        /// <summary>
        /// Passing false skips loading, so the window gets none of its markup-defined content.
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
