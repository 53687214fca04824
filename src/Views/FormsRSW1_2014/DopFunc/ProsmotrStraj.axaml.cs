/*
 * Partial Avalonia window that looks up its named combo boxes and start button after the layout is
 * built and stores them in fields.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class ProsmotrStaj : Window
    {
        /// <summary>
        /// These fields stay null until InitializeComponent runs, and each is matched by the exact
        /// name string used in the lookup.
        /// </summary>
        internal ComboBox copyRangeDDL;
        internal ComboBox copyRangeDDL2;
        internal ComboBox Year;
        internal ComboBox Quarter;
        internal ComboBox Year2;
        internal ComboBox Quarter2;
        internal Button startBtn;

        /// <summary>
        /// Passing false skips building the layout (BuildLayout), so these lookups return null unless the controls
        /// already exist.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                BuildLayout();
            }
            copyRangeDDL = this.FindControl<ComboBox>("copyRangeDDL");
            copyRangeDDL2 = this.FindControl<ComboBox>("copyRangeDDL2");
            Year = this.FindControl<ComboBox>("Year");
            Quarter = this.FindControl<ComboBox>("Quarter");
            Year2 = this.FindControl<ComboBox>("Year2");
            Quarter2 = this.FindControl<ComboBox>("Quarter2");
            startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
