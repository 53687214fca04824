using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels.Staj;

namespace PU.Views.Staj
{
    public partial class StajList : Window
    {
        public StajList()
        {
            InitializeComponent();
           
          #if DEBUG
            this.AttachDevTools();
          #endif
            this.DataContext = new StajLgotViewModel(this);
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
