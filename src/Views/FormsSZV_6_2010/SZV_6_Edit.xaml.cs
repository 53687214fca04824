/*
 * Code-behind for an Avalonia window that loads its XAML layout and closes itself when Escape is
 * pressed.
 */
namespace PU.Views.FormsSZV_6_2010
{
    public partial class SZV_6_Edit : Avalonia.Controls.Window
    {
        public PU.ViewModels.SZV_6_EditViewModel vm { get; set; }

        public SZV_6_Edit()
        {
            InitializeComponent();
            KeyDown += OnKeyDown;
        }
        public void OnKeyDown(object sender, Avalonia.Input.KeyEventArgs e)
        {
            if (e.Key == Avalonia.Input.Key.Escape)
            {
                this.Close();
                // Marks the key as handled so the Escape press is not routed further.
                e.Handled = true;
            }
        }
        private void InitializeComponent()
        {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
        private static System.Action<object> bob;

        public  void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
