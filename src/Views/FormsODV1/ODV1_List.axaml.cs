/*
 * Avalonia window code-behind that loads its markup, looks up named grids, buttons and a tab
 * control, and hands all behaviour to ODV1_ListViewModel, which receives the window itself. Button
 * handlers forward to view-model methods, and the view model's OnShown runs once the window has
 * opened.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System.Data.SQLite;
using ReactiveUI;

using Avalonia.Data.Converters;
using PU.Models;
using Avalonia.Utilities;
using PU.ViewModels;

namespace PU.Views.FormsODV1

{
    public partial class ODV1_List : Window
    {
        public ODV1_ListViewModel vm{get;set;}
        internal DataGrid DataGrid1;
        internal DataGrid Table1;
        internal Button StaffFrm;
        internal Button EFS_Edit_Add;
        internal Button EFS_Edit_Edit;
        internal Button EFS_Edit_Del;
        internal TabControl Tab2;
        internal DataGrid Table2;
        internal DataGrid Table3;
        internal DataGrid Table4;




        public ODV1_List()
        {
            this.InitializeComponent();
            // Created after InitializeComponent, so the control fields are already assigned when
            // the view model receives the window.
            vm = new ODV1_ListViewModel(this);
            this.DataContext=vm;
            // Deferred to Opened so OnShown runs after the window is shown rather than during
            // construction.
            Opened+=(s,e)=>
            {
                vm.OnShown();
            };
        }

#region Events

        /// <summary>
        /// Each handler ignores its sender and arguments and only calls the matching view-model
        /// action.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
      {
        vm.ODV1EditBtn_Click();
      }

        public void PointerPressedHandler_STAJ(object sender, RoutedEventArgs e)
      {
        vm.STAJ_EditFrm_Click();
      }

        public void PointerPressedHandler_ISH(object sender, RoutedEventArgs e)
      {
        vm.ISH_EditFrm_Click();
      }

        public void PointerPressedHandler_KORR(object sender, RoutedEventArgs e)
      {
        vm.KORR_EditFrm_Click();
      }

#endregion

        /// <summary>
        /// With loadXaml false the markup is not loaded, and each field is looked up by name among
        /// whatever controls are already present.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            this.DataGrid1     = this.FindControl<DataGrid>("DataGrid1");
            this.Table1     = this.FindControl<DataGrid>("Table1");
            this.StaffFrm     = this.FindControl<Button>("StaffFrm");
            this.EFS_Edit_Add     = this.FindControl<Button>("EFS_Edit_Add");
            this.EFS_Edit_Edit     = this.FindControl<Button>("EFS_Edit_Edit");
            this.EFS_Edit_Del     = this.FindControl<Button>("EFS_Edit_Del");
            this.Tab2     = this.FindControl<TabControl>("Tab2");
            this.Table2     = this.FindControl<DataGrid>("Table2");
            this.Table3     = this.FindControl<DataGrid>("Table3");
            this.Table4     = this.FindControl<DataGrid>("Table4");
        }
    }
}
