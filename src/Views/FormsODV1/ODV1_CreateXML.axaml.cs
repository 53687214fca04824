/*
 * Avalonia window that loads its markup, then builds a view model from itself, optional form data,
 * a staff id and a staff id list. It sets that view model as DataContext and gives it this
 * window's Close unless it already has a close action.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.Services;
using PU.ViewModels;

namespace PU.Views.FormsODV1
{
    public partial class ODV1_CreateXML : Window
    {
        public ODV1_CreateXML()
        {
            InitializeComponent();
            // Passes the same values the other constructor uses by default.
            var vm = new ODV1_CreateXMLViewModel(this, null, 0L, null);
            DataContext = vm;
            if (vm.CloseAction == null) vm.CloseAction = new Action(Close);
        }
        public ODV1_CreateXML(FormsODV_1_2017 odv1Data = null, long currentStaffId = 0, System.Collections.Generic.List<long> staffList_temp = null)
        {
            InitializeComponent();
            var vm = new ODV1_CreateXMLViewModel(this, odv1Data, currentStaffId, staffList_temp);
            DataContext = vm;
            if (vm.CloseAction == null) vm.CloseAction = new Action(Close);
        }

        /// <summary>
        /// With loadXaml false the markup is not loaded.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
