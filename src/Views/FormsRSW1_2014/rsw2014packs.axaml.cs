/*
 * Avalonia window code-behind that loads its XAML markup, then binds a view model constructed with
 * this window.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;
using System.IO.Compression;


namespace PU.Views.FormsRSW1_2014
{
    public partial class rsw2014packs : Window
    {
        public rsw2014packs()
        {
            InitializeComponent();

            // Assigned after the markup loads, so the view model gets the finished window.
            this.DataContext = new rsw2014packsViewModel(this);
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
