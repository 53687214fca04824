using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsRSW1_2014.DopFunc
{

    public partial class RSW2014_6_Copy : Window
    {
        internal ComboBox copyRangeDDL2;
        internal ComboBox copyRangeDDL3;
        internal ComboBox Year2;
        internal ComboBox Quarter2;
        internal ComboBox Year3;
        internal ComboBox Quarter3;
        internal ComboBox Quarter5;
        internal ComboBox Year4;
        internal ComboBox Quarter4;
        internal ComboBox Year6;
        internal ComboBox Quarter6;
        internal MaskedTextBox Quarter7;
        internal Button startBtn;

        public RSW2014_6_Copy()
        {
            InitializeComponent(true);
        }

        /// <summary>
        /// Loading must come first because FindControl only searches the loaded tree; a name absent
        /// from the XAML leaves its field null.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            copyRangeDDL2 = this.FindControl<ComboBox>("copyRangeDDL2");
            copyRangeDDL3 = this.FindControl<ComboBox>("copyRangeDDL3");
            Year2 = this.FindControl<ComboBox>("Year2");
            Quarter2 = this.FindControl<ComboBox>("Quarter2");
            Year3 = this.FindControl<ComboBox>("Year3");
            Quarter3 = this.FindControl<ComboBox>("Quarter3");
            Quarter5 = this.FindControl<ComboBox>("Quarter5");
            Year4 = this.FindControl<ComboBox>("Year4");
            Quarter4 = this.FindControl<ComboBox>("Quarter4");
            Year6 = this.FindControl<ComboBox>("Year6");
            Quarter6 = this.FindControl<ComboBox>("Quarter6");
            Quarter7 = this.FindControl<MaskedTextBox>("Quarter7");
            startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
