/*
 * Defines an Avalonia window whose code-behind only builds its content from the markup when it is
 * constructed.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using DynamicData;
using MailKit.Net.Smtp;
using MimeKit;
using PU.Models;
using PU.RModels;
using PU.Views.Forms;
using PU.Views.Fsb;

namespace PU.Views.FormsODV1
{
    /// <summary>
    /// Interaction logic for ODV_1_4_edit.xaml
    /// </summary>
    public partial class ODV_1_4_edit : Window
    {
        public ODV_1_4_edit()
        {
            // Builds the window's controls from the markup, so any code added later that uses
            // those controls must come after this call.
            this.InitializeComponent();
        }
    }
}
