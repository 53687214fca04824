/*
 * Window that wraps a new, empty staff record in a view model, binds it as data context, and
 * passes pointer presses to that view model's edit handler.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using PU.ViewModels;
using PU.Models;

namespace PU.Views.FormsSZV_TD
{
	public partial class SZV_TD_EditStaff : Window
	{
		public SZV_TD_EditStaffViewModel vm { get; set; }
		public SZV_TD_EditStaff()
		{
			InitializeComponent();
			FormsSZV_TD_2020_Staff Element = new FormsSZV_TD_2020_Staff();
			vm = new SZV_TD_EditStaffViewModel(this, Element);
			DataContext = vm;
			// Lets the view model close this window, unless its constructor already set a close
			// action.
			if(vm.CloseAction == null) vm.CloseAction = Close;
		}
		public void PointerPressedHandler(object sender, RoutedEventArgs e)
		{
			vm.EditEvent_Click();
		}
		private void InitializeComponent()
		{
			AvaloniaXamlLoader.Load(this);
		}
	}
}
