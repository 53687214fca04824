/*
 * Window that loads its XAML, then binds a HistoryBoxViewModel that is given this window and can
 * close it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views
{
    public class HistoryBox : Window
    {
        public HistoryBox()
        {
            InitializeComponent();
            var vm = new HistoryBoxViewModel(this);
            DataContext = vm;
            // Keeps any close action the view model set in its constructor.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
