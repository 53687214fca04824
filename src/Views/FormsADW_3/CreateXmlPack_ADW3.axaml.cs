/*
 * Window that loads its markup and binds a CreateXmlPack_ADW3ViewModel as DataContext; the second
 * constructor also passes a staff id and list through.
 */
using Avalonia.Controls;
using PU.ViewModels;
using System.Collections.Generic;

namespace PU.Views.FormsADW_3
{
    public class CreateXmlPack_ADW3 : Window
    {
        public CreateXmlPack_ADW3()
        {
            InitializeComponent();
            
            DataContext = new CreateXmlPack_ADW3ViewModel(this);
        }

        public CreateXmlPack_ADW3(
          long currentStaffId = 0,
          List<long> staffList_temp = null)
        {

            InitializeComponent();
            var vm = new CreateXmlPack_ADW3ViewModel(this, currentStaffId, staffList_temp);
            DataContext = vm;
            // Closing this window is only the fallback; a CloseAction the view model already set
            // is kept.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = () => Close();
            }

        }

        /// <summary>
        /// Passing false skips loading the markup.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
