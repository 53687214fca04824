/*
 * Defines a fixed-size Avalonia window that loads its XAML layout and then binds to a view model
 * holding this window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsEFS
{
    public class EFS_CreateXml : Window
    {
        public EFS_CreateXml()
        {
            InitializeComponent();

            CanResize = false;
            // The view model is created after the XAML loads, so the window's controls already
            // exist when it receives the window.
            DataContext = new EFS_CreateXmlViewModel(this);

        }
        public void InitializeComponent(bool loadXaml = true)

        {

            if (loadXaml)

            {

                AvaloniaXamlLoader.Load(this);

            }

        }

    }
}
