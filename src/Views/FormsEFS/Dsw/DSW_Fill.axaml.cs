/*
 * Avalonia window that loads its layout, finds the Table1 grid, and gives itself and a string list
 * to a view model set as its DataContext; if the view model has no close action, it gets one that
 * closes this window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System;
using System.Collections.Generic;

namespace PU.Views.FormsEFS.Dsw
{
    public class DSW_Fill : Window
    {
        internal DataGrid Table1;
        /// <summary>
        /// Starts empty, so the parameterless constructor passes the view model an empty list, not
        /// null.
        /// </summary>
        private List<string> infos=new List<string>();
        public DSW_Fill()
        {
            this.InitializeComponent();
            DSW_FillViewModel vm = new DSW_FillViewModel(this, infos);
            this.DataContext = vm;
            // Keeps any close action the view model set itself.
            if (vm.CloseAction == null)
                vm.CloseAction = new Action(Close);
        }
        public DSW_Fill(List<string> info)
        {
            this.InitializeComponent();
            // Must precede the view model's creation, or it would get the empty default.
            infos = info;
            DSW_FillViewModel vm = new DSW_FillViewModel(this, infos);
            this.DataContext = vm;
            if (vm.CloseAction == null)
                vm.CloseAction = new Action(Close);
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            this.Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
