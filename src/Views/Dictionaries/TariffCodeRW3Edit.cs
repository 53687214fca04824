/*
 * Fixed-size dialog that loads its markup and binds a TariffCodeRW3EditViewModel, which receives
 * the window and an action string.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class TariffCodeRW3Edit : Window
    {
        public TariffCodeRW3Edit()
        {
            InitializeComponent();
            var vm = new TariffCodeRW3EditViewModel(this, "");
            DataContext = vm;
            CanResize = false;
            // A close action the view model set itself is kept; only a null one is replaced by
            // closing this window.
            if (vm.CloseAction == null)
                vm.CloseAction = () => this.Close();
        }

        public TariffCodeRW3Edit(string action = "")
        {
            InitializeComponent();
            var vm = new TariffCodeRW3EditViewModel(this, action);
            DataContext = vm;
            CanResize = false;
            if (vm.CloseAction == null)
                vm.CloseAction = () => this.Close();
        }

        /// <summary>
        /// With loadXaml false no markup is loaded, so the window gets none of its declared
        /// controls.
        /// </summary>
        new public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
