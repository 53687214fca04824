using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.Services;
using PU.ViewModels.FormsRW3_2015;

namespace PU.Views.FormsRW3_2015
{
    public partial class CreateXmlPack_RW3_2015 : Window
    {

    }
}
