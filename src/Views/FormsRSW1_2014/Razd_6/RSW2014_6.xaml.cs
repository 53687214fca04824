/*
 * Window that loads its XAML, finds two data grids by name, and passes itself to a view model that
 * becomes its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;


using PU.ViewModels.FormsRSW1_2014;


namespace PU.Views.FormsRSW1_2014.Razd_6
{
    public partial class RSW2014_6 : Window
    {
        internal DataGrid Table;
        internal DataGrid Table2;

        public RSW2014_6()
        {
            // Runs first, so Table and Table2 are already found when the window is passed to the
            // view model.
            InitializeComponent();

            RSW2014_6ViewModel context = new RSW2014_6ViewModel(this);
            DataContext = context;

            // Only a null CloseAction is replaced, so one the view model set itself is kept.
            if (context.CloseAction == null)
            {
                context.CloseAction = Close;
            }

        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            Table = this.FindControl<DataGrid>("Table");
            Table2 = this.FindControl<DataGrid>("Table2");
        }
    }
}
