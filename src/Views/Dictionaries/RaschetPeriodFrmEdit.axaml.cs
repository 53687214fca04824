/*
 * Window that loads its Avalonia markup, then creates a RaschetPeriodFrmEditViewModel from itself
 * and an action string as its data context.
 */
using System.Dynamic;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class RaschetPeriodFrmEdit : Window
    {
        public RaschetPeriodFrmEdit()
        {
            InitializeComponent();
            PU.ViewModels.RaschetPeriodFrmEditViewModel dataContext = new RaschetPeriodFrmEditViewModel(this, "");
            DataContext = dataContext;
        }
        public RaschetPeriodFrmEdit(string action = "")
        {
            InitializeComponent();
            PU.ViewModels.RaschetPeriodFrmEditViewModel dataContext = new RaschetPeriodFrmEditViewModel(this, action);
            DataContext = dataContext;
            // Gives the view model this window's Close only if CloseAction is still null.
            dataContext.CloseAction ??= Close;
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
