/*
 * Window that loads its markup, uses a new view model built with a reference to itself as data
 * context, and hands it a close action.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using Avalonia.Interactivity;

using PU.ViewModels;
using System;

namespace PU.Views.FormsSZV_KORR
{
    public partial class SZV_KORR_4_Edit : Window
    {
        public SZV_KORR_4_Edit()
        {
            InitializeComponent();
            var dataContext = new SZV_KORR_4_EditViewModel(this);
            DataContext = dataContext;
            // Keeps any close action the view model's constructor already set.
            if(dataContext.CloseAction == null){
                dataContext.CloseAction = new Action(this.Close);
            }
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
