/*
 * Defines an Avalonia window whose constructor only builds its content from the paired AXAML
 * markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using PU.Views.FormsPU;
using FormsDolgnostiSprav = PU.Views.FormsPU.FormsDolgnostiSprav;
using OpisOshibkiWindow = PU.Views.FormsOOSS.OpisOshibkiWindow;
using View = PU.Views.WindowGuidesPU.Profession;
using ViewSpk1SpkSpravWindow = PU.Views.WindowGuidesPU.Spk1SpkSpravWindow;

namespace PU.Views.FormsODV1
{
    public partial class ODV_1_5_OUT_Edit : Window
    {
        public ODV_1_5_OUT_Edit()
        { 
            // Builds the controls declared in the AXAML, so named controls exist only after this
            // call.
            InitializeComponent();
        }
    }
}
