/*
 * Code-behind for an Avalonia window whose constructor loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsADW_3
{
    public partial class FormsADW3_List : Window
    { 
        #region Инициализация
        public FormsADW3_List()
        {
            AvaloniaXamlLoader.Load(this);
        }
        #endregion
    }
}
