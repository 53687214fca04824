/*
 * Edit window that loads its markup, builds its view model around itself, and gives the view model
 * the window's Close as its close action.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014.Razd_6
{
    public partial class RSW2014_6_6_Edit : Window
    {
        public RSW2014_6_6_Edit()
        {
            InitializeComponent();
            var dataContext = new RSW2014_6_6_EditViewModel(this);
            this.DataContext = dataContext;
            // An existing close action is kept; only a null one is replaced.
            if (dataContext.CloseAction == null)
                dataContext.CloseAction = Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
