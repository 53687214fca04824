/*
 * Window that creates its own view model, passing itself in, sets it as data context, and forwards
 * pointer presses to that view model.
 */
using Avalonia.Controls;
using PU.ViewModels;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace PU.Views.Dictionaries
{
    public partial class SpecOcenkaDopTariff : Window
    {
        public SpecOcenkaDopTariffViewModel vm { get; set; }

        public SpecOcenkaDopTariff()
        {
            InitializeComponent();
            // Created after the XAML load, so the window's controls already exist when the view
            // model receives it.
            vm = new SpecOcenkaDopTariffViewModel(this);
            DataContext = vm;
        }

        /// <summary>
        /// Ignores sender and event arguments and leaves the handling to SlcBtn_Click.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.SlcBtn_Click();
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }
}
