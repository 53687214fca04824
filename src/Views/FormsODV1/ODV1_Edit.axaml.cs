/*
 * Window that loads its markup, caches two DataGrids, binds a view model to itself, and forwards
 * two event handlers to view model actions.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsODV1
{
    public partial class ODV1_Edit : Window
    {
        public ODV1_EditViewModel vm { get; set; }
        internal Avalonia.Controls.DataGrid Table1;
        internal Avalonia.Controls.DataGrid Table2;
        public ODV1_Edit()
        {
            InitializeComponent();
            // Created after InitializeComponent, so the window passed in already has Table1 and
            // Table2 looked up.
            vm = new ODV1_EditViewModel(this);
            DataContext = vm;
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if(loadXaml) {
                AvaloniaXamlLoader.Load(this);
            }
            this.Table1 = this.FindControl<Avalonia.Controls.DataGrid>("Table1");
            this.Table2 = this.FindControl<Avalonia.Controls.DataGrid>("Table2");
        }
        /// <summary>
        /// Both handlers only relay to the view model.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e){
            vm.editBtn_4_Click();
        }       
        public void PointerPressedHandler2(object sender, RoutedEventArgs e){
            vm.razd5_editBtn_Click();
        }
    }
}
