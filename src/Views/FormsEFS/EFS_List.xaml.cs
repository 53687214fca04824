/*
 * Code-behind for a window that loads its layout, binds an EFS_ListViewModel as the data context
 * and forwards pointer events to that view model's edit methods. The constructor resolves the
 * named controls before it builds the view model, which receives this window.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.ViewModels;
using System;

namespace PU.Views.FormsEFS
{
    public partial class EFS_List : Window
    {
        /// <summary>
        /// InitializeComponent(bool) sets these fields with FindControl. Each one stays null until
        /// then, or if the layout has no control with that name.
        /// </summary>
        internal Button StaffFrm;
        internal DataGrid Table1;
        internal Button EFS_Edit_Add;
        internal Button EFS_Edit_Edit;
        internal Button EFS_Copy_EFS;
        internal Button EFS_Edit_Del;
        internal TabControl Tab2;
        internal DataGrid Table2;
        internal DataGrid Table3;
        internal DataGrid Table4;
        internal DataGrid Table5;
        internal DataGrid Table6;
        internal DataGrid Table7;

        public EFS_ListViewModel vm { get; set; }
        public EFS_List()
        {
            InitializeComponent(true);
            vm = new EFS_ListViewModel(this);
            DataContext = vm;
            // Keeps any action the view model already set and falls back to this window's handler
            // only when none was set.
            if (vm.OpenModalAction == null)
            {
                vm.OpenModalAction = new Action(OpenModalDialog);
            }
        }
        /// <summary>
        /// Each handler ignores its sender and event data and makes one view model call.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            vm.EFS_Edit_Edit_Open_Click();
        }

        public void PointerPressedHandler_SZV_TD(object sender, RoutedEventArgs e)
        {
            vm.OpenSZV_TD_EditStaffFrmEdit();
        }

        public void PointerPressedHandler_SZV_STAJ(object sender, RoutedEventArgs e)
        {
            vm.EFS_STAJ_EditFrmEdit_Click();
        }

        public void PointerPressedHandler_SZP_GOS(object sender, RoutedEventArgs e)
        {
            vm.EFS_ZP_EditFrmEdit_Click();
        }

        public void PointerPressedHandler_DNP(object sender,RoutedEventArgs e)
        {
            vm.EFS_DNP_Edit_Edit_Frm_Click();
        }

        public void PointerPressedHandler_DSW(object sender, RoutedEventArgs e)
        {
            vm.EFS_DSW_Edit();
        }

        public void PointerPressedHandler_OSS(object sender, RoutedEventArgs e)
        {
            vm.EFS_OSS_EditFrm_Click();
        }

        private void OpenModalDialog()
        {
        }

        /// <summary>
        /// Loads the layout only and sets no fields. The constructor uses the bool overload.
        /// </summary>
        private void InitializeComponent()
        {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// With loadXaml false, only looks up the named controls again, so the layout must already
        /// be loaded.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);

            StaffFrm = this.FindControl<Button>("StaffFrm");
            Table1 = this.FindControl<DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Button>("EFS_Edit_Add");
            EFS_Edit_Edit = this.FindControl<Button>("EFS_Edit_Edit");
            EFS_Copy_EFS = this.FindControl<Button>("EFS_Copy_EFS");
            EFS_Edit_Del = this.FindControl<Button>("EFS_Edit_Del");
            Tab2 = this.FindControl<TabControl>("Tab2");
            Table2 = this.FindControl<DataGrid>("Table2");
            Table3 = this.FindControl<DataGrid>("Table3");
            Table4 = this.FindControl<DataGrid>("Table4");
            Table5 = this.FindControl<DataGrid>("Table5");
            Table6 = this.FindControl<DataGrid>("Table6");
            Table7 = this.FindControl<DataGrid>("Table7");
        }
    }
}
