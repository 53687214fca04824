/*
 * Window for insurers. The constructor loads the XAML, builds an InsurerFrmViewModel that is given
 * this window, and makes it the DataContext for bindings. It also hands the view model the
 * window's Close as CloseAction, unless the view model already set one. Pointer presses are
 * forwarded to the view model's select handler.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Controls.Primitives;
using PU.ViewModels;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using ReactiveUI;

namespace PU.Views
{
    public partial class InsurerFrm : Window
    {
        /// <summary>
        /// Control references; only the InitializeComponent(bool) overload assigns them, looking up
        /// each by its XAML name.
        /// </summary>
        internal Button selectBtn;
        internal Button addBtn;
        internal Button editBtn;
        internal Button delBtn;
        internal Button printBtn;
        internal Button xmlBtn;
        internal Button closeBtn;
        internal DataGrid insurerGrid;
        internal TabControl radPageViewChildren;
        internal TabItem radPageViewPageStaff;
        internal Button commandBarButtonAddStaff;
        internal Button commandBarButtonEditStaff;
        internal Button commandBarButtonDeleteStaff;
        internal Button commandBarButtonPrintStaff;
        internal Button fillBtn;
        internal DataGrid radGridViewStaff;
        internal TabItem radPageViewDepatment;
        internal Button commandBarButtonAddDepartment;
        internal Button commandBarButtonEditDeparment;
        internal Button commandBarButtonDeleteDeparment;
        internal TreeView radTreeViewDepatment;

        /// <summary>
        /// VMクラス
        /// </summary>
        public ViewModels.InsurerFrmViewModel  vm { get; set; }

        //イベント領域--------------------------------------------
        public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.selectBtn_Click();
        }

        public InsurerFrm()
        {
            InitializeComponent();
            base.CanResize = false;   //画面サイズをユーザーが操作できなくする

            //VMクラスのインスタンス化
            vm = new ViewModels.InsurerFrmViewModel(this);
            // Set after the view model exists so that bindings resolve against it.
            DataContext = this.vm;

          
            // Keeps any CloseAction the view model assigned itself; otherwise the view model
            // closes this window through it.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = new Action(Close);
            }
            


        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Passing false skips loading XAML and only repeats the name lookups, so the XAML must
        /// already be loaded.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            this.selectBtn = this.FindControl<Button>("selectBtn");
            this.addBtn = this.FindControl<Button>("addBtn");
            this.editBtn = this.FindControl<Button>("editBtn");
            this.delBtn = this.FindControl<Button>("delBtn");
            this.printBtn = this.FindControl<Button>("printBtn");
            this.xmlBtn = this.FindControl<Button>("xmlBtn");
            this.closeBtn = this.FindControl<Button>("closeBtn");
            this.insurerGrid = this.FindControl<DataGrid>("insurerGrid");
            this. radPageViewChildren = this.FindControl<TabControl>("radPageViewChildren");
            this.radPageViewPageStaff = this.FindControl<TabItem>("radPageViewPageStaff");
            this.commandBarButtonAddStaff = this.FindControl<Button>("commandBarButtonAddStaff");
            this.commandBarButtonEditStaff = this.FindControl<Button>("commandBarButtonEditStaff");
            this.commandBarButtonDeleteStaff = this.FindControl<Button>("commandBarButtonDeleteStaff");
            this.commandBarButtonPrintStaff = this.FindControl<Button>("commandBarButtonPrintStaff");
            this.fillBtn = this.FindControl<Button>("fillBtn");
            this.radGridViewStaff = this.FindControl<DataGrid>("radGridViewStaff");
            this.radPageViewDepatment = this.FindControl<TabItem>("radPageViewDepatment");
            this.commandBarButtonAddDepartment = this.FindControl<Button>("commandBarButtonAddDepartment");
            this.commandBarButtonEditDeparment = this.FindControl<Button>("commandBarButtonEditDeparment");
            this.commandBarButtonDeleteDeparment = this.FindControl<Button>("commandBarButtonDeleteDeparment");
            this.radTreeViewDepatment = this.FindControl<TreeView>("radTreeViewDepatment");


        }
    }
}
