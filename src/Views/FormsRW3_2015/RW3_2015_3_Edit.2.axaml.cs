using Avalonia;
using Avalonia.Controls;

//Окно добавления/редактирования информации о суммах перерасчета взносов

namespace PU.Views.FormsRW3_2015
{
    public partial class RW3_2015_3_Edit : Window
    {
        public RW3_2015_3_Edit()
        {
            // Loads the AXAML markup; its bindings resolve against the DataContext.
            InitializeComponent();
        }
    }
}
