/*
 * Avalonia window that builds its layout, creates a view model holding a reference to it, and lets
 * that view model close it.
 */
using Avalonia.Controls;
using PU.ViewModels;

namespace PU.Views.FormsSZV_KORR
{
    public partial class SZV_KORR_5_Edit : Window
    {
        public SZV_KORR_5_Edit()
        {
            this.InitializeLayout();
            var dataContext = new SZV_KORR_5_EditViewModel(this);
            this.DataContext = dataContext;
            // A close action the view model set itself is kept; only a missing one falls back to
            // this window's Close.
            if (dataContext.CloseAction == null) dataContext.CloseAction = new System.Action(this.Close);
        }
    }
}
