/*
 * Avalonia window for editing a FormsOSS_2023_VED record, bound through an OVED_EditViewModel set
 * as its DataContext. The view model's CloseAction falls back to this window's Close.
 */
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using PU.Models;
using PU.ViewModels;
using Avalonia;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace PU.Views.FormsEFS.Oss
{
    public partial class OVED_Edit : Window
    {
        /// <summary>
        /// Replaced by the second constructor, so only the parameterless one edits this new record.
        /// </summary>
        private FormsOSS_2023_VED ved = new FormsOSS_2023_VED();
        public OVED_Edit()
        {
            InitializeComponent();
            var context = new ViewModels.OVED_EditViewModel(this, ved);
            DataContext = context;
            if (context.CloseAction == null)
                context.CloseAction = Close;
        }

        public OVED_Edit(FormsOSS_2023_VED veds)
        {
            InitializeComponent();
            // Assigned before the view model is built, so edits reach the caller's record.
            this.ved = veds;
            var context = new ViewModels.OVED_EditViewModel(this, ved);
            DataContext = context;
            if (context.CloseAction == null)
                context.CloseAction = Close;
        }

        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }

}
