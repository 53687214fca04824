/*
 * Window that loads its XAML markup, then uses a new FeedBackViewModel that holds a reference back
 * to it as its data context.
 */
using Avalonia.Controls; 
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using PU.ViewModels;

namespace PU.Views.Service
{
    public partial class FeedBack : Window
    {
        public FeedBack()
        {
            InitializeComponent();
            DataContext = new FeedBackViewModel(this);

        }

        /// <summary>
        /// Passing false skips loading the markup entirely.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this); ;
            }
        }
    }
}
