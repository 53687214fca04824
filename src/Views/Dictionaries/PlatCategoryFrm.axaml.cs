/*
 * Window that builds its view model with itself, binds it, gives it a close action, and routes
 * pointer presses to edit or save by a shared flag.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.ViewModels;

namespace PU.Views.Dictionaries;

public partial class PlatCategoryFrm : Window
{
    public PlatCategoryFrm()
    {
        InitializeComponent();
        vm = new PlatCategoryFrmViewModel(this);
        DataContext = vm;

        // Keeps any close action the view model already set.
        if(vm.CloseAction == null)
        {
            vm.CloseAction = new Action(Close);
        }
    }

    public PlatCategoryFrmViewModel vm { get; set; }

    public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        // Opens editing when the flag is set, otherwise saves.
        if(IsMainWindow.isMainWindow)
        {
            vm.ShowEdit_Click();
        }
        else
        {
            vm.SaveBtn_Click();
        }
    }


    private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
}
