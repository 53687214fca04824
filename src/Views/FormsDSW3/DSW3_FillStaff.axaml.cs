/*
 * Loads this Avalonia window's XAML markup, then sets a new DSW3_FillStaffViewModel, given this
 * window, as its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_FillStaff : Window
    {
        public DSW3_FillStaff()
        {
            InitializeComponent();
            DataContext = new DSW3_FillStaffViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the markup, so the XAML-defined content is not built.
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
