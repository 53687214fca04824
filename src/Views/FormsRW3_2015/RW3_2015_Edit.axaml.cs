/*
 * Hosts an Avalonia window for editing a FormsRW3_2015 record. Each constructor loads the XAML,
 * looks up the Table3 grid, builds a RW3_2015_EditViewModel from the action string and record, and
 * sets it as the DataContext. If the view model has no CloseAction yet, it gets the window's
 * Close, and each Closing event is passed to vm.OnClosing. Both pointer handlers call
 * Edit3Btn_Click.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels.FormsRW3_2015;

namespace PU.Views.FormsRW3_2015
{
    public class RW3_2015_Edit : Window
    {
        public RW3_2015_EditViewModel vm { get; set; }

        private String actionG;
        /// <summary>
        /// The parameterless constructor passes this empty instance to the view model, with actionG
        /// left null.
        /// </summary>
        private PU.Models.FormsRW3_2015 rwDataG = new PU.Models.FormsRW3_2015();

        internal DataGrid Table3;
        
        
        // Конструктор для работы в дизайнере
        public RW3_2015_Edit()
        {
            InitializeComponent(true);

            vm = new RW3_2015_EditViewModel(this, actionG, rwDataG);
            this.DataContext = vm;


            if (vm.CloseAction == null)
            {
                vm.CloseAction = this.Close;
            }

            Closing += (s, e) => vm.OnClosing(e);
        }

        public RW3_2015_Edit(String action, PU.Models.FormsRW3_2015 rwData)
        {
            InitializeComponent(true);
            this.actionG = action;
            this.rwDataG = rwData;

            vm = new RW3_2015_EditViewModel(this, actionG, rwDataG);

            this.DataContext = vm;

            if (vm.CloseAction == null)
            {
                vm.CloseAction = this.Close;
            }

            Closing += (s, e) => vm.OnClosing(e);
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm?.Edit3Btn_Click();
        }

        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
            vm?.Edit3Btn_Click();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// With loadXaml false, the XAML is not loaded, but Table3 is still looked up by name.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            Table3 = this.FindControl<Avalonia.Controls.DataGrid>("Table3");
        }
    }
}
