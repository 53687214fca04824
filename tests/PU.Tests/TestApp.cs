using Avalonia;
using Avalonia.Headless;

[assembly: AvaloniaTestApplication(typeof(PU.Tests.TestApp))]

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
