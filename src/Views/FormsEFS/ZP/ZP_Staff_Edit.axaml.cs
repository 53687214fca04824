/*
 * Avalonia window for editing a staff item: each constructor loads the markup, builds a
 * ZP_Staff_EditViewModel from this window, an action string and an optional item, and makes it the
 * DataContext. Losing focus on the Snils field forwards to the view model.
 */
using PU.ViewModels;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using Avalonia.Interactivity;

namespace PU.Views.FormsEFS.ZP
{
    public partial class ZP_Staff_Edit : Window
    {
        public ZP_Staff_Edit()
        {
            InitializeComponent();
            var dataContext = new ZP_Staff_EditViewModel(this, "", null);
            DataContext = dataContext;
            // Close is assigned only when the view model left CloseAction null, so one it set is
            // kept.
            if (dataContext.CloseAction == null)
                dataContext.CloseAction = Close;
        }

        public ZP_Staff_Edit(string action = "", FormsZP_Razd_1_Staff item = null)
        {
            InitializeComponent();
            var dataContext = new ZP_Staff_EditViewModel(this, action, item);
            DataContext = dataContext;
            if (dataContext.CloseAction == null)
                dataContext.CloseAction = Close;
        }

        /// <summary>
        /// This does nothing when DataContext is not a ZP_Staff_EditViewModel.
        /// </summary>
        private void Snils_LostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ZP_Staff_EditViewModel)?.Snils_Leave();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
