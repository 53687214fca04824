using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using PU.Views;

namespace PU
{
    public class App : Avalonia.Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
            Services.WindowFitBehavior.Register();

        }

        public override void OnFrameworkInitializationCompleted()
        {
            // The program is Russian: dates and sums are typed, shown and read in its format whatever the host's locale
            // (a grid column "dd.MM.yyyy" read back under another culture swaps day and month).
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture =
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            // The template database (Base_emp/pu6_emp.db3) is made from the model and its seed script when absent.
            PU.Models.MethodsNonStatic.createEmpDB();
            // Other lifetimes get no window here.
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                
                desktop.MainWindow = new MainWindow() ;
                // Closing the main window ends the application even if other windows are still
                // open.
                desktop.ShutdownMode = ShutdownMode.OnMainWindowClose;
            }

            base.OnFrameworkInitializationCompleted();
        }
    }
}
