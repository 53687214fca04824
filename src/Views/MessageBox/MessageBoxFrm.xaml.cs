/*
 * Avalonia window whose constructor only loads the layout defined in its XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.MessageBox
{
	public partial class MessageBoxFrm : Window
	{
		public MessageBoxFrm()
		{
			this.InitializeComponent();
		}
	}
}
