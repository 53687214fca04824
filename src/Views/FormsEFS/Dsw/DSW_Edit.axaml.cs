/*
 * Window code-behind that creates a DSW_EditViewModel over a string list and a FormsDSW_2023_Staff
 * record, makes it the DataContext, and passes focus loss from two input fields to it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using PU.ViewModels;
using PU.Models;
using System;
using System.Collections.Generic;

namespace PU.Views.FormsEFS.Dsw
{
    public partial class DSW_Edit : Window
    {
        /// <summary>
        /// Defaults used by the parameterless constructor; the second constructor replaces both
        /// with the caller's objects.
        /// </summary>
        private List<string> infos = new List<string>();
        private FormsDSW_2023_Staff item = new FormsDSW_2023_Staff();

        public DSW_Edit()
        {
            InitializeComponent(this);
            var vm = new DSW_EditViewModel(this, infos, item);
            DataContext = vm;
            // Sets the window's Close as CloseAction only if the view model left it null.
            if (vm.CloseAction == null) { vm.CloseAction = new Action(Close); }
        }
        public DSW_Edit(List<string> info, FormsDSW_2023_Staff Items)
        {
            InitializeComponent(this);
            // Assigned before the view model is built, so it receives the caller's list rather
            // than the default.
            infos = info;
            item = Items;
            var vm = new DSW_EditViewModel(this, infos, item);
            DataContext = vm;
            if (vm.CloseAction == null) { vm.CloseAction = new Action(Close); }
        }

        /// <summary>
        /// The null-conditional call skips the handler when DataContext is not a DSW_EditViewModel.
        /// </summary>
        private void Snils_LostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as DSW_EditViewModel)?.Snils_Leave();
        }

        private void INN_LostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as DSW_EditViewModel)?.INN_Leave();
        }
    }
}
