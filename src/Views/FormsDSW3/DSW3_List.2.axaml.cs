using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using PU.Helper;
using PU.Services;
using PU.ViewModels.FormsDSW3;
using PU.Models;
using PU.RModel;
using PU.RModel.Helpers;
using ReactiveUI.Legacy;
using PU.Views.FormsDSW3.Report;
using Avalonia.Interactivity;
using PU.Converters;
using DevExpress.XtraReports.UI;
using System;
using DevExpress.XtraPrinting;
using Object = System.Object;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_List : Window
    {
    }
}
