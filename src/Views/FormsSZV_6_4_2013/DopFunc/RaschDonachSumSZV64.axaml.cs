/*
 * Avalonia window that loads its XAML, builds a view model from itself and a list view model,
 * binds it as the data context, and closes when Escape is pressed.
 */
using System;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_6_4_2013.DopFunc
{
    public partial class RaschDonachSumSZV64 : Window
    {
        /// <summary>
        /// Chains to the other constructor with a null list view model; the cast selects that
        /// overload.
        /// </summary>
        public RaschDonachSumSZV64()
            : this((SZV_6_4_ListViewModel)null)
        { }

        public RaschDonachSumSZV64(SZV_6_4_ListViewModel listVm)
        {
            InitializeComponent();
            // Created after the XAML loads.
            vm = new RaschDonachSumSZV64ViewModel(this, listVm);
            DataContext = vm;
            KeyDown += Window_KeyDown;
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }

        private static Action<object> closeCallback;
        public RaschDonachSumSZV64ViewModel vm { get; set; }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys are ignored.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
