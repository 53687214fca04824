using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using PU.Models;

namespace PU.Views.FormsEFS.ZP
{
    public partial class ZP_Staff_Edit : Window
    {
        public ZP_Staff_Edit()
        {
            InitializeComponent();
#if DEBUG
            this.AttachDevTools();
#endif
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
