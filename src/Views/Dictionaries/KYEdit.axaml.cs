/*
 * Loads the window's XAML, then creates a KYEditViewModel from this window and an action string
 * and sets it as the DataContext.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class KYEdit : Window
    {
        public KYEdit()
        {
            InitializeComponent();

            var ctx = new KYEditViewModel(this, "");
            DataContext = ctx;
        }

        public KYEdit(string action = "")
        {
            InitializeComponent();

            var ctx = new KYEditViewModel(this, action);
            DataContext = ctx;
        }

        /// <summary>
        /// Passing false skips the XAML load.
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
