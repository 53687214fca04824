/*
 * Avalonia window that takes a staff scope, a year and quarter, and two section flags, then calls
 * RSW2014_DopFunc.PereschetItogSum and shows the returned record count.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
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
            // This must come first, because it loads the XAML and binds the control fields that
            // the fill calls below use.
            this.InitializeComponent(true);          
            RSW2014_DopFunc.FillScope(copyRangeDDL);
            RSW2014_DopFunc.FillPeriods(Year, Quarter);
            startBtn.Click += startBtn_Click;
        }

        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            var p = RSW2014_DopFunc.Period(Year, Quarter);
            // Without a chosen period the recalculation is skipped.
            if (p == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
            // IsChecked is nullable, so an unset checkbox counts as false.
            int n = RSW2014_DopFunc.PereschetItogSum(RSW2014_DopFunc.Staff(copyRangeDDL.SelectedIndex), p.Year, p.Kvartal, razd64CheckBox.IsChecked == true, razd67CheckBox.IsChecked == true);
            RSW2014_DopFunc.Message(this, "Пересчитано записей: " + n);
        }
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
