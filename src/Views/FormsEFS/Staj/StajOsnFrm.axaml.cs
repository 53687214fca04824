/*
 * Avalonia window that loads its markup, then makes a view model bound to itself its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsEFS.Staj;


namespace PU.Views.FormsEFS.Staj
{
    public partial class StajOsnFrm : Window
    {
        public StajOsnFrm()
        {
            InitializeComponent();
            var vm = new StajOsnFrmViewModel(this);
            DataContext = vm;
            // Assigns Close only when the view model left CloseAction unset.
            vm.CloseAction ??= Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
