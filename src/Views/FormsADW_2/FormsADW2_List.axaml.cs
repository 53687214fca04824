/*
 * Avalonia window that loads its XAML layout, looks up two data grids and three buttons by name,
 * and binds itself to a list view model created with a reference to this window. Its two pointer
 * handlers ignore their arguments and forward to the view model's edit actions.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsADW_2
{
    public partial class FormsADW2_List : Window
    {
        /// <summary>
        /// Spustenie okna automatickej dobera
        /// </summary>
        public ViewModels.FormsADW2_ListViewModel vm { get; set; }
        public FormsADW2_List()
        {
            InitializeComponent();
            // Controls are looked up first, so the named fields are already set when the window is
            // handed to the view model.
            vm = new ViewModels.FormsADW2_ListViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// Otvaranie formulár podľa zvoleného riadku v prehľade dát spotrebných dokladov
        /// </summary>
        public void PointerPressedHandler(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            vm.Edit_Btn_Click();
        }

        /// <summary>
        /// Otvaranie formulár podľa zvoleného riadku v prehľade dát spotrebných dokladov
        /// </summary>
        public void PointerPressedHandler2(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // Differs from the first handler only in calling the A variant of the edit action.
            vm.Edit_Btn_A_Click();
        }

        // Inicializácia formulára
        public void InitializeComponent(bool loadXaml = true)
        {
            if(loadXaml)
                AvaloniaXamlLoader.Load(this);
            Table1 = this.FindControl<DataGrid>("Table1");
            EFS_Edit_Add = this.FindControl<Button>("EFS_Edit_Add");
            EFS_Edit_Edit = this.FindControl<Button>("EFS_Edit_Edit");
            EFS_Edit_Del = this.FindControl<Button>("EFS_Edit_Del");
            Table2 = this.FindControl<DataGrid>("Table2");
        }

        // Controlers
        internal Avalonia.Controls.DataGrid Table1;
        internal Avalonia.Controls.Button EFS_Edit_Add;
        internal Avalonia.Controls.Button EFS_Edit_Edit;
        internal Avalonia.Controls.Button EFS_Edit_Del;
        internal Avalonia.Controls.DataGrid Table2;
    }
}
