/*
 * An Avalonia window that loads its XAML markup, then binds to a view model built around itself.
 */
namespace PU.Views.FormsSZV_DSO_2023{
    using System.Diagnostics.CodeAnalysis;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Markup.Xaml;
    using Avalonia.Input;
    using ViewModels;

    public class DSOLFrm : Window{
 
        public DSOLFrm(){
            InitializeComponent();
            // Created after the markup loads, so the view model gets an already populated window.
            DSOLFrmViewModel vm = new DSOLFrmViewModel(this);
            DataContext = vm;
        }

        private void InitializeComponent(){
            AvaloniaXamlLoader.Load(this);
        }
    }
}
