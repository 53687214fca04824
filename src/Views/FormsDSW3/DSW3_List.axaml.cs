/*
 * Code-behind for an Avalonia window that builds its view model, makes it the data context, and
 * passes the window's opening and two pointer handlers on to view-model methods.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform;
using Microsoft.EntityFrameworkCore;

using ReactiveUI;

using PU.Models;
using DynamicData;
using PU.ViewModels;
using Avalonia.Data.Core;
using Avalonia.Input;

namespace PU.Views.FormsDSW3
{
	public partial class DSW3_List : Window
    {
        public ViewModels.DSW3_ListViewModel vm { get; set; }
        public DSW3_List()
        {
            InitializeComponent();
            vm = new ViewModels.DSW3_ListViewModel(this);
            this.DataContext = vm;
            // OnShown runs on the Opened event, after construction, not inside the constructor.
            this.Opened += (s, e) => { this.vm.OnShown(); };
        }

        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }
        /// <summary>
        /// Same as the handler above, but calls the view model's other edit action.
        /// </summary>
        public void PointerPressedHandler2(object sender, RoutedEventArgs e)
        {
           
            vm.Edit_Btn_A_Click();
        }

    }
}
