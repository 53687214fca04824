/*
 * Avalonia edit window that builds its view model with itself as argument, makes it the
 * DataContext, and forwards a lost-focus event to the view model's InsuranceLeave.
 */
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.ViewModels.FormsRSW1_2014;

namespace PU.Views.FormsRSW1_2014.Razd_5
{
    public partial class RSW2014_5_Edit :Window
    {
        public RSW2014_5_Edit()
        {
            InitializeComponent();

            
            var vm = new RSW2014_5_EditViewModel(this);
            this.DataContext = vm;
            // Keeps any CloseAction the view model already set; otherwise the view model closes
            // this window through Close.
            if (vm.CloseAction is null) vm.CloseAction = Close;
        }

        /// <summary>
        /// Does nothing if DataContext is not this view model type.
        /// </summary>
        void InsuranceLostFocus(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            (this.DataContext as RSW2014_5_EditViewModel)?.InsuranceLeave();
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
