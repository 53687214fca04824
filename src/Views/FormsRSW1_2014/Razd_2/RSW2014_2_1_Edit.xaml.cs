/*
 * Builds an Avalonia edit window that loads its markup, creates its view model with a reference to
 * itself, binds it as DataContext, and hands it the window's Close method as its close action.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.ReactiveUI;

using PU.ViewModels.FormsRSW1_2014;

using ReactiveUI;

using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;



namespace PU.Views.FormsRSW1_2014.Razd_2
{
    public partial class RSW2014_2_1_Edit : Window 
    {

        public RSW2014_2_1_Edit()
        {
            InitializeComponent();
            RSW2014_2_1_EditViewModel context = new RSW2014_2_1_EditViewModel(this);
            DataContext = context;
            // A close action already set by the view model's constructor is kept.
            if (context.CloseAction == null)
            {
                context.CloseAction = new Action(this.Close);
            }
        }

        /// <summary>
        /// Passing false skips loading the markup.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                                                        Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
             }
         }
    }
}
