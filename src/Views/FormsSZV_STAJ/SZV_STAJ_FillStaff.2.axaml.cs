using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using PU.Models;
using Avalonia.Threading;
using ExcelDataReader;
using PU.Templates;
using PU.ModalWindows;
using PU.Templates.Automation;
using Avalonia.Automation.Provider;
using System.Data.SqlClient;
using PU.Views.FormsAUP;
using System.Diagnostics.Eventing.Reader;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_FillStaff : Window
    {
    }    
}
