/*
 * Edit window code-behind: the constructor loads the markup, builds the view model from its
 * arguments, sets it as the data context and wires Escape to close the window; public handlers
 * pass focus loss to the view model and move focus on Enter.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using PU.Models;
using System.Collections.Generic;
using Avalonia.Interactivity;
using PU.ViewModels.FormsRSW2_2014;

namespace PU.Views.FormsRSW2_2014;

public partial class RSW2_2014_2_Edit : Window
{
    /// <summary>
    /// Defaults: add action, null data, no auto-calculation, year 2014, record 1 and a null number
    /// list.
    /// </summary>
    public RSW2_2014_2_Edit() : this("add", null, false, 2014, 1L, null)
    {
    }

    public RSW2_2014_2_EditViewModel? vm { get; set; }

    public RSW2_2014_2_Edit(string action, FormsRSW2014_2_2 data, bool autoCalc, short calcYear, long numRec, List<long> nums)
    {
        InitializeComponent();
        vm = new RSW2_2014_2_EditViewModel(this, action, data, autoCalc, calcYear, numRec, nums);
        DataContext = vm;
        KeyDown += RSW2_2014_2_Edit_KeyDown;
    }

    public void SnilsLostFocus(object? sender, RoutedEventArgs e)
    {
        vm?.SnilsLeave();
    }

    public void SnilsKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // FindControl yields null when no control has that name, and then nothing is focused.
            this.FindControl<TextBox>("LastNameBox")?.Focus();
        }
    }

    void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }

    void RSW2_2014_2_Edit_KeyDown(object s, KeyEventArgs e)
    {
        if (e.Key == Key.Escape) Close();
    }
}
