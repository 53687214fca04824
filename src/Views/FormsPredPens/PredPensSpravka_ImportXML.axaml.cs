/*
 * Window that loads its XAML, gets a view model given a reference to itself, and calls that view
 * model's Save_Settings when it closes.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsPredPens
{
    public partial class PredPensSpravka_ImportXML : Window
    {
        public PredPensSpravka_ImportXML()
        {
            InitializeComponent();
            DataContext = new PredPensSpravka_ImportXMLViewModel(this);
            // The as-cast with ?. skips saving if DataContext no longer holds this view model type
            // when the window closes.
            Closed += (s, e) =>
            {
                (DataContext as PredPensSpravka_ImportXMLViewModel)?.Save_Settings();
            };
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
