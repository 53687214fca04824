/*
 * Avalonia window that loads its XAML, looks up its grid and buttons by name, and uses a view
 * model built around itself as data context; two pointer handlers forward to that view model's
 * edit and open actions.
 */
using Avalonia;

using Avalonia.Metadata;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using Avalonia.ReactiveUI;
using PU.ViewModels;


namespace PU.Views.FormsSZV_DSO_2023
{
    public partial class DSO_List : Window
    {
        public DSO_ListViewModel vm { get; set; } 

        public void PointerPressedHandler(object sender, RoutedEventArgs e) 
        {
            vm.DSO_Edit_Edit_Click();

            return;
        }
        
        public void PointerPressedHandler2(object sender, RoutedEventArgs e) 
        {
            vm.DSO_Open_Click();

            return;
        }
        
        
        public DSO_List()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the named control fields are already set when the
            // view model receives this window.
            vm = new DSO_ListViewModel(this);
            this.DataContext = vm;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml) 
            {
                AvaloniaXamlLoader.Load(this);
            }
            
            
            
            DataGrid1 = this.FindControl<DataGrid>("DataGrid1");
            this.StaffFrm = this.FindControl<Button>("StaffFrm");
            EFS_Edit_Edit = this.FindControl<Button>("EFS_Edit_Edit");
            EFS_Edit_Del = this.FindControl<Button>("EFS_Edit_Del");
        }

        internal DataGrid DataGrid1;
        internal Button StaffFrm;
        internal Button EFS_Edit_Edit;
        internal Button EFS_Edit_Del;

    }
}
