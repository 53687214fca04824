/*
 * Loads the XAML layout of the partial Avalonia window SZV_M_CreateXmlPack.
 */
using System.IO.Compression;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Avalonia.Interactivity;
using PU.DataReports;
using PU.DBMethods;
using PU.Functions;
using PU.Models;
using PU.Views.FormsSZVM_2016.Report;
using ReactiveUI;
using Ionic.Zip;
using MessageBox = PU.Windows.MessageBox;
using PU.Functions.Behaviors;
using PU.Functions.SZVM_2016;
using DevExpress.Printing.Core;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_CreateXmlPack : Window
    {
        /// <summary>
        /// The window's named controls become available only after this load runs.
        /// </summary>
        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }
}
