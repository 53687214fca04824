using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.ViewModels.Staj;
using ReactiveUI;

namespace PU.Views.Staj
{
    public partial class StajOsn : Window
    {

        public StajOsn()
        {
            BuildLayout();

            // Set after the layout is built so bindings find controls; the view model gets this window.
            DataContext = new StajOsnViewModel(this);
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
