    /*
     * Shows a non-resizable window of event types whose constructor loads the markup and then
     * binds a new view model as DataContext, while a pointer press routes to editing or choosing
     * depending on a global flag.
     */
    using Avalonia;
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.Classes;

namespace PU.Views.Dictionaries
{
    public class TypesOfEventsFrm : Window
    {
        internal DataGrid Table1;

        public TypesOfEventsFrm()
        {
            InitializeComponent();
            
            vm = new TypesOfEventsFrmViewModel(this);
            DataContext = vm;
            CanResize = false;
            // Keeps any close action the view model already set; otherwise closing falls back to
            // the window's own Close.
            if (vm.CloseAction == null)
                vm.CloseAction = new Action(base.Close);
        }

        public TypesOfEventsFrmViewModel? vm { get; set; }


        public void PointerPressedHandler(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // The edit handler runs in main-window mode and the choose handler runs in every other
            // case.
            if (IsMainWindow.isMainWindow)
            {
                vm.editBtn_Click();
            }
            else
            {
                vm.chooseBtn_Click();
            }
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
