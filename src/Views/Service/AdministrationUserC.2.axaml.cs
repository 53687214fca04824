/*
 * Avalonia user control whose constructor builds its content from the matching XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.Service {

    public partial class AdministrationUserC : UserControl {

        public AdministrationUserC() {

            AvaloniaXamlLoader.Load(this);

        }

    }

}
