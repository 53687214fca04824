/*
 * Avalonia window that loads its XAML, fixes its size and binds a TariffCodeEditViewModel built
 * from the given action and row item; the parameterless constructor binds one with no window,
 * empty action and no item.
 */
#region

using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

#endregion

namespace PU.Views
{
    namespace Dictionaries
    {
        public partial class TariffCodeEdit : Window
        {
            public TariffCodeEdit(string action, TariffCodeFrmViewModel.DataGridItemModel item)
            {
                InitializeComponent();
                var vm = new TariffCodeEditViewModel(this, action, item);
                DataContext = vm;
                CanResize = false;

                // Falls back to closing this window only when the view model has not assigned its
                // own close action.
                if (vm.CloseAction == null) vm.CloseAction = Close;
            }

            public TariffCodeEdit()
            {
                InitializeComponent();
                CanResize = false;

                var vm = new TariffCodeEditViewModel(null, "", null);
                DataContext = vm;
            }

            public void InitializeComponent(bool loadXaml = true)
            {
                if (loadXaml) AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
