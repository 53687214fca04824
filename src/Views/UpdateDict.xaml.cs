/*
 * Avalonia window code-behind that loads its XAML layout, then binds to a new UpdateDictViewModel
 * built with this window.
 */
using Avalonia.Controls;
using PU.Helpers;
using PU.Services;
using PU.Models;
using PU.ViewModels;
using Avalonia.Media.Imaging;
using DynamicData;


namespace PU.Views
{
    public partial class UpdateDict : Window
    {
        public UpdateDict()
        {
            InitializeComponent();
            // Assigned after the XAML has loaded, so the declared bindings resolve against this
            // view model.
            this.DataContext = new UpdateDictViewModel(this);
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }
}
