/*
 * Avalonia window that loads its markup, then sets as data context a new MROTEditViewModel built
 * from this window and an action string.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using PU.ViewModels;

namespace PU.Views.Dictionaries;

public class MROTEdit: Window
{
    public MROTEdit()
    {
        InitializeComponent();
        MROTEditViewModel ctx = new MROTEditViewModel(this, "");
        this.DataContext = ctx;
    }

    /// <summary>
    /// A call with no arguments picks the parameterless constructor, so this one runs only when an
    /// action is passed.
    /// </summary>
    public MROTEdit(string action = "")
    {
        InitializeComponent();
        MROTEditViewModel ctx = new MROTEditViewModel(this, action);
        this.DataContext = ctx;
    }

    /// <summary>
    /// Passing false skips loading the markup.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }

}
