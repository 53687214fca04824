/*
 * Avalonia window that builds a view model from an optional staff id and id list, makes it the
 * binding context and lets it close the window. Escape closes the window, and any close first asks
 * the view model to save the pack number.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using System.Collections.Generic;
using Avalonia.Input;
using System.ComponentModel;
using PU.ViewModels;

namespace PU.Views.FormsSPW2_2014
{
    public partial class CreateXmlPack_SPW2_2014 : Window
    {
        public PU.ViewModels.CreateXmlPack_SPW2_2014ViewModel vm { get; set; }
        public CreateXmlPack_SPW2_2014()
        {
            InitializeComponent();
            Init(0, null);
        }
        /// <summary>
        /// With no arguments the parameterless constructor is chosen, which passes the same values
        /// (0 and null) to Init.
        /// </summary>
        public CreateXmlPack_SPW2_2014(long currentStaffId = 0, List<long> staffList_temp = null)
        {
            InitializeComponent();

            Init(currentStaffId, staffList_temp);
        }

        private void Init(long currentStaffId, List<long> staffList_temp)
        {
            vm = new CreateXmlPack_SPW2_2014ViewModel(this, currentStaffId, staffList_temp);
            DataContext = vm;
            // Lets the view model close the window by calling this delegate.
            vm.CloseAction = Close;
            KeyDown += OnKeyDown;
            Closing += OnClosing;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs on every close, whether from Escape, CloseAction or the window frame.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            vm?.SavePackNumOnClose();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
