using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using Avalonia.Input;

namespace PU.Views.FormsRSW2_2014
{
    public partial class RSW2_2014_List : Window
    {

    }
}
