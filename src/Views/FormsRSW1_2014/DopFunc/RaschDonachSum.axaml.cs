/*
 * Loads the window's markup and binds its year, quarter and range combo boxes and start button to
 * fields by control name.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using MailKit.Search;
using MailKit.Security;
using MimeKit;
using MimeKit.Utils;
using MailKit;
using Avalonia;
using Avalonia.Media;
using Microsoft.EntityFrameworkCore;
using System.Reactive;
using MimeKit.IO;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class RaschDonachSum : Window
    {
        internal Avalonia.Controls.ComboBox copyRangeDDL2, Year, Quarter, Year2, Quarter2;
        internal Button startBtn;

        /// <summary>
        /// With false, markup loading is skipped and controls are found among those the window
        /// already holds; an unfound name leaves its field null.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            copyRangeDDL2 = this.FindControl<ComboBox>("copyRangeDDL2");
            Year = this.FindControl<ComboBox>("Year");
            Quarter = this.FindControl<ComboBox>("Quarter");

            Year2 = this.FindControl<ComboBox>("Year2");
            Quarter2 = this.FindControl<ComboBox>("Quarter2");
            startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
