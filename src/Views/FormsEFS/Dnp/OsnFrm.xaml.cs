/*
 * Avalonia window code-behind that loads its XAML, creates a view model that is handed the window,
 * binds it as the data context, and forwards pointer presses to that view model's edit action.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System;
using Avalonia.Interactivity;

namespace PU.Views.FormsEFS.Dnp
{
    public partial class OsnFrm : Window
    {
        internal DataGrid Table1;

        public OsnFrmViewModel vm { get; set; }
        public OsnFrm()
        {
            this.InitializeComponent();
            this.Closing += Zp_before_close;
            vm = new OsnFrmViewModel(this);

            this.DataContext = vm;
            // A close delegate is supplied only if the view model did not set one itself, which
            // lets the view model close this window.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new Action(this.Close);
            }
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }

        public void InitializeComponent(bool loadXaml=true)
        {
            if(loadXaml) AvaloniaXamlLoader.Load(this);
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }

}
