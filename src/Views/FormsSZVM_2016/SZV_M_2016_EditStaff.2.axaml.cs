/*
 * Once opened, the window polls every 50 ms, closing itself when its SaveOrLoadBD reports
 * SqlWorking false and otherwise holding its height at 540 or more in normal state.
 */
using System;
using System.Reactive.Linq;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Avalonia.VisualTree;
using PU.Models;
using PU.ViewModels;
using PU.ViewModels.FormsSZVM_2016;

namespace PU.Views.FormsSZVM_2016
{
	public partial class SZV_M_2016_EditStaff : Window
	{
		private SaveOrLoadBD _SqlLiteBD = new();

		private void InitializeComponent()
		{
			AvaloniaXamlLoader.Load(this);
			base.Opened += Window_Opened_1;
		}

		private void Window_Opened_1(object? sender, EventArgs e)
		{
			DispatcherTimer.Run(delegate
			{
				if (!_SqlLiteBD.SqlWorking)
				{
					Close();
					// Returning false stops the timer after the close.
					return false;
				}
				if (((Window)this.GetVisualRoot()).Height < 540.0 && ((Window)this.GetVisualRoot()).WindowState == WindowState.Normal)
				{
					((Window)this.GetVisualRoot()).Height = 540.0;
				}
				return true;
			}, TimeSpan.FromMilliseconds(50.0));
			// Unsubscribing means only one timer starts per window.
			base.Opened -= Window_Opened_1;
		}
	}
}
