/*
 * Avalonia window that loads its XAML, binds a new InsurerEditViewModel given this window, and
 * lets that view model close the window through CloseAction.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

using PU.ViewModels;
using System;
using System.Reactive.Linq;

namespace PU.Views
{
    public partial class InsurerEdit : Window
    {
        public InsurerEdit()
        {
            InitializeComponent();

            var dt = new InsurerEditViewModel(this);
            DataContext = dt;

            // Keeps any CloseAction the view model already set; otherwise defaults to closing this
            // window.
            if (dt.CloseAction == null)
                dt.CloseAction = new Action(Close);
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }
}
