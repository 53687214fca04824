/*
 * Avalonia window for editing one FormsRW3_2015_Razd_3 record: it loads its XAML, builds a view
 * model from an action string and the record, and binds it as DataContext. If the view model has
 * no CloseAction, the window's Close becomes that callback.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels.FormsRW3_2015;
using System;

namespace PU.Views.FormsRW3_2015
{
    public partial class RW3_2015_3_Edit : Window
    {
        private string actionG;

        public RW3_2015_3_EditViewModel vm { get; set; }

        private FormsRW3_2015_Razd_3 formDataG = new FormsRW3_2015_Razd_3();

        public RW3_2015_3_Edit()
        {
            InitializeComponent();

            // With no arguments, actionG is still null and formDataG is the empty record created
            // at its declaration.
            vm = new RW3_2015_3_EditViewModel(this, actionG, formDataG);
            DataContext = vm;
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new Action(Close);
            }
        }

        public RW3_2015_3_Edit(string action, FormsRW3_2015_Razd_3 formData)
        {
            InitializeComponent();

            // These fields are set before the view model is built so that it receives the caller's
            // values.
            actionG = action;
            formDataG = formData;

            vm = new RW3_2015_3_EditViewModel(this, actionG, formDataG);
            DataContext = vm;
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new Action(Close);
            }
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e) { }
        public void PointerPressedHandler2(object sender, RoutedEventArgs e) { }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
