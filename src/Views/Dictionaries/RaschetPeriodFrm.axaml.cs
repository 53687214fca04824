/*
 * Avalonia window that loads its XAML, finds the Table1 grid and uses a view model built with the
 * window as its data context; pointer presses start editing through that view model.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia.Interactivity;
using PU.Classes;
using Avalonia.Data;

namespace PU.Views.Dictionaries
{
    /// <summary>
    /// Интерфейс справочника "Расчетные отчетные периоды"
    /// </summary>
    public class RaschetPeriodFrm : Window
    {
        internal DataGrid Table1;

        public RaschetPeriodFrm()
        {
            InitializeComponent();
            // InitializeComponent runs first, so the XAML controls and Table1 exist before the
            // window is passed to the view model.
            vm = new RaschetPeriodFrmViewModel(this);
            DataContext = vm;
        }

        public RaschetPeriodFrmViewModel vm { get; set; }

        // вызов окна для редактирования записи
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            // Editing starts only while IsMainWindow.isMainWindow is true; otherwise the press is
            // ignored.
            if (IsMainWindow.isMainWindow) { vm.editBtn_Click(); }
        }

        /// <summary>
        /// With loadXaml false, the XAML is not loaded, but Table1 is still looked up by name.
        /// </summary>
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
