using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.Reactive.Linq;
using static PU.Models.SHPIOnclass;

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
            this.InitializeComponent();
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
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
