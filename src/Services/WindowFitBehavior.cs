/*
 * Keeps every window inside the working area of one monitor. Register hooks the IsVisible change
 * of all windows once. The first time a window is shown, it is recorded in a weak table and its
 * Opened and Closed events are subscribed. FitToScreen then runs on every show without moving the
 * window, again on Opened with repositioning, and once more at background priority after layout.
 * It clamps Min, Max and explicit sizes to the working area in device-independent pixels, switches
 * overflowing content-sized windows to a fixed size, and moves the window back inside the area in
 * physical pixels.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;

namespace PU.Services;

/// <summary>
/// Глобальное поведение окон: ограничивает размер в пределах рабочей области текущего монитора.
/// Подписка через AvaloniaObject.AddClassHandler — отрабатывает для всех окон, создаваемых
/// в любом виде.
///
/// На 0.10.11 Window.MaxWidth/MaxHeight/MinWidth/MinHeight = double.PositiveInfinity
/// (не "безразмерный" null), поэтому проверяем IsInfinity вместо "== null".
/// </summary>
public static class WindowFitBehavior
{
    // ConditionalWeakTable, а не явная ссылка — при закрытии окна запись GC-ится,
    // нет риска утечки памяти.
    private static readonly ConditionalWeakTable<Window, object> HookedWindows = new();

    // Начальные оценки chrome (рамка+заголовок) в DIP. Точные значения подтянутся
    // из реального FrameSize при OnWindowOpened.
    private const double FallbackChromeWidthDip  = 16;
    /// <summary>
    /// These fallbacks apply until FrameSize and ClientSize are known. FitToScreen replaces them
    /// with the measured difference between frame and client when that difference lies in a
    /// plausible range.
    /// </summary>
    private const double FallbackChromeHeightDip = 40;

    // Запас по краям в DIP — чтобы окно не упиралось вплотную в панели ОС.
    private const double SafetyMarginDip = 12;

    // Минимально допустимые размеры — защита от вырожденного случая, когда
    // окно ужимается под маленький монитор, и в итоге получается
    // нечитаемая каша.
    private const double MinAllowedWidthDip  = 320;
    /// <summary>
    /// Floors for the computed allowed size: on a screen smaller than these, a window can still be
    /// larger than the working area.
    /// </summary>
    private const double MinAllowedHeightDip = 220;

    /// <summary>
    /// Stops Register from adding the class handler more than once.
    /// </summary>
    private static bool _registered;

    public static void Register()
    {
        if (_registered) return;
        _registered = true;

        // The class handler fires for every Window instance, however it is created.
        AvaloniaObjectExtensions.AddClassHandler<Window>(
            Window.IsVisibleProperty.Changed,
            OnWindowIsVisibleChanged
        );
    }

    private static void OnWindowIsVisibleChanged(Window window, AvaloniaPropertyChangedEventArgs e)
    {
        // Only a change to visible matters; hiding a window does nothing here.
        if (e.NewValue is not true) return;

        // The table keeps handlers from being attached again when a window is shown and hidden
        // repeatedly.
        if (!HookedWindows.TryGetValue(window, out _))
        {
            HookedWindows.Add(window, new object());
            window.Opened += OnWindowOpened;
            window.Closed += OnWindowClosed;
        }

        // Before Opened the position may not be final, so only sizes are clamped on this call.
        FitToScreen(window, allowReposition: false);
    }

    private static void OnWindowOpened(object? sender, EventArgs e)
    {
        if (sender is not Window window) return;

        FitToScreen(window, allowReposition: true);

        // Отложенное уточнение
        Dispatcher.UIThread.Post(() =>
        {
            // Runs after pending layout work, when FrameSize and ClientSize reflect the real
            // window. It is skipped if the window was hidden in the meantime.
            if (window.IsVisible)
                FitToScreen(window, allowReposition: true);
        }, DispatcherPriority.Background);
    }

    private static void OnWindowClosed(object? sender, EventArgs e)
    {
        if (sender is not Window window) return;
        // Detaches both handlers. The weak table entry goes away once the window itself is
        // collected.
        window.Opened -= OnWindowOpened;
        window.Closed -= OnWindowClosed;
    }

    private static Screen? ResolveScreen(Window window)
    {
        var screens = window.Screens;
        if (screens == null) return null;

        Screen? screen = null;
        // An owned window goes to its owner's monitor first, then to the monitor under its own
        // position, then to the primary one. The result is null only when Screens is unavailable
        // or nothing matches.
        if (window.Owner is Window owner)
            screen = screens.ScreenFromPoint(owner.Position);

        // Fallback: экран по текущей позиции окна
        screen ??= screens.ScreenFromPoint(window.Position);

        // Последний fallback — главный монитор
        screen ??= screens.Primary;

        return screen;
    }

    private static void FitToScreen(Window window, bool allowReposition)
    {
        try
        {
            // Развёрнутые и полноэкранные окна трогать не надо.
            if (window.WindowState == WindowState.Maximized ||
                window.WindowState == WindowState.FullScreen)
                return;

            var screen = ResolveScreen(window);
            if (screen == null) return;

            var wa = screen.WorkingArea;
            if (wa.Width <= 0 || wa.Height <= 0) return;

            // The working area is in physical pixels, and dividing by the scaling gives DIPs; for
            // example, 1920 px at 1.5 is 1280 DIP. Window scaling is used first, then the
            // screen's, then 1.
            var scale = window.DesktopScaling;
            var scaling = scale > 0
                ? scale
                : (screen.Scaling > 0 ? screen.Scaling : 1.0);

            var waWidthDip  = wa.Width  / scaling;
            var waHeightDip = wa.Height / scaling;

            double chromeW = FallbackChromeWidthDip;
            double chromeH = FallbackChromeHeightDip;
            // Measured chrome replaces the fallbacks only within bounds: a width difference of 0
            // to 99 and a height difference of 1 to 119.
            if (window is { FrameSize: not null, ClientSize.Width: > 0, ClientSize.Height: > 0 })
            {
                var dw = window.FrameSize.Value.Width  - window.ClientSize.Width;
                var dh = window.FrameSize.Value.Height - window.ClientSize.Height;
                if (dw >= 0 && dw < 100) chromeW = Math.Max(dw, 0);
                if (dh > 0 && dh < 120) chromeH = dh;
            }

            // For a 1280 by 680 DIP area with fallback chrome, the allowed size is
            // floor(1280-16-12) = 1252 wide and floor(680-40-12) = 628 high. The Max keeps the
            // result at least 320 by 220.
            var allowedWidth  = Math.Max(MinAllowedWidthDip,  Math.Floor(waWidthDip  - chromeW - SafetyMarginDip));
            var allowedHeight = Math.Max(MinAllowedHeightDip, Math.Floor(waHeightDip - chromeH - SafetyMarginDip));

            var sizeChanged = false;

            // 1) Если окно просит min больше допустимого — клиппим min
            if (!double.IsNaN(window.MinWidth) && window.MinWidth > allowedWidth)
            {
                // A minimum above the allowed size would stop the window from shrinking to it, so
                // the minimum is lowered to the allowed value.
                window.MinWidth = allowedWidth;
                sizeChanged = true;
            }
            if (!double.IsNaN(window.MinHeight) && window.MinHeight > allowedHeight)
            {
                window.MinHeight = allowedHeight;
                sizeChanged = true;
            }

            // 2) Для content-sized окон движок 0.10.11 сам зашивает ширину по контенту
            //    и через Max* клиппит. Ставим MaxWidth/MaxHeight = allowed* (только если
            //    не больше него) — engine прижмёт окно к границе.
            var hasContentWidth  = window.SizeToContent is SizeToContent.WidthAndHeight or SizeToContent.Width;
            var hasContentHeight = window.SizeToContent is SizeToContent.WidthAndHeight or SizeToContent.Height;

            if (hasContentWidth)
            {
                if (double.IsInfinity(window.MaxWidth) || window.MaxWidth > allowedWidth)
                    window.MaxWidth = allowedWidth;
                // This runs only on the repositioning passes, when ClientSize reflects the
                // content. If the content is wider than allowed, with 1 DIP tolerance for
                // rounding, width sizing is dropped, height sizing is kept if it was on, and a
                // fixed Width is set.
                if (allowReposition && window.ClientSize.Width > allowedWidth + 1)
                {
                    var newMode = hasContentHeight ? SizeToContent.Height : SizeToContent.Manual;
                    window.SizeToContent = newMode;
                    window.Width = allowedWidth;
                    sizeChanged = true;
                }
            }
            else if (!double.IsNaN(window.Width) && window.Width > allowedWidth)
            {
                window.Width = allowedWidth;
                sizeChanged = true;
            }

            if (hasContentHeight)
            {
                if (double.IsInfinity(window.MaxHeight) || window.MaxHeight > allowedHeight)
                    window.MaxHeight = allowedHeight;
                if (allowReposition && window.ClientSize.Height > allowedHeight + 1)
                {
                    // Width sizing is kept only if it is still on. If the width branch above
                    // already switched WidthAndHeight to Height, this step turns it to Manual.
                    var newMode = window.SizeToContent is SizeToContent.WidthAndHeight or SizeToContent.Width
                        ? SizeToContent.Width
                        : SizeToContent.Manual;
                    window.SizeToContent = newMode;
                    window.Height = allowedHeight;
                    sizeChanged = true;
                }
            }
            else if (!double.IsNaN(window.Height) && window.Height > allowedHeight)
            {
                window.Height = allowedHeight;
                sizeChanged = true;
            }

            // 3) Если размер урезали — даём пользователю менять размер окна
            if (sizeChanged && !window.CanResize)
                window.CanResize = true;

            // Moving the window is left to the Opened passes, when the position is meaningful.
            if (!allowReposition) return;

            // 4) Позиция — фактический размер окна в DIP
            double winWidthDip;
            // The visible size in DIP is the measured client size, else the explicit Width, else
            // the allowed width. It is never more than the allowed width.
            if (window.ClientSize.Width > 0)
                winWidthDip = Math.Min(window.ClientSize.Width, allowedWidth);
            else if (!double.IsNaN(window.Width))
                winWidthDip = Math.Min(window.Width, allowedWidth);
            else
                winWidthDip = allowedWidth;

            double winHeightDip;
            if (window.ClientSize.Height > 0)
                winHeightDip = Math.Min(window.ClientSize.Height, allowedHeight);
            else if (!double.IsNaN(window.Height))
                winHeightDip = Math.Min(window.Height, allowedHeight);
            else
                winHeightDip = allowedHeight;

            // Chrome is added back and the total is scaled to pixels so it can be compared with
            // the working area; for example, (1252+16)*1.5 = 1902 px.
            var winWidthPx  = (int)Math.Ceiling((winWidthDip  + chromeW) * scaling);
            var winHeightPx = (int)Math.Ceiling((winHeightDip + chromeH) * scaling);

            var waLeft   = wa.X;
            var waTop    = wa.Y;
            var waRight  = wa.X + wa.Width;
            var waBottom = wa.Y + wa.Height;
            var cur      = window.Position;

            var offscreen = cur.X < waLeft
                         || cur.Y < waTop
                         || cur.X + winWidthPx  > waRight
                         || cur.Y + winHeightPx > waBottom;

            // A window whose size was not cut and which lies fully inside the area stays where it
            // is.
            if (!sizeChanged && !offscreen) return;

            int newX, newY;

            if (window.WindowStartupLocation == WindowStartupLocation.CenterScreen
                || window.WindowStartupLocation == WindowStartupLocation.CenterOwner)
            {
                // Centred windows are centred again. Max(0, …) pins a window larger than the area
                // to its left or top edge.
                newX = waLeft + Math.Max(0, (wa.Width  - winWidthPx)  / 2);
                newY = waTop  + Math.Max(0, (wa.Height - winHeightPx) / 2);
            }
            else
            {
                // Other windows move the smallest distance that brings them inside. When the
                // window is larger than the area, the upper bound falls back to the left or top
                // edge.
                var clampedX = Math.Max(waLeft, waRight  - winWidthPx);
                var clampedY = Math.Max(waTop,  waBottom - winHeightPx);

                newX = Math.Clamp(cur.X, waLeft, clampedX);
                newY = Math.Clamp(cur.Y, waTop, clampedY);
            }

            window.Position = new PixelPoint(newX, newY);
        }
        catch
        {
            // Любые ошибки поведения не должны ронять окно.
        }
    }
}
