/*
 * Window that loads its XAML, then takes as DataContext a new edit view model that is given a
 * reference to this window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Controls.ApplicationLifetimes;

namespace PU.Views.FormsRSW1_2014.Razd_4
{
    /// <summary>
    /// Логика взаимодействия для RSW2014_4_Edit.xaml
    /// </summary>
    public partial class RSW2014_4_Edit : Window
    {
        public RSW2014_4_Edit()
        {
            InitializeComponent();

            var model = new ViewModels.FormsRSW1_2014.RSW2014_4_EditViewModel(this);
            DataContext = model;

            // Only a null CloseAction is set to this window's Close, so a model that sets its own
            // keeps it.
            if (model.CloseAction == null)
                model.CloseAction = Close;
        }


        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
