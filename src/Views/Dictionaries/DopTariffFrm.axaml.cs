/*
 * Avalonia window that loads its XAML, builds its view model with itself passed in, binds it as
 * data context, and lets it close the window.
 */
using Avalonia.Controls;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public partial class DopTariffFrm : Window
    {
        public DopTariffFrm()
        {
            InitializeComponent();
            vm = new DopTariffFrmViewModel(this);
            DataContext = vm;
            // Keeps a CloseAction the view model already set; otherwise falls back to this
            // window's Close.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public DopTariffFrmViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // A press opens the editor only while the isMainWindow flag is set.
            if (PU.Classes.IsMainWindow.isMainWindow)
                vm.ShowEdit_Click();
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }
}
