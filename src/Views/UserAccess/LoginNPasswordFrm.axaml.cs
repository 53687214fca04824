/*
 * Loads the window's XAML, looks up the password box and the two buttons by name, then passes the
 * window itself to a new LoginNPasswordViewModel as its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia;
using Avalonia.Platform;
using Avalonia.Controls.Primitives;

namespace PU.Views.UserAccess
{
    public class LoginNPasswordFrm : Window
    {
        internal TextBox password;
        internal Button EnterApp;
        internal Button CloseApp;

        public LoginNPasswordFrm()
        {
            InitializeComponent();
            // The controls are already found above, so the fields are set before the view model
            // receives the window.
            DataContext = new LoginNPasswordViewModel(this);
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            password = this.FindControl<TextBox>(nameof(password));
            EnterApp = this.FindControl<Button>(nameof(EnterApp));
            CloseApp = this.FindControl<Button>(nameof(CloseApp));
        }
    }
}
