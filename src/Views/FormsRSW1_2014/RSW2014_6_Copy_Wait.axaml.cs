/*
 * Window with a progress bar and a button, which are fetched by name into fields after the layout
 * is built.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Platform;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_6_Copy_Wait : Window
    {
        internal ProgressBar radProgressBar1;
        internal Button radButton1;

        public RSW2014_6_Copy_Wait()
        {
            InitializeComponent(true);
        }

        /// <summary>
        /// The named lookups run after BuildLayout so that the controls can be found.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                BuildLayout();
            }
            radProgressBar1 = this.FindControl<ProgressBar>("radProgressBar1");
            radButton1 = this.FindControl<Button>("radButton1");
        }
    }
}
