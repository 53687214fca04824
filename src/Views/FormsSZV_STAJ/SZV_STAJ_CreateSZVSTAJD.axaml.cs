/*
 * Window that loads its layout, then binds a view model built from a reference to the window, the
 * current staff id (0 by default) and an optional staff id list that may be null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using ReactiveUI;
using System.Reactive;
using PU.ViewModels;
namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_CreateSZVSTAJD : Window
    {
        public SZV_STAJ_CreateSZVSTAJD(long currentStaffId = 0, System.Collections.Generic.List<long> staffList_temp = null)
        {
            InitializeComponent();
            this.DataContext = new SZV_STAJ_CreateSZVSTAJDViewModel(this, currentStaffId, staffList_temp);
        }
        /// <summary>
        /// Passing false skips InitializeLayout, so the window gets no layout from this call.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)

        {
            if (loadXaml)
            {
                InitializeLayout(this);
            }
        }
    }
}
