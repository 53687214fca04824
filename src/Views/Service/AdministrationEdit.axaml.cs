using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Service
{
    public partial class AdministrationEdit : Window
    {
        public AdministrationEdit()
        {
            BuildLayout();
            // Builds the layout (AdministrationEdit.Layout.axaml.cs) before passing this window to its view model.
            this.DataContext = new AdministrationEditViewModel(this); 
        }
    }
}
