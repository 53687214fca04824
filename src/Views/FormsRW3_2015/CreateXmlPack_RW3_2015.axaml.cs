/*
 * Defines a window that edits a FormsRW3_2015 record through a CreateXmlPack_RW3_2015ViewModel set
 * as its DataContext. Each constructor loads the XAML, hands the window and the record to the view
 * model, lets the view model close the window, and saves the view model's settings when the window
 * closes.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using PU.ViewModels.FormsRW3_2015;
using PU.Models;


namespace PU.Views.FormsRW3_2015
{
    public partial class CreateXmlPack_RW3_2015 : Window

        //Создание пакетов для отправки, в Формате В.3.15

    {


        /// <summary>
        /// The parameterless constructor uses this fresh instance, and the other constructor
        /// replaces it with the caller's record.
        /// </summary>
        private PU.Models.FormsRW3_2015 rwDataG = new PU.Models.FormsRW3_2015();
        public CreateXmlPack_RW3_2015()
        {

            InitializeComponent();

            CreateXmlPack_RW3_2015ViewModel vm = new CreateXmlPack_RW3_2015ViewModel(this,rwDataG);
            DataContext = vm;

            // The view model's own CloseAction is kept; the window's Close is assigned only when
            // none was set.
            if (vm.CloseAction == null)
                vm.CloseAction = new Action(Close);

            // This runs on every close, including one triggered through CloseAction.
            Closed += (s, e) => vm.SaveSettings();




        }

        public CreateXmlPack_RW3_2015(PU.Models.FormsRW3_2015 rwData)
        {
            InitializeComponent();
            // This must come before the view model is built, or the view model would receive the
            // default instance.
            rwDataG = rwData;

            CreateXmlPack_RW3_2015ViewModel vm = new CreateXmlPack_RW3_2015ViewModel(this,rwDataG);
            DataContext = vm;

            if (vm.CloseAction == null)
                vm.CloseAction = new Action(Close);

            Closed += (s, e) => vm.SaveSettings();




        }

        //Таблица 1

        public void PointerPressedHandlerTable1(object sender, RoutedEventArgs e)

        {


        }


        //Таблица 2

        public void PointerPressedHandlerTable2(object sender, RoutedEventArgs e)

        {
            
            
            
        }

        private void InitializeComponent()
        {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }





        /// <summary>
        /// The XAML is loaded only when loadXaml is true.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)

        {
            if (loadXaml)
            {

                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }

        }


    }

}
