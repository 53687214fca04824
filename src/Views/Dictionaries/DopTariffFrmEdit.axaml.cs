/*
 * Window that builds an edit view model from an action string and an optional grid item, binds it
 * as the data context and lets it close the window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class DopTariffFrmEdit : Window
    {
        /// <summary>
        /// Конструктор формы редактироания 
        /// </summary>
        public DopTariffFrmEdit()
        {
            this.InitializeComponent();
            // Same as the main constructor with an empty action and no item.
            var vm = new DopTariffFrmEditViewModel(this, "", null);
            DataContext = vm;
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        /// <summary>
        /// Конструктор формы редактироания 
        /// (Основной)
        /// </summary>
        public DopTariffFrmEdit(string action = "", DopTariffFrmViewModel.GridItem? item = null)
        {
            this.InitializeComponent();
            var vm = new DopTariffFrmEditViewModel(this, action, item);
            DataContext = vm;
            // Close is only a fallback, so a close handler already set by the view model is kept.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        /// <summary>
        /// With loadXaml false the markup is not loaded, so the window gets none of its declared
        /// controls.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }

    }
}
