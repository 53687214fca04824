/*
 * Avalonia window that loads its XAML layout and sets an EFS_CopyViewModel as its DataContext,
 * passing the window itself plus the ID and TYPE values.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.FormsEFS
{
    public partial class EFS_Copy : Window
    {
        public long ID { get; set; }
        public int TYPE { get; set; }

        public EFS_Copy()
        {
            InitializeComponent();
            CanResize = false;
            // ID and TYPE still hold their defaults here, so the view model is built with 0 and 0.
            DataContext = new EFS_CopyViewModel(this, ID, TYPE);
        }

        public EFS_Copy(long id, int type)
        {
            InitializeComponent();
            ID = id;
            TYPE = type;
            // The properties are assigned first so the view model receives the caller's id and
            // type.
            DataContext = new EFS_CopyViewModel(this, ID, TYPE);
        }

        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
    }

}
