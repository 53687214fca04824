/*
 * Code-behind for a window that loads its XAML layout, gives a new view model a reference to the
 * window and sets it as the data context. Four grid handlers each forward to one view model
 * action. A public overload can fill the control fields by name lookup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Linq.Dynamic.Core;
using DynamicData;
using Avalonia.Layout;
using Avalonia.Controls.Templates;
using Avalonia.Controls.Primitives;

using Microsoft.EntityFrameworkCore;
using System.Data.Common;
using Avalonia.Threading;

namespace PU.Views.FormsSTD_R
{
     public partial class STD_R_List : Window {
        /// <summary>
        /// These fields are assigned only by the public InitializeComponent overload; FindControl
        /// leaves a field null when no control carries that name.
        /// </summary>
        internal Avalonia.Controls.Button StaffFrm;
        internal Avalonia.Controls.DataGrid Table1;
        internal Avalonia.Controls.TabControl Tab2;
        internal Avalonia.Controls.DataGrid Table2;
        internal Avalonia.Controls.DataGrid Table3;
        internal Avalonia.Controls.DataGrid Table4;

        public ViewModels.STD_R_ListViewModel vm { get; set; }
		
        public STD_R_List() {
            // With no argument this call binds to the parameterless private overload, which loads
            // XAML but assigns none of the fields.
            this.InitializeComponent();
            // The view model gets this window, so bindings reach the instance holding it.
            vm = new PU.ViewModels.STD_R_ListViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// Bound by name to Table1's DoubleTapped in the XAML; the other three to Table2, Table3 and Table4.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e) {
            // Sender and arguments are ignored in all four handlers.
            vm.StaffDetails();
        }

        public void PointerPressedHandler1(object sender, RoutedEventArgs e) {
            vm.OpenEvent();
        }

        public void PointerPressedHandler2(object sender, RoutedEventArgs e) {
            vm.OpenStatement();
        }

        public void PointerPressedHandler3(object sender, RoutedEventArgs e) {
            vm.OpenSZV_TD();
        }

        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Passing false skips loading, so the lookups find controls only if the layout was already
        /// loaded.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true) {
			if (loadXaml) {
				AvaloniaXamlLoader.Load(this);
			}
            this.StaffFrm = this.FindControl<Avalonia.Controls.Button>("StaffFrm");
            Table1 = this.FindControl<Avalonia.Controls.DataGrid>("Table1");
            Tab2 = this.FindControl<Avalonia.Controls.TabControl>("Tab2");
            Table2 = this.FindControl<Avalonia.Controls.DataGrid>("Table2");
            Table3 = this.FindControl<Avalonia.Controls.DataGrid>("Table3");
            Table4 = this.FindControl<Avalonia.Controls.DataGrid>("Table4");
        }
    }
}
