using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using PU.Services;
using PU.Models;
using ReactiveUI.Legacy;
using PU.Views.FormsDSW3.Report;
using Avalonia.Interactivity;
using PU.Converters;
using System;
using Object = System.Object;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_List : Window
    {
        /// <summary>
        /// Builds the controls from DSW3_List.axaml, whose x:Class names this type.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
