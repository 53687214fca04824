/*
 * Loads this window's Avalonia XAML markup into the partial class.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_CreateSZVKORR : Window
    {
        /// <summary>
        /// Controls declared in the XAML exist only after this load runs.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
