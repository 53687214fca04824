/*
 * Avalonia window that loads its XAML layout, then makes a FormsADW2_EditViewModel, given the
 * window and the integer ii, its DataContext.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.FormsADW_2
{
    public partial class FormsADW2_Edit : Window
    {
        public int ii { get; set; }
        public FormsADW2_Edit()
        {
            InitializeComponent();
            // Nothing has set ii yet, so the view model receives 0.
            DataContext = new FormsADW2_EditViewModel(this, ii); ;
        }
        public FormsADW2_Edit(int i)
        {
            InitializeComponent();
            // ii must be set before the view model is built, which reads it.
            ii = i;
            DataContext = new FormsADW2_EditViewModel(this, ii); ;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
