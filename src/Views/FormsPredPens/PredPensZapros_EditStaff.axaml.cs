using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using PU.ViewModels;

namespace PU.Views.FormsPredPens
{
    public partial class PredPensZapros_EditStaff : Window
    {
        // Инициализация формы
        public PredPensZapros_EditStaff()
        {
            this.InitializeComponent();
            this.DataContext = new PredPensZapros_EditStaffViewModel(this);
#if DEBUG
                this.AttachDevTools();
#endif
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        // Событие потеря фокуса на поле "СНИЛС"
        private void Snils_LostFocus(object sender, RoutedEventArgs e)
        {
            PredPensZapros_EditStaffViewModel vm = this.DataContext as PredPensZapros_EditStaffViewModel;
            vm?.Snils_Leave();
        }

        // Событие потеря фокуса на поле "ИНН"
        private void INN_LostFocus(object sender, RoutedEventArgs e)
        {
            PredPensZapros_EditStaffViewModel vm = this.DataContext as PredPensZapros_EditStaffViewModel;
            vm?.INN_Leave();
        }
    }
}
