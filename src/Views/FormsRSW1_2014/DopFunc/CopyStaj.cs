using PU.RepClasses;
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.Models;
using Avalonia.Markup.Xaml;
using Avalonia;
using static Avalonia.Controls.Button;
using static Avalonia.Controls.Window;
using PU.Windows;
using Microsoft.EntityFrameworkCore;

namespace PU.Views.FormsRSW1_2014.DopFunc {
    public partial class CopyStaj : Window {
        public CopyStaj() { InitializeComponent(true); }
        /// <summary>
        /// Passing false skips loading the markup, leaving the window with no layout or controls.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true) {
            if (loadXaml) {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
