/*
 * Window that loads its XAML and sets as its data context an ErrorFrmViewModel built from the
 * window itself and a list of ErrList entries.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;
using System.Collections.Generic;

namespace PU.Views.Import;

public class ErrorFrm : Window
{
	private List<ErrList> Lists { get; set; }

	public ErrorFrm()
	{
		this.InitializeComponent();
		base.DataContext = new ErrorFrmViewModel(this, Lists);
	}

	public ErrorFrm(List<ErrList> list)
	{
		this.InitializeComponent();
		// Assigned before the view model is built so that it receives the caller's list.
		Lists = list;
		base.DataContext = new ErrorFrmViewModel(this, Lists);
	}

	public void InitializeComponent(bool loadXaml = true)
	{
		if (loadXaml)
		{
			AvaloniaXamlLoader.Load(this);
		}
	}
}
