/*
 * Creates the edit window, gives a new view model a reference to it, binds that model as data
 * context, and lets it close the window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;
using Window = Avalonia.Controls.Window;

namespace PU.Views.FormsRSW1_2014.Razd_3
{
    public partial class RSW2014_3_4_Edit : Window
    {
        public RSW2014_3_4_Edit()
        {
            InitializeComponent(true);
            var x = new RSW2014_3_4_EditViewModel(this);
            DataContext = x;
            // A close action the view model set itself is kept.
            if (x.CloseAction == null)
            {
                x.CloseAction = Close;
            }
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                BuildLayout(null, this);
            }
        }
    }
}
