using Avalonia.Controls;

namespace PU.Views.FormsRSW1_2014.DopFunc.GridResults
{
    public partial class ProsmotrStajGrid : Window
    {
        public ProsmotrStajGrid()
        {
            // Loads the markup, which holds the window's whole layout and styles.
            InitializeComponent();
        }
    }
}
