/*
 * Sets up a fixed-size, borderless login window that stays out of the taskbar, binds it to a
 * LoginFrmViewModel and moves focus to the password box once it has opened. The close button shuts
 * down the desktop application instead of just closing this window.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using PU.ViewModels;
using System;

namespace PU.Views.UserAccess
{
    public partial class LoginFrm : Window
    {
        internal TextBox password;
        internal Button EnterApp;
        internal Button CloseApp;

        public LoginFrm()
        {
            InitializeComponent();
            this.Opened += OnOpened;
            this.CanResize = false;
            this.ShowInTaskbar = false;
            this.WindowState = WindowState.Normal;
            this.SystemDecorations = SystemDecorations.None;
            this.FindControl<Button>("CloseApp").Click += CloseAppEvent;
            var vm = new LoginFrmViewModel(this);
            this.DataContext = vm;

            // A CloseAction already set by the view model is kept; only a missing one falls back
            // to closing this window.
            if (vm.CloseAction == null)
            {
                vm.CloseAction = this.Close;
            }
        }

        private async void OnOpened(object sender, EventArgs e)
        {
            // This needs to be deferred until after the window opened. Doing it in the constructor is too early and will cause the wiindow to hang.
            await Dispatcher.UIThread.InvokeAsync(() => { password.Focus(); }, DispatcherPriority.Normal);
        }

        private void CloseAppEvent(object sender, RoutedEventArgs e)
        {
            // Under any other application lifetime the click does nothing.
            if (Avalonia.Application.Current.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime appLifetime)
            {
                appLifetime.MainWindow = null;
                appLifetime.Shutdown();
            }
        }

        /// <summary>
        /// Passing false skips BuildLayout, so the lookups below find controls only if a layout
        /// already exists.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            // The layout is built in C# (LoginFrm.cs).
            if (loadXaml)
                BuildLayout();
            password = this.FindControl<TextBox>("password"); 
            EnterApp = this.FindControl<Button>("EnterApp"); 
            CloseApp = this.FindControl<Button>("CloseApp");
        }
    }
}
