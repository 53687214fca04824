/*
 * An Avalonia window whose constructor loads its XAML markup through AvaloniaXamlLoader and has no
 * other logic.
 */
using Avalonia.Controls;
using PU.ViewModels.FormsSZV_DSO_2023;

namespace PU.Views.FormsSZV_DSO_2023
{
	public class SZV_DSO_EditStaff : Window
	{
		public SZV_DSO_EditStaff()
		{
			Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
		}
	}
}
