using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using PU.Models;
using Avalonia.Threading;
using Avalonia.Automation.Provider;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_FillStaff : Window
    {
    }    
}
