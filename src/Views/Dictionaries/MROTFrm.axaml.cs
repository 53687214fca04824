using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public partial class MROTFrm : Window
    {
        public MROTFrm()
        {
            InitializeComponent();
#if DEBUG
            this.AttachDevTools();
#endif
            vm = new MROTFrmViewModel(this);
            DataContext = vm;
        }
        public MROTFrmViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            if (PU.Classes.IsMainWindow.isMainWindow)
                vm.editBtn_Click();
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }
}
