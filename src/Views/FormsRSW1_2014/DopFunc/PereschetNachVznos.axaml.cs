/*
 * Lets the user pick a staff scope, an information type and a start and end year/quarter, then
 * runs the contribution recalculation and shows the rows in a results grid. The constructor builds
 * the layout, binds the controls, fills the combo boxes and wires the start button.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.Reactive.Linq;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class PereschetNachVznos : Window
    {
        internal ComboBox copyRangeDDL;
        internal ComboBox copyRangeDDL2;
        internal ComboBox Year;
        internal ComboBox Quarter;
        internal ComboBox Year2;
        internal ComboBox Quarter2;
        internal Button startBtn;

        public PereschetNachVznos()
        {
            // Must run first, because the fields stay null until it finds the controls and the
            // fill calls below use them.
            this.InitializeComponent();
            RSW2014_DopFunc.FillScope(copyRangeDDL);
            RSW2014_DopFunc.FillTypeInfo(copyRangeDDL2, true);
            RSW2014_DopFunc.FillPeriods(Year, Quarter);
            RSW2014_DopFunc.FillPeriods(Year2, Quarter2);
            startBtn.Click += (s, e) =>
            {
                var p = RSW2014_DopFunc.Period(Year, Quarter);
                // An unselected end period reuses the start, so one quarter gives a single-period
                // range.
                var p2 = RSW2014_DopFunc.Period(Year2, Quarter2) ?? p;
                // Without a start period nothing is computed; the user gets a message instead.
                if (p == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
                var rows = RSW2014_DopFunc.PereschetNachVznos(RSW2014_DopFunc.Staff(copyRangeDDL.SelectedIndex), RSW2014_DopFunc.TypeInfoID(copyRangeDDL2, true), p.Year, p.Kvartal, p2.Year, p2.Kvartal);
                RSW2014_DopFunc.ShowGrid(this, new GridResults.NachVznosy(), rows);
            };
        }

        /// <summary>
        /// With loadXaml false the layout is not built, but the named controls are still looked up.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                BuildLayout();
            }

            this.copyRangeDDL = this.FindControl<ComboBox>("copyRangeDDL");
            this.copyRangeDDL2 = this.FindControl<ComboBox>("copyRangeDDL2");

            this.Year = this.FindControl<ComboBox>("Year");
            this.Quarter = this.FindControl<ComboBox>("Quarter");

            this.Year2 = this.FindControl<ComboBox>("Year2");
            this.Quarter2 = this.FindControl<ComboBox>("Quarter2");

            this.startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
