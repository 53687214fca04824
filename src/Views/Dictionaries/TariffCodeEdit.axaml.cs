/*
 * Avalonia window whose markup is loaded first, then optionally bound to a tariff code view model.
 */
using Avalonia.Controls;
using PU.ViewModels.Dictionaries;


namespace PU.Views.Dictionaries
{
    public partial class TariffCodeEdit : Window
    {
        public TariffCodeEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() loads the markup before DataContext is assigned.
        /// </summary>
        public TariffCodeEdit(TariffCodeEditViewModel vm) : this()
        {
            DataContext = vm;
        }
    }
}
