/*
 * Avalonia window that creates its view model, passing itself in, and gives the model a way to
 * close it.
 */
using Avalonia.Controls;
using PU.Models;
using PU.ViewModels;
using ReactiveUI;
using System;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_5_Edit : Window
    {

        public SZV_STAJ_5_Edit()
        {
            InitializeComponent();

            var vm = new SZV_STAJ_5_EditViewModel(this);
            DataContext = vm;

            // An existing close action is kept; otherwise it defaults to this window's Close.
            if (vm.CloseAction == null)
                vm.CloseAction = new Action(this.Close);
        }
    }
}
