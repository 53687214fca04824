using System.Linq;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Themes.Fluent;

[assembly: AvaloniaTestApplication(typeof(PU.Tests.TestApp))]
// The program keeps its state in statics (Options, FormsOptions, the settings file), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PU.Tests
{
    /// <summary>Headless Avalonia for the tests that open a window.</summary>
    public static class TestApp
    {
        public static AppBuilder BuildAvaloniaApp() =>
            AppBuilder.Configure<Application>().UseSkia()
                .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

        /// <summary>Gives the windows the program's own application styles (App.axaml: the Fluent and grid themes, read-only grids).</summary>
        public static void ProgramStyles()
        {
            if (Application.Current.Styles.OfType<FluentTheme>().Any()) return;
            var app = new App();
            app.Initialize();
            foreach (var style in app.Styles.ToList()) { app.Styles.Remove(style); Application.Current.Styles.Add(style); }
        }
    }
}
