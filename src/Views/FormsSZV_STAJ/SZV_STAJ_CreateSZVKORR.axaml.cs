/*
 * Avalonia window that loads its markup, then hands the window, a staff id and an optional staff
 * list to its view model.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_CreateSZVKORR : Window
    {
        public SZV_STAJ_CreateSZVKORR(long currentStaffId = 0, System.Collections.Generic.List<long> staffList_temp = null)
        {
            InitializeComponent();

            this.DataContext = new SZV_STAJ_CreateSZVKORRViewModel(this, currentStaffId, staffList_temp);
        }

        /// <summary>
        /// Passing false skips loading the markup.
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
