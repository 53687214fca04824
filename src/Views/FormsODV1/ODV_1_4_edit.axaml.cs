/*
 * Builds the window and binds a view model that receives the window and can close it.
 */
using PU.ViewModels;
using Avalonia.Controls;

namespace PU.Views.FormsODV1
{
    public partial class ODV_1_4_edit : Window
    {
        public ODV_1_4_edit()
        {
            InitializeComponent();
            var model = new ODV_1_4_editViewModel(this);
            DataContext = model;
            // A close action already set by the view model's constructor is kept rather than
            // replaced.
            if (model.CloseAction == null)
            {
                model.CloseAction = Close;
            }
        }
    }
}
