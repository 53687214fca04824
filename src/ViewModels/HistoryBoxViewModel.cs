/*
 * Loads history.txt from the application's base directory into a bindable text property for a
 * history window. It substitutes a fixed message when the file is absent or empty. The constructor
 * stores the window, creates a dialog service and loads the text at once. Any failure is logged
 * rather than thrown.
 */
using Avalonia.Controls;
using PU.Services;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace PU.ViewModels
{
    public class HistoryBoxViewModel : ViewModelBase
    {
        #region Class_members
        private IDialogService? _dialogService;
        private Window? _mainWindow;
        private string? _history;
        #endregion

        /// <summary>
        /// A settable callback that the view can assign. Nothing in this class invokes it.
        /// </summary>
        public Action? CloseAction { get; set; }

        Logging log = new Logging();

        public HistoryBoxViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Start_Form();
            }
            catch (Exception ex)
            {
                // Start_Form catches its own exceptions, so this handler only sees failures in the
                // steps before it, such as creating the dialog service.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public void Start_Form()
        {
            try
            {
                // The full path is built from the executable's base directory, not the current
                // working directory.
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "history.txt")))
                {
                    history = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "history.txt"), Encoding.UTF8); ;
                }
                else
                {
                    history = "Файл \"history.txt\" не найден в каталоге с программой.";
                }
                // This check runs after both branches, but only an existing empty file can reach
                // it, because the not-found message is never empty. If reading throws, history
                // keeps its prior value.
                if (String.IsNullOrEmpty(history))
                {
                    history = "Файл \"history.txt\" найден, он пустой.";
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod()?.Name + "_" + ex.Message);
            }
        }

        #region Properties
        public string? history
        {
            get => _history;
            set
            {
                _history = value;
                OnPropertyChanged(nameof(history));
            }
        }
        #endregion
    }
}
