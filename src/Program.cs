/*
 * Starts the Avalonia desktop app, which runs until its main window closes. It detects the
 * platform, adds ReactiveUI and an embedded Inter font as fallback, turns on D-Bus menus and
 * multi-touch under X11, and logs to trace.
 */
using System;
using Avalonia;
using Avalonia.ReactiveUI;
using Avalonia.Media;
using Avalonia.X11;



namespace PU
{
    class Program
    {

        [STAThread]
        public static void Main(string[] args) 
            => BuildAvaloniaApp()
            .StartWithClassicDesktopLifetime(args);

        /// <summary>
        /// The app is configured in its own public static method so that Main and Avalonia's
        /// design-time previewer can build it the same way.
        /// </summary>
        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>()
                .UsePlatformDetect()
                .UseReactiveUI()
                .With(new FontManagerOptions
                {
                    FontFallbacks = new[] { new FontFallback { FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter") } }
                })
                .With(new X11PlatformOptions
                {
                    UseDBusMenu = true,
                    EnableMultiTouch = true,
                })
                 .LogToTrace();


    }
}
