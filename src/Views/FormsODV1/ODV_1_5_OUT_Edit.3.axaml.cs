using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using DevExpress.XtraReports.UI;
using MsgBox;
using PU.Models;
using PU.Models.FormsODV1OUTDataSetTableAdapters;
using PU.Views.FormsODV1.Report;
using System.Data.Common;
using System.Reactive;

namespace PU.Views.FormsODV1
{
    public partial class ODV_1_5_OUT_Edit : Window
    {
    }
}
