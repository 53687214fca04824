/*
 * Loads this window's Avalonia markup, then binds a view model that gets the window itself and a
 * CloseAction for closing it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014
{
    public class RSW2014_Edit : Window
    {
        public RSW2014_Edit()
        {
            InitializeComponent();
            var x = new PU.ViewModels.FormsRSW1_2014.RSW2014_EditViewModel(this);
            DataContext = x;
            // Close is attached only if the view model left CloseAction unset, keeping any handler
            // it set.
            if (x.CloseAction == null)
            {
                x.CloseAction += Close;
            }
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
