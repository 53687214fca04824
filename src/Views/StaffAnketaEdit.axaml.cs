/*
 * Avalonia window that loads its markup, then sets a StaffAnketaEditViewModel built with the
 * window itself as data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views
{
    public class StaffAnketaEdit : Window
    {
        public StaffAnketaEdit()
        {
            InitializeComponent();
            DataContext = new StaffAnketaEditViewModel (this);
        }
        private void Binding(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// Passing false skips loading the markup and leaves the controls unbuilt.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
