/*
 * Avalonia window for editing one FormsODV_1_5_2017_OUT item: each constructor loads the XAML,
 * then binds a view model built from this window and the item (or null).
 */
using PU.Models;
using PU.ViewModels;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsODV1
{
    public partial class ODV_1_5_OUT_Edit : Window
    {
        public ODV_1_5_OUT_Edit()
        {
            this.InitializeComponent();
            var vm = new ODV_1_5_OUT_EditViewModel(this, null);
            DataContext = vm;
            // Only fills CloseAction when the view model left it null, so the view model can close
            // this window.
            if (vm.CloseAction == null) vm.CloseAction = Close;
        }
        
        public ODV_1_5_OUT_Edit(FormsODV_1_5_2017_OUT Item = null)
        {
            this.InitializeComponent();
            var vm = new ODV_1_5_OUT_EditViewModel(this, Item);
            DataContext = vm;
            if (vm.CloseAction == null) vm.CloseAction = Close;
        }


        public void InitializeComponent(bool loadXaml=true)
        {
            if (loadXaml) { 
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
