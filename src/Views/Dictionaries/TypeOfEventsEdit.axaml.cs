/*
 * Avalonia window for a non-resizable event-type edit form, whose view model gets the window, an
 * action string and a grid row, and whose close callback falls back to the window's Close.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using PU.ViewModels;
using PU.Models;
using PU.Services;
using Avalonia;
using System.Reactive.Linq;
using DynamicData;

namespace PU.Views.Dictionaries
{
    public class TypeOfEventsEdit : Window
    {
        public TypeOfEventsEdit()
        {
           
            InitializeComponent();
            // Parameterless form passes an empty action and no item.
            var context = new TypeOfEventsEditViewModel(this, "", null);
            
            DataContext = context;
            CanResize = false;
            // Close is assigned only if the view model left CloseAction unset, so any callback it
            // set is kept.
            if(context.CloseAction == null)
            context.CloseAction = Close;
        }

        public TypeOfEventsEdit(string action, TypesOfEventsFrmViewModel.DataGridItemModel item)
        {

            InitializeComponent();
            var context = new TypeOfEventsEditViewModel(this, action, item);

            DataContext = context;
            CanResize = false;
            if (context.CloseAction == null)
                context.CloseAction = Close;
        }
        /// <summary>
        /// Passing false skips loading the XAML markup.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            AvaloniaXamlLoader.Load(this);
        }
    }
}
