/*
 * Declares an Avalonia window that only builds its controls when it is constructed and has no
 * behaviour of its own.
 */
using Avalonia.Controls;
using Avalonia;
using Avalonia.Interactivity;
using System.Reactive.Subjects;
using PU.Models;
using ReactiveUI;
using MimeKit;
using System.Reactive;
using DbfDataReader;
using PU.Services;
using PU.Views;
using PU.Views.Utils;
using PU.Reports;
using Avalonia.Controls.Shapes;
using PU.Views.ReportsRegional;
using Avalonia.Layout;
using MuPDFCore;
using Avalonia.Data.Converters;
using DevExpress.XtraPrinting;
using System.Reactive.Disposables;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_CreateSZVKORR : Window
    {
        public SZV_STAJ_CreateSZVKORR()
        {
            // Builds the window's controls, so any code that reads or changes them must run after
            // this call.
            this.InitializeComponent();
        }
    }
}
