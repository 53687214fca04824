using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_Copy : Window
    {
        /// <summary>
        /// Builds this window's layout in code (PopulateLayout); its named controls exist only afterwards.
        /// </summary>
        void InitializeComponent()
        {
            PopulateLayout(null, this);
        }
    }
}
