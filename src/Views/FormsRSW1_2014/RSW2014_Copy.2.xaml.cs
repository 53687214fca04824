using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_Copy : Window
    {
        /// <summary>
        /// Loads this window's paired XAML; its named controls exist only afterwards.
        /// </summary>
        void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
