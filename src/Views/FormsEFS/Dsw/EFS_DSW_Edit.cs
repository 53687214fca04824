/*
 * Window that makes its view model the data context, gives it a close callback, and passes pointer
 * presses to its edit handler.
 */
namespace PU.Views.FormsEFS.Dsw
{
    using Avalonia.Controls;
    using Avalonia.Interactivity;
    using PU.ViewModels;

    public partial class EFS_DSW_Edit : Window
    {
        internal DataGrid Table1;

        public EFS_DSW_EditViewModel vm { get; set; }
        
        public EFS_DSW_Edit()
        {
            InitializeComponent();
            vm = new EFS_DSW_EditViewModel(this);
            DataContext = vm;
            
            var act = vm.CloseAction;
            // A close callback the view model already set is kept; Close is used only when none
            // exists.
            if (act == null)
                vm.CloseAction = new System.Action(Close);
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }

        /// <summary>
        /// Table1 is looked up by name even when the layout load is skipped.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                InitializeLayout();


            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
