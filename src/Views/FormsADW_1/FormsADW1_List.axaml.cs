/*
 * Avalonia window with a data grid and four buttons: it gives its view model a reference to
 * itself, binds that model as data context, and routes pointer presses to the model's edit action.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia.Interactivity;

namespace PU.Views.FormsADW_1
{
	public class FormsADW1_List : Window
	{
		internal Avalonia.Controls.DataGrid Table1;
		internal Avalonia.Controls.Button EFS_Edit_Add;
		internal Avalonia.Controls.Button EFS_Edit_Edit;
		internal Avalonia.Controls.Button EFS_Edit_Del;
		internal Avalonia.Controls.Button StaffFrm;

		public ViewModels.FormsADW1_ListViewModel vm { get; set; }
		public FormsADW1_List()
		{
			InitializeComponent();
			
			vm = new FormsADW1_ListViewModel(this);
			this.DataContext = vm;
		}

		public void PointerPressedHandler(object sender, RoutedEventArgs e)
		{
			vm.Edit_Btn_Click();
		}

		public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<Avalonia.Controls.DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Avalonia.Controls.Button>("EFS_Edit_Add");
            EFS_Edit_Edit = this.FindControl<Avalonia.Controls.Button>("EFS_Edit_Edit");
            EFS_Edit_Del = this.FindControl<Avalonia.Controls.Button>("EFS_Edit_Del");
            StaffFrm = this.FindControl<Avalonia.Controls.Button>("StaffFrm");
        }
	}
}
