/*
 * Avalonia window that loads its XAML markup, builds its view model with a reference to itself,
 * uses it as data context and lets it close the window.
 */
namespace PU.Views.Dictionaries {
    /// <summary>
    /// SpecOcenkaDopTariffEdit
    /// </summary>
    public class SpecOcenkaDopTariffEdit : Avalonia.Controls.Window {
        /// <summary>
        /// SpecOcenkaDopTariffEdit
        /// </summary>
        public SpecOcenkaDopTariffEdit() {
            this.InitializeComponent();
            PU.ViewModels.SpecOcenkaDopTariffEditViewModel viewModel = new PU.ViewModels.SpecOcenkaDopTariffEditViewModel(this);
            this.DataContext = viewModel;
            // The window's Close is assigned only if the view model left CloseAction null, so an
            // action set in its constructor is kept.
            viewModel.CloseAction ??= Close;
        }

        public void InitializeComponent(bool loadXaml = true) {
            if (loadXaml) {
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
