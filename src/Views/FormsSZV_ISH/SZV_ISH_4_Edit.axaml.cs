/*
 * Sets up a window that builds its layout, then binds to an SZV_ISH_4_EditViewModel created with a
 * reference to this window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System.Reactive;

namespace PU.Views.FormsSZV_ISH
{
    public partial class SZV_ISH_4_Edit : Window
    {
#nullable enable
        public SZV_ISH_4_Edit()
        {
            InitializeComponent();
            // The view model gets this window after the layout is built.
            DataContext = new SZV_ISH_4_EditViewModel(this);
        }

        /// <summary>
        /// Passing false skips BuildLayout entirely.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                BuildLayout();
            }
        }
    }
}
