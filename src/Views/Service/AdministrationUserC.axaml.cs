/*
 * Loads this Avalonia user control's XAML markup, then looks up its DataGrid named Table1 and
 * keeps it in a field.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using PU.Models;
using Microsoft.EntityFrameworkCore;

namespace PU.Views.Service
{
    public partial class AdministrationUserC : UserControl
    {
        /// <summary>
        /// Set only by InitializeComponent, after the markup has been loaded.
        /// </summary>
        internal DataGrid Table1;

        public AdministrationUserC()
        {
            this.InitializeComponent();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
