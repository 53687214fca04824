/*
 * Window that loads its XAML, stores its named controls in fields and hands itself to a view model
 * used as its DataContext, letting that view model close it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRSW1_2014;
using System;

namespace PU.Views.FormsRSW1_2014
{
    /// <summary>
    /// Заполнение РСВ 1. Основная форма
    /// </summary>
    public partial class RSW2014_Filling : Window
    {
        internal ComboBox Quarter;
        internal ComboBox Year;
        internal TextBlock predBase;
        internal ComboBox CorrectionType;
        internal ComboBox TypeInfo;
        internal CheckBox GetRazd_2_4_CheckBox;
        internal ComboBox dopTariffDDL;
        internal Button startBtn;

        public RSW2014_Filling()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the control fields are already filled when the
            // view model receives the window.
            var vm = new RSW2014_FillingViewModel(this);
            DataContext = vm;

            // Keeps any close action the view model set itself; Close is only the fallback.
            if (vm.CloseAction is null)
                vm.CloseAction = new Action(Close);
        }

        /// <summary>
        /// With loadXaml false, XAML loading is skipped but the fields are still looked up by name.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            Quarter = this.FindControl<ComboBox>("Quarter");
            Year = this.FindControl<ComboBox>("Year");
            predBase = this.FindControl<TextBlock>("predBase");
            CorrectionType = this.FindControl<ComboBox>("CorrectionType");
            TypeInfo = this.FindControl<ComboBox>("TypeInfo");
            GetRazd_2_4_CheckBox = this.FindControl<CheckBox>("GetRazd_2_4_CheckBox");
            dopTariffDDL = this.FindControl<ComboBox>("dopTariffDDL");
            startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
