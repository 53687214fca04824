/*
 * Code-behind for a window whose constructor only loads its markup; no data context or event
 * handlers are set here.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels.FormsRSW2_2014;
using PU.Views.Helper;
using ReactiveUI;
using System.Reactive.Linq;
using TestApp.Views.Helper;

namespace PU.Views.FormsRSW2_2014
{
    public partial class CreateXmlPack_RSW2_2014 : Window
    {
        public CreateXmlPack_RSW2_2014()
        {
            this.InitializeComponent();
        }

    }
}
