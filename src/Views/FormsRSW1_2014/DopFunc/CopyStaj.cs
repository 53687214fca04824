using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.Models;
using Avalonia.Markup.Xaml;
using Avalonia;
using static Avalonia.Controls.Button;
using static Avalonia.Controls.Window;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace PU.Views.FormsRSW1_2014.DopFunc {
    public partial class CopyStaj : Window {
        public CopyStaj()
        {
            InitializeComponent(true);
            // The layout names none of its controls: in order, the scope, the type of data, the
            // year and period, the corrective period; then the three source choices and «Начать».
            var combos = Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(this).OfType<ComboBox>().ToList();
            var radios = Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(this).OfType<RadioButton>().ToList();
            RSW2014_DopFunc.FillScope(combos[0]);
            RSW2014_DopFunc.FillTypeInfo(combos[1], true);
            RSW2014_DopFunc.FillPeriods(combos[2], combos[3]);
            var korr = PU.Classes.Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year).ToList();
            combos[4].ItemsSource = korr.Select(x => x.Kvartal + " / " + x.Year).ToList();
            Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(this).OfType<Button>().First(x => x.Content as string == "Начать").Click += (s, e) =>
            {
                var p = RSW2014_DopFunc.Period(combos[2], combos[3]);
                if (p == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
                int source = radios.FindIndex(x => x.IsChecked == true);
                var k = combos[4].SelectedIndex >= 0 ? korr[combos[4].SelectedIndex] : null;
                int n = RSW2014_DopFunc.CopyStaj(RSW2014_DopFunc.Staff(combos[0].SelectedIndex), RSW2014_DopFunc.TypeInfoID(combos[1], true), p.Year, p.Kvartal, source, k);
                RSW2014_DopFunc.Message(this, "Записи о стаже скопированы в формы: " + n);
            };
        }
        /// <summary>
        /// Passing false skips building the layout (InitializeLayout), leaving the window with no controls.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true) {
            if (loadXaml) {
                InitializeLayout();
            }
        }
    }
}
