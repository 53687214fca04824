/*
 * Window that loads its XAML layout, then binds a view model built with a reference to itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_2016_EditStaff : Window
    {
        public SZV_M_2016_EditStaff()
        {
            this.InitializeComponent();
            this.DataContext = new SZV_M_2016_EditStaffViewModel(this);
        }

        /// <summary>
        /// Passing false skips loading the XAML markup.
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
