/*
 * Shows a feedback message box window: each constructor loads the layout, hands the window and its
 * four strings to a MessageBoxFeedBackViewModel that becomes the DataContext, and gives that view
 * model the window's Close as its CloseAction if it has none, letting the view model shut the
 * window.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using Avalonia.Media;
using PU.Views.MessageBox;
using PU.ViewModels;
using Avalonia.Collections;

namespace PU.Views.MessageBox
{
    public partial class MessageBoxFrmFeedBack : Window
    {
        public string title { get; set; }
        public string mainform { get; set; }
        public string TypeOfButton { get; set; }
        public string Body { get; set; }

        public MessageBoxFrmFeedBack()
        {
            this.InitializeComponent();
            // Only this constructor turns off resizing.
            this.CanResize = false;
           
            // The four properties are still unset here, so the view model receives null for each.
            MessageBoxFeedBackViewModel DataContext = new MessageBoxFeedBackViewModel(this, title, mainform, TypeOfButton, Body);
            this.DataContext = DataContext;
            // A CloseAction the view model already set is kept; only a null one becomes Close.
            if (DataContext.CloseAction == null)
            {
                DataContext.CloseAction = new Action(Close);
            }
        }

        public MessageBoxFrmFeedBack(string titles, string mainforms, string TypeOfButtons, string body)
        {
            this.InitializeComponent();
            this.title = titles;
            this.mainform = mainforms;
            this.TypeOfButton = TypeOfButtons;
            this.Body = body;
            // Built after the properties are assigned, so the view model gets the caller's values.
            MessageBoxFeedBackViewModel DataContext = new MessageBoxFeedBackViewModel(this, title, mainform, TypeOfButton, Body);
            this.DataContext = DataContext;
            if (DataContext.CloseAction == null)
            {
                DataContext.CloseAction = new Action(Close);
            }
        }

        /// <summary>
        /// Passing false skips building the layout (MessageBoxFrmFeedBack.axaml.cs), so the window has no controls.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                InitializeLayout();
            }
        }
    }
}
