using Avalonia.Controls;
using Avalonia.Markup.Xaml;


namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class PereschetItogSum : Window
    {
        internal ComboBox copyRangeDDL;
        internal ComboBox Year;
        internal ComboBox Quarter;
        internal CheckBox razd64CheckBox;
        internal CheckBox razd67CheckBox;
        internal Button startBtn;

        public PereschetItogSum()
        {
            this.InitializeComponent(true);          
        }
        /// <summary>
        /// Load XAML before the lookups; FindControl returns null for any name missing from the
        /// markup.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml) {
                AvaloniaXamlLoader.Load(this);
            }
            this.copyRangeDDL = this.FindControl<ComboBox>("copyRangeDDL");
            this.Year = this.FindControl<ComboBox>("Year");
            this.Quarter = this.FindControl<ComboBox>("Quarter");
            this.razd64CheckBox = this.FindControl<CheckBox>("razd64CheckBox");
            this.razd67CheckBox = this.FindControl<CheckBox>("razd67CheckBox");
            this.startBtn = this.FindControl<Button>("startBtn");           
        }
    }
}
