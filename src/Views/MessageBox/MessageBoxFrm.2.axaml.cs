using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.MessageBox
{
    public partial class MessageBoxFrm : Window
    {
        public MessageBoxFrm()
        {
#if DEBUG
            this.AttachDevTools();
#endif
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
