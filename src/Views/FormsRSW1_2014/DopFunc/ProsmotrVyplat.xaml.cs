/*
 * Lets the user choose a staff scope, an info type, a year and quarter and an optional payer
 * category, then shows the accrued payments in a grid window. The constructor fills the combo
 * boxes through RSW2014_DopFunc and wires three click handlers. These handlers share the captured
 * local platCatID: the category dialog sets it, the "X" button clears it, and the start button
 * reads it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.Data.SQLite;
using PU.Models;
using Avalonia.Controls.Shapes;
using PU.Classes;
using ReactiveUI;
using Avalonia.Data;
using PU.Services;
using Avalonia.Media;
using SysIO = System.IO;
using System.Linq;
using Application = Avalonia.Application;
using Avalonia.Remote.Protocol;
using Avalonia.Input;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class ProsmotrVyplat : Window
    {
        /// <summary>
        /// Assigned by InitializeComponent through FindControl by name, so they stay null until it
        /// has run.
        /// </summary>
        internal ComboBox copyRangeDDL;
        internal ComboBox copyRangeDDL2;
        internal ComboBox Year;
        internal ComboBox Quarter;
        internal ComboBox Year2;
        internal ComboBox Quarter2;
        internal Button startBtn;

        public ProsmotrVyplat()
        {
            // The layout (Populate) must be built first because FindControl searches that tree; passing false
            // leaves the control fields null.
            this.InitializeComponent(true);
            RSW2014_DopFunc.FillScope(copyRangeDDL);
            RSW2014_DopFunc.FillTypeInfo(copyRangeDDL2, true);
            RSW2014_DopFunc.FillPeriods(Year, Quarter);
            RSW2014_DopFunc.FillPeriods(Year2, Quarter2);
            // The buttons and the checkbox are found by searching the logical tree, not by name.
            // includeAll is whichever CheckBox comes first, so adding another CheckBox earlier in
            // the layout changes which one is read.
            var buttons = Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(this).OfType<Button>().ToList();
            var includeAll = Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(this).OfType<CheckBox>().First();
            // Matched by its caption prefix; if no caption matches, First throws.
            var selectCat = buttons.First(x => (x.Content as string ?? "").StartsWith("По всем Категориям"));
            // A null value means no category filter.
            long? platCatID = null;
            selectCat.Click += (s, e) => new DialogService().ShowDialog_PlatCategoryFrm(this, () =>
            {
                // An ID of 0 means nothing was chosen, so the previous filter and caption stay.
                if (Transport.TrasnportID == 0) return;
                platCatID = Transport.TrasnportID;
                using var db = new pu6Entities();
                selectCat.Content = db.PlatCategory.Where(x => x.ID == platCatID).Select(x => x.Code + " " + x.Name).FirstOrDefault();
            });
            buttons.First(x => x.Content as string == "X").Click += (s, e) => { platCatID = null; selectCat.Content = "По всем Категориям плательщика... Или нажмите для выбора"; };
            startBtn.Click += (s, e) =>
            {
                var p = RSW2014_DopFunc.Period(Year, Quarter);
                if (p == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
                // IsChecked is a nullable bool; comparing with true treats null as unchecked.
                var rows = RSW2014_DopFunc.ProsmotrVyplat(RSW2014_DopFunc.Staff(copyRangeDDL.SelectedIndex), RSW2014_DopFunc.TypeInfoID(copyRangeDDL2, true), p.Year, p.Kvartal, platCatID, includeAll.IsChecked == true);
                RSW2014_DopFunc.ShowGrid(this, new GridResults.NachVznosy { Title = "Сведения о начисленных выплатах" }, rows);
            };
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                Populate(this);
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
