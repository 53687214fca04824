/*
 * Window for editing an FormsZP_Razd_1_ZP_vipl item: each constructor loads the XAML, creates a
 * view model with this window, an action and the item, binds it as DataContext, and hands it Close
 * as its close callback.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.FormsEFS.ZP
{
    public partial class ZP_Vipl_Edit : Window
    {
        public ZP_Vipl_Edit()
        {
            InitializeComponent();
            // Same setup with an empty action and no item.
            var viewModel = new ZP_Vipl_EditViewModel(this, "", null);
            DataContext = viewModel;
            // Close is supplied only when the view model left CloseAction unset, so its own
            // callback is kept.
            if (viewModel.CloseAction is null)
            {
                viewModel.CloseAction = Close;
            }
        }
        public ZP_Vipl_Edit(string action, FormsZP_Razd_1_ZP_vipl? item)
        {
            InitializeComponent();
            var viewModel = new ZP_Vipl_EditViewModel(this, action, item);
            DataContext = viewModel;
            if (viewModel.CloseAction is null)
            {
                viewModel.CloseAction = Close;
            }
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }
}

