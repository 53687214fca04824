/*
 * Code-behind for an Avalonia window whose constructor only loads the window's XAML markup.
 */
using System.Linq.Dynamic.Core;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Interactivity;
using DevExpress.XtraReports.UI;
using PU.Utils;
using PU.Models.Docs;
using PU.ViewModels.FormsEFS.Dnp;
using PU.Models.FormsEFS.Dnp;
using PU.DataModel.FormsEFS.Dnp;
using PU.Repositories.FormsEFS.Dnp;
using PU.Models.FormsEFS;
using PU.Utils.Types;
using Avalonia.Markup.Xaml;
namespace PU.Views.FormsEFS.Dnp
{
	public partial class OsnFrm : Window
	{
	public OsnFrm()
		{
		InitializeComponent();
		}

		/// <summary>
		/// AvaloniaXamlLoader builds the controls declared in this class's markup, so they exist
		/// only after the constructor has called this.
		/// </summary>
		private void InitializeComponent()
		{
		AvaloniaXamlLoader.Load(this);
		}
	}
}
