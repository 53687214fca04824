/*
 * Builds a fixed-size window whose view model receives the window itself and saves its settings
 * when the window closes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Presenters;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using System.Net.Sockets;

using PU.ViewModels;
using Avalonia.Threading;
using System.Reactive;
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Drawing.Drawing2D;
using PU.Models;


namespace PU.Views.FormsPredPens
{
    public partial class PredPensZapros_CreateXML : Window
    {
        public PredPensZapros_CreateXML()
        {
            // The XAML must load before the view model is set, so bindings resolve against
            // existing controls.
            this.InitializeComponent();
            this.CanResize = false;
            this.DataContext = new PredPensZapros_CreateXMLViewModel(this);
            // If DataContext is no longer this view model type, the cast yields null and nothing
            // is saved.
            this.Closed += (s, e) =>
            {
                (this.DataContext as PredPensZapros_CreateXMLViewModel)?.Save_Settings();
            };
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
