/*
 * Builds an Avalonia window whose view model, created with the window itself, becomes its data
 * context and is given the window's Close method as its close action.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data.Core;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014.Razd_2
{
    public partial class RSW2014_2_4_Edit : Window
    {
        public RSW2014_2_4_Edit()
        {
            this.InitializeComponent(true);
            var context = new ViewModels.FormsRSW1_2014.RSW2014_2_4_EditViewModel(this);
            DataContext = context;
            // A close action the view model already set is kept and not replaced.
            if (context.CloseAction == null)
            {
                context.CloseAction = Close;
            }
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
