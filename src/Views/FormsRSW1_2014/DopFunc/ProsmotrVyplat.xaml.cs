using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.Data.SQLite;
using PU.Models;
using PU.Models.Services;
using Avalonia.Controls.Shapes;
using PU.Classes;
using PU.VM;
using ReactiveUI;
using Avalonia.Data;
using PU.Services;
using Avalonia.Media;
using DevExpress.XtraPrinting;
using testPU;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using SysIO = System.IO;
using Application = Avalonia.Application;
using PU.Views.Errors;
using Avalonia.Remote.Protocol;
using Avalonia.Input;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class ProsmotrVyplat : Window
    {
        /// <summary>
        /// Filled by name lookup in InitializeComponent; a field stays null if the XAML lacks that
        /// exact name.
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
            // XAML must load first because FindControl searches the loaded tree; passing false
            // leaves the control fields null.
            this.InitializeComponent(true);
        }

        /// <summary>
        /// Инициализация
        /// </summary>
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
