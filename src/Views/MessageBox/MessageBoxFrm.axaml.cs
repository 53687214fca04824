/*
 * Avalonia dialog window that hands a title, message text and button type to a
 * MessageBoxViewModel, sets it as the window's DataContext, and gives it a CloseAction that closes
 * this window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Data;
using PU.ViewModels;

namespace PU.Views.MessageBox
{
    public partial class MessageBoxFrm : Window
    {
        public string title { get; set; }
        public string mainform { get; set; }
        public string TypeOfButton { get; set; }

        public MessageBoxFrm()
        {
            InitializeComponent();
            CanResize = false;
            // The properties have not been set yet here, so the view model receives their default
            // null values; an object initializer assigns them only after this constructor
            // finishes.
            var vm = new MessageBoxViewModel(title, mainform, TypeOfButton);
            DataContext = vm;

            // A CloseAction the view model already supplies is kept, and this window's Close is
            // used only as the fallback.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = () => this.Close();
            }
        }
        public MessageBoxFrm(string titles,string mainforms,string TypeOfButtons)
        {
            InitializeComponent();
            title = titles;
            mainform = mainforms;
            TypeOfButton = TypeOfButtons;
            var vm = new MessageBoxViewModel( title,  mainform,  TypeOfButton);
            DataContext = vm;

            if (vm.CloseAction == null)
            {
                vm.CloseAction = () => this.Close();
            }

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
