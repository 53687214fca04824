/*
 * Window that loads its markup, binds to a DepartmentsEditFrmViewModel built with itself, and lets
 * that view model close it through CloseAction.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views
{
    public class DepartmentsEdit : Window
    {
        public DepartmentsEdit()
        {
            this.InitializeComponent();
            var d = new DepartmentsEditFrmViewModel(this);
            this.DataContext = d;
            // A CloseAction that is already set is kept rather than overwritten.
            if (d.CloseAction == null)
            {
                d.CloseAction = new Action(this.Close);
            }

        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
