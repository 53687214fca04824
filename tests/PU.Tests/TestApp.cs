using Avalonia;
using Avalonia.Headless;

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
    }
}
