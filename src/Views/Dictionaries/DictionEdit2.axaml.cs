/*
 * Avalonia window that loads its XAML, then makes a DictionEdit2ViewModel from itself, an action
 * string and an optional grid item its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class DictionEdit2 : Window
    {
        public DictionEdit2()
        {
            InitializeComponent();
            // Parameterless form passes an empty action and no item.
            var viewModel = new DictionEdit2ViewModel(this, "", null);
            DataContext = viewModel;
        }

        public DictionEdit2(string action, Diction2ViewModel.DataGridItemModel item = null)
        {
            InitializeComponent();
            var viewModel = new DictionEdit2ViewModel(this, action, item);
            DataContext = viewModel;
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
