/*
 * Avalonia window that loads its XAML layout and, once opened, calls OnShown on an
 * SPW2_EditViewModel that it either builds itself or is given through DataContext.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;


namespace PU.Views.FormsSPW2_2014
{
    public partial class SPW2_Edit : Window
    {
        public SPW2_Edit()
        {
            InitializeComponent();
            // DataContext is read when the window opens, so later reassignments reach the Opened handler.
            Opened += (s, e) =>
            {
                var vm = DataContext as PU.ViewModels.SPW2_EditViewModel;
                vm.OnShown();
            };
        }

        public SPW2_Edit(PU.Models.Staff staff, string action, PU.Models.FormsSPW2 formData)
        {
            InitializeComponent();
            // The view model is handed this window as its first argument.
            var vm = new PU.ViewModels.SPW2_EditViewModel(this, staff, action, formData);
            DataContext = vm;
            // The lambda captures this view model instance, so OnShown still reaches it if
            // DataContext is replaced later.
            Opened += (s, e) => vm.OnShown();
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }
}
