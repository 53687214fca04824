using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsADW_1
{
    public partial class AddressEditor : Window
    {
        public AddressEditor()
        {
            this.InitializeComponent();

            // Runs after the markup loads, so the view model receives a fully built window.
            this.DataContext = new AddressEditorViewModel(this);
        }

        /// <summary>
        /// The window has no XAML: BuildLayout (AddressEditor.xaml.cs) builds it in code.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            BuildLayout();
        }
    }
}
