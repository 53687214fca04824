/*
 * Builds a window whose layout comes from code, then creates a StaffPrintViewModel from the
 * constructor's staff ids, action and parent-form values and binds it as the DataContext. Pressing
 * Escape closes the window, and closing it disposes the view model.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System.Collections.Generic;

namespace PU.Views
{
    public partial class StaffPrint : Window
    {
        public StaffPrintViewModel vm { get; set; }

        public StaffPrint()
        {
            // This call resolves to the private parameterless overload, which C# prefers over
            // InitializeComponent(bool) because that one would need its optional argument filled.
            InitializeComponent();
            // With no arguments, the window starts with staff id 0, no id lists and action
            // "staff".
            Init(0, null, null, "staff", "");

        }

        public StaffPrint(long currentStaffId, List<long> staffList_checked, List<long> staffList_current, string action, string formParent)
        {
            InitializeComponent();
            Init(currentStaffId, staffList_checked, staffList_current, action, formParent);
        }

        void OnKeyDown(object sender, Avalonia.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                // Marking the key as handled stops Escape from travelling further.
                e.Handled = true;
            }
        }

        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The null check is there because vm has a public setter and could have been cleared.
            if (vm != null) vm.Dispose();
        }

        /// <summary>
        /// The window has no XAML: its layout is built in code by Populate (StaffPrint.xaml.cs).
        /// </summary>
        private void InitializeComponent()
        {
            Populate(null, this);
        }

        private void Init(long currentStaffId, List<long> staffList_checked, List<long> staffList_current, string action, string formParent)
        {
            // The view model also receives this window.
            vm = new StaffPrintViewModel(this, currentStaffId, staffList_checked, staffList_current, action, formParent);
            DataContext = vm;
            // Handlers are attached once, because Init is called only from the constructors.
            KeyDown += OnKeyDown;
            Closing += OnClosing;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
