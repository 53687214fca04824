/*
 * Builds a window for a list of staff event records: each constructor creates a view model from
 * the window and its list, makes it the DataContext, and hands it the window's Close when it has
 * no close action.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.Models;
using System;
using System.Collections.Generic;

namespace PU.Views.FormsSZV_TD
{
    public partial class SZV_TD_EditStaff_Event : Window
    {
        #region Svoistva
        static Action<object> callback;
        public List<FormsSZV_TD_2020_Staff_Events> lists = new List<FormsSZV_TD_2020_Staff_Events>();
        #endregion
        public SZV_TD_EditStaff_Event()
        {
            InitializeComponent();

            SZV_TD_EditStaff_EventViewModel viewModel = new SZV_TD_EditStaff_EventViewModel(this, lists);

            DataContext = viewModel;

            // Keeps any close action the view model's constructor already set.
            if (viewModel.CloseAction == null)
            {
                viewModel.CloseAction = new Action(this.Close);
            }
        }
        public SZV_TD_EditStaff_Event(List<FormsSZV_TD_2020_Staff_Events> list)
        {
            InitializeComponent();

            // The caller's list replaces the empty default before the view model is built, so the
            // view model gets that same list object.
            lists = list;
            SZV_TD_EditStaff_EventViewModel viewModel = new SZV_TD_EditStaff_EventViewModel(this, lists);

            DataContext = viewModel;

            if (viewModel.CloseAction == null)
            {
                viewModel.CloseAction = new Action(this.Close);
            }
          
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
