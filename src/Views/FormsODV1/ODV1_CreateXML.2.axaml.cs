using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Input;
using Avalonia.Data;
using Avalonia.Markup;
using Avalonia.Interactivity;
using Microsoft.EntityFrameworkCore;
using PU.Views.FormsODV1;
using DevExpress.XtraPrinting;
using Avalonia.Styling;

namespace PU.Views.FormsODV1
{
    public partial class ODV1_CreateXML : Avalonia.Controls.Window
    {
        public ODV1_CreateXML()
        {
            InitializeComponent();

#if DEBUG
            this.AttachDevTools();
#endif
            new ODV1_CreateXMLVM(this);
        }
    }
}
