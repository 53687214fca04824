/*
 * Avalonia window that builds its layout, then sets as DataContext a view model holding a
 * reference back to this window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZVM_2016
{
    public partial class
        SZV_M_2016_FillStaff : Window
    {
        public SZV_M_2016_FillStaff()
        {
            InitializeComponent();
            DataContext = new SZV_M_2016_FillStaffViewModel(this);
        }

        /// <summary>
        /// Passing false skips BuildLayout entirely.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml) BuildLayout();
        }
    }
}
