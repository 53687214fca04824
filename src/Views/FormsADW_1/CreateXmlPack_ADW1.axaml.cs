/*
 * Avalonia window that loads its markup and binds to a CreateXmlPack_ADW1ViewModel built from this
 * window, a staff id and an optional id list.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsADW_1
{
    public class CreateXmlPack_ADW1 : Window
    {
        public CreateXmlPack_ADW1()
        {
            InitializeComponent();
            DataContext = new CreateXmlPack_ADW1ViewModel(this, 0, null);
        }

        public CreateXmlPack_ADW1(long currentStaffId = 0, List<long> staffList_temp = null)
        {
            InitializeComponent();
            var viewModel = new CreateXmlPack_ADW1ViewModel(this, currentStaffId, staffList_temp);
            DataContext = viewModel;
            // Falls back to closing this window only when the view model has not already set its
            // own CloseAction.
            if (viewModel.CloseAction == null)
            {
                viewModel.CloseAction = Close;
            }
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
