using Avalonia.Controls;

namespace PU.Views.FormsADW_2
{
    public partial class FormsADW2_List : Window
    {
    }
}
