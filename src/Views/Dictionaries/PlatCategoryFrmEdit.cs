/*
 * Window that loads its XAML, binds a new view model built with itself, and lets that view model
 * close it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.Dictionaries
{
    public class PlatCategoryFrmEdit : Window
    {
        public PlatCategoryFrmEdit()
        {
            InitializeComponent();

            var vm = new ViewModels.PlatCategoryFrmEditViewModel(this);
            DataContext = vm;

            // A CloseAction the view model set itself is kept; otherwise it gets this window's
            // Close.
            if (vm.CloseAction == null)
                vm.CloseAction = Close;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
