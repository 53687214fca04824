/*
 * Avalonia window that creates its TariffPlatFrmEditViewModel with itself, an action string and a
 * grid item, uses it as the data context, and fixes the window size.
 */
using Avalonia.ReactiveUI;
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.ViewModels;


namespace PU.Views.Dictionaries
{
    public partial class TariffPlatFrmEdit : Window
    {
        public TariffPlatFrmEdit()
        {
            InitializeComponent();
            var context = new TariffPlatFrmEditViewModel(this, "", null);
            this.DataContext = context;
            CanResize = false;
            // This only fills CloseAction when the view model left it null, so a close action that
            // the view model set itself is kept.
            if (context.CloseAction == null)
            {
                context.CloseAction = this.Close;
            }
        }

        /// <summary>
        /// The action string and grid row are passed unchanged to the view model.
        /// </summary>
        public TariffPlatFrmEdit(string action, TariffPlatFrmViewModel.DataGridItemModel item)
        {
            InitializeComponent();
            var context = new TariffPlatFrmEditViewModel(this, action, item);
            this.DataContext = context;
            CanResize = false;
            if (context.CloseAction == null)
            {
                context.CloseAction = this.Close;
            }
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }
}
