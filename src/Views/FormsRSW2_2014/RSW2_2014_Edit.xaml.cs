/*
 * Avalonia window that loads its markup, finds two data grids and hands all form logic to a view
 * model built from the action, record and year passed in; window events and two grid handlers just
 * forward to it.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using PU.ViewModels.FormsRSW2_2014;
using PU.Models;
using Avalonia.Interactivity;

namespace PU.Views.FormsRSW2_2014;

public partial class RSW2_2014_Edit : Window
{
    internal DataGrid Table2;
    internal DataGrid Table3;

    public RSW2_2014_EditViewModel? vm { get; set; }
    
    public RSW2_2014_Edit() : this("add", (FormsRSW2014_2_1?)null, (short)2014)
    { }

    public RSW2_2014_Edit(string action, FormsRSW2014_2_1? data, short yearT)
    {
        InitializeComponent(true);
        // The grids are looked up before the view model is built, so the view model can already
        // use Table2 and Table3.
        vm = new RSW2_2014_EditViewModel(this, action, data, yearT);
        DataContext = vm;
        Opened += Window_Shown;
        Closing += Window_Closing;
        KeyDown += Window_KeyDown;
    }

    public void PointerPressedHandler(object sender, RoutedEventArgs e)
    {
        vm?.EditBtn2_Click();
    }

    public void PointerPressedHandler2(object sender, RoutedEventArgs e)
    {
        vm?.EditBtn3_Click();
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
    /// <summary>
    /// If a grid name is missing from the markup, FindControl returns null and the field stays
    /// null.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
            AvaloniaXamlLoader.Load(this);
        Table2 = this.FindControl<DataGrid>("Table2");
        Table3 = this.FindControl<DataGrid>("Table3");
    }

    private void Window_Shown(object s, EventArgs e)
    {
        vm.OnShown();
    }

    private void Window_Closing(object s, CancelEventArgs e)
    {
        // Passing the event args lets the view model cancel the close.
        vm.OnClosing(e);
    }

    private void Window_KeyDown(object s, KeyEventArgs e)
    {
        // Close still raises Closing, so OnClosing runs for Escape too.
        if (e.Key == Key.Escape) Close();
    }
}
