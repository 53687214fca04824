/*
 * Shows a fixed-size Avalonia window for editing a category, bound to a new CategoryEditViewModel.
 * Each constructor gives the view model the window's Close method when it has no CloseAction,
 * letting it close the window.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System;
namespace PU.Views.Dictionaries
{
    public class CategoryEdit : Window
    {
        public CategoryEdit()
        {
            InitializeComponent();
            // Gets null for the window, action and item.
            var ctx = new CategoryEditViewModel(null, null, null);
            DataContext = ctx;
            CanResize = false;
            if (ctx.CloseAction is null)
            {
                ctx.CloseAction = new Action(Close);
            }
        }

        public CategoryEdit(string action = "", CategoryFrmViewModel.DataGridItemModel item = null)
        {
            InitializeComponent();
            // Receives this window plus the caller's action and item.
            var ctx = new CategoryEditViewModel(this,action, item);
            DataContext = ctx;
            CanResize = false;
            if (ctx.CloseAction is null)
            {
                ctx.CloseAction = new Action(Close);
            }
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            
        }
    }
}
