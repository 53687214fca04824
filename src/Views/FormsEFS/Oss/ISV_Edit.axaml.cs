/*
 * Window editing one FormsOSS_2023_ISV record through an ISV_EditViewModel set as DataContext,
 * which receives the window and record and can close it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;
using System;

namespace PU.Views.FormsEFS.Oss
{
	public partial class ISV_Edit : Window
	{
		/// <summary>
		/// Fresh record, used when no record is passed in.
		/// </summary>
		private FormsOSS_2023_ISV item = new FormsOSS_2023_ISV();

		public ISV_Edit()
		{
			InitializeComponent();
			ISV_EditViewModel iSV_EditViewModel = new ISV_EditViewModel(this, item);
			base.DataContext = iSV_EditViewModel;
			// Keeps any close action the view model already set.
			if (iSV_EditViewModel.CloseAction == null)
			{
				iSV_EditViewModel.CloseAction = new Action(Close);
			}
		}
		public ISV_Edit(FormsOSS_2023_ISV items)
		{
			InitializeComponent();
			// Set before the view model is built, so the view model edits the passed record.
			item = items;
			ISV_EditViewModel iSV_EditViewModel = new ISV_EditViewModel(this, item);
			base.DataContext = iSV_EditViewModel;
			if (iSV_EditViewModel.CloseAction == null)
			{
				iSV_EditViewModel.CloseAction = new Action(Close);
			}
		}

		public void InitializeComponent(bool loadXaml = true)
		{
			if (loadXaml)
			{
				Populate(null, this);

			}
		}
	}
}
