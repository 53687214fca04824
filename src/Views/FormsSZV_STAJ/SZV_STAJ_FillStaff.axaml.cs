/*
 * Avalonia window that loads its XAML markup, creates its view model with a reference back to
 * itself, uses it as the binding context, and passes a pointer event on to it.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_FillStaff : Window
    {
        public SZV_STAJ_FillStaff()
        {
            InitializeComponent(true);
            // The view model gets this window, then becomes the DataContext, so bindings in the
            // loaded XAML resolve against it.
            vm = new SZV_STAJ_FillStaffViewModel(this);
            DataContext = vm;
        }

        public SZV_STAJ_FillStaffViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.razd5_editBtn_Click();
        }

        /// <summary>
        /// Passing false skips loading the markup, which leaves the window without its XAML-defined
        /// content.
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
