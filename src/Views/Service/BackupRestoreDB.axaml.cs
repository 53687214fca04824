/*
 * Code-behind for an Avalonia window that loads its markup, fetches the Table1 grid and passes
 * itself to a new view model set as its data context.
 */
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls.Primitives;
using PU.ViewModels;
using Avalonia.Controls.Metadata;
using PU.Models;

namespace PU.Views.Service
{
    public partial class BackupRestoreDB : Window
    {
          public BackupRestoreDB()
        {
           
            InitializeComponent(true);
            // Placed after InitializeComponent, so Table1 is already assigned when the view model
            // receives the window.
            this.DataContext = new ViewModels.BackupRestoreDBViewModel(this);
           
           
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
          
            
        }

        /// <summary>
        /// Set by name lookup in InitializeComponent.
        /// </summary>
        internal DataGrid Table1;

      
    }
}
