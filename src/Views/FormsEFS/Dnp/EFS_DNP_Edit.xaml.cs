/*
 * Shows a window whose named grids and buttons are fetched after the XAML loads, then hands the
 * window to a new view model that becomes its DataContext. The view model receives the window's
 * Close as its close action unless it already set one. A pointer press is forwarded to the view
 * model's edit action.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Media.Imaging;

using PU.ViewModels;
using PU.Models;


namespace PU.Views.FormsEFS.Dnp
{
    //форма вывода данных команжованных по заводу ДНП из EFS  и возможность редактирования
    public partial class EFS_DNP_Edit : Window
    {
        internal Avalonia.Controls.DataGrid DataGrid1;
        internal Avalonia.Controls.DataGrid Table1;
        internal Avalonia.Controls.Button EFS_Edit_Add;
        internal Avalonia.Controls.Button EFS_Edit_Edit;
        internal Avalonia.Controls.Button EFS_Edit_Del;

        public EFS_DNP_EditViewModel vm { get; set; }

        // Инициализация формы
        public EFS_DNP_Edit()
        {
            InitializeComponent();
            // Lookups must follow InitializeComponent, because the named controls exist only after
            // the XAML is loaded.
            DataGrid1 = this.FindControl<Avalonia.Controls.DataGrid>("DataGrid1");
            Table1 = this.FindControl<Avalonia.Controls.DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Avalonia.Controls.Button>("EFS_Edit_Add");
            EFS_Edit_Edit = this.FindControl<Avalonia.Controls.Button>("EFS_Edit_Edit");
            EFS_Edit_Del = this.FindControl<Avalonia.Controls.Button>("EFS_Edit_Del");

			// Created after the controls are fetched, so the window passed in already has its
			// fields set.
			vm = new EFS_DNP_EditViewModel(this);

			// устанавливаем ViewModel 
			DataContext = vm;

			// The check keeps any close action the view model's constructor set itself.
			if (vm.CloseAction == null)
			{
				vm.CloseAction = Close;
            }
        }

        /// <summary>
        /// Relies on vm, which the constructor always assigns.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
			vm.Edit_Btn_Click();
		}
    }
}
