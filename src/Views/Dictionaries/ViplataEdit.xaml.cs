/*
 * Builds an edit window: each constructor loads the XAML, creates a ViplataEditViewModel given
 * this window, binds it as DataContext, fixes the size, and supplies a close callback if the view
 * model has none.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class ViplataEdit : Window
    {
      
        public ViplataEdit()
        {
            this.InitializeComponent();
            ViplataEditViewModel ctx = new ViplataEditViewModel(this, "");
            this.DataContext = ctx;
            CanResize = false;
            // Keeps any CloseAction the view model already set; otherwise the view model's close
            // request calls this window's Close.
            if (ctx.CloseAction is null)
                ctx.CloseAction = new Action(this.Close);
        }
        public ViplataEdit(string action, ViplatiFrmViewModel.DataGridItemModel item)
        {
            this.InitializeComponent();
            ViplataEditViewModel ctx = new ViplataEditViewModel(this,action, item);
            this.DataContext = ctx;
            CanResize = false;
            if (ctx.CloseAction is null)
                ctx.CloseAction = new Action(this.Close);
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
}
