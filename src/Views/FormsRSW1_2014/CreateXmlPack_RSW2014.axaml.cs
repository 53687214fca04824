/*
 * Window that builds its view model from a staff scope, taken either from the shared Transport
 * values or from constructor arguments, and routes every close, whether by Escape, the view
 * model's CloseAction or the window itself, through the view model's TryClose check.
 */
using Avalonia.Controls;
using Avalonia.Input;
using PU.ViewModels.FormsRSW1_2014;
using System.Collections.Generic;
using System.ComponentModel;

namespace PU.Views.FormsRSW1_2014
{

    public partial class CreateXmlPack_RSW2014 : Window
    {
        private CreateXmlPack_RSW2014ViewModel _viewModel;

        public CreateXmlPack_RSW2014()
        {
            InitializeComponent();

            long userId = PU.Classes.Transport.ID;
            // When the dictionary has no "RSW2014_staffList" entry, null is passed as the staff
            // list.
            List<long> staffList = PU.Classes.Transport.TransportDictID.ContainsKey("RSW2014_staffList") ? PU.Classes.Transport.TransportDictID["RSW2014_staffList"] : null;

            InitViewModel(userId, staffList);
        }

        public CreateXmlPack_RSW2014(long currentStaffId = 0, List<long> staffList_temp = null)
        {
            InitializeComponent();
            InitViewModel(currentStaffId, staffList_temp);

        }
        /// <summary>
        /// Sets the view model (staff scope: currentStaffId, the ticked staffList_temp) and hooks
        /// the window's Escape key and the view model's close check.
        /// </summary>
        private void InitViewModel(long currentStaffId, List<long> staffList_temp)
        {
            _viewModel = new CreateXmlPack_RSW2014ViewModel(this, currentStaffId, staffList_temp);
            DataContext = _viewModel;
            // A CloseAction already set by the view model constructor is kept; Close is only the
            // fallback.
            if (_viewModel.CloseAction == null)
                _viewModel.CloseAction = Close;
            KeyDown += OnKeyDown;
            Closing += (s, e) => OnClosing(s, e);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape calls Close, so it still passes through OnClosing and can be refused.
            if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // A false from TryClose cancels the close and keeps the window open.
            if (_viewModel != null && !_viewModel.TryClose())
            {
                e.Cancel = true;
            }
        }

#pragma warning disable 1998
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }

    }
}
