/*
 * Avalonia window for editing a staff entry: it loads its XAML, sets a view model built around
 * itself as DataContext, and forwards lost-focus events from the SNILS and INN fields to that view
 * model.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia.Interactivity;
using TextBox = Avalonia.Controls.TextBox;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_EditStaff : Window
    {
        public DSW3_EditStaff()
        {
            InitializeComponent();
            DataContext = new DSW3_EditStaffViewModel(this);
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// If DataContext no longer holds this view model type, the cast yields null and the call
        /// is skipped.
        /// </summary>
        private void Snils_LostFocus(object? sender, RoutedEventArgs e)
        {
            (DataContext as DSW3_EditStaffViewModel)?.Snils_Leave();
        }
        private void INN_LostFocus(object? sender, RoutedEventArgs e)
        {
            (DataContext as DSW3_EditStaffViewModel)?.INN_Leave();
        }
    }
}
