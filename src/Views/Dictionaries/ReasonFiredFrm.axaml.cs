/*
 * Loads the window's XAML, binds it to a view model that receives the window itself, and sends a
 * pointer press to the view model's edit or select action depending on a global flag.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using PU.Classes;


namespace PU.Views.Dictionaries
{
    public class ReasonFiredFrm : Window
    {
        internal DataGrid Table1;

        public ReasonFiredFrm()
        {
            InitializeComponent();

            vm = new ReasonFiredFrmViewModel(this);

            DataContext = vm;

            // Close is assigned only when the view model's constructor left CloseAction unset, so
            // any action it set there is kept.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = Close;
            }
        }

        public ReasonFiredFrmViewModel vm { get; set; }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            if (IsMainWindow.isMainWindow)
            {
                vm.editBtn_Click();
                return;
            }
            vm.SltBtn_Click();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
