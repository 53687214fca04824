/*
 * Window for editing an SZV-6-4 form, with its layout loaded from XAML when it is constructed.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;

namespace PU.Views.FormsSZV_6_4_2013
{
    /// <summary>Editor of an SZV-6-4 form; DialogService sets its SZV_6_4_EditViewModel.</summary>
    public partial class SZV_6_4_Edit : Window
    {
        public SZV_6_4_Edit()
        {
            InitializeComponent();
            // KeyDown bubbles up to the window, so Escape closes it from any focused child unless
            // that child marks the key as handled.
            KeyDown += (s, e) => { if (e.Key == Key.Escape) Close(); };
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }
}
