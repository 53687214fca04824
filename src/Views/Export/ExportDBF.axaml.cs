/*
 * A fixed-size Avalonia window whose layout comes from its XAML markup, which the constructor
 * loads.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using Window = Avalonia.Controls.Window;

namespace PU.Views.Export
{
    public partial class ExportDBF : Window
    {
        public ExportDBF()
        {
            this.InitializeComponent();
            // Set after loading, so it overrides any CanResize value in the markup.
            CanResize=false;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
