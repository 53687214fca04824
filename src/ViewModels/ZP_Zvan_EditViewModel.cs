/*
 * View model for an edit form with a step value and a text field, each paired with a colour string
 * the view can bind to. The save command runs validation, which sets the colour of each invalid
 * field to "Red"; the true/false result is discarded, and the shown save handler does nothing
 * else. Exceptions in the constructor and the save handler are caught and logged as class name,
 * method name and message.
 */
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.IO;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class ZP_Zvan_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// Starts at 0, which passes validation until a negative value is assigned.
        /// </summary>
        private int _stepDDL;
        private string _stepDDLColor = "Gray";
        private string _zvanTextBox;
        private string _zvanTextBoxColor = "Gray";
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public Action CloseAction { get; set; }
        public ZP_Zvan_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                // Each execution of the command calls SaveBtn_Click.
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);

            }
            catch (Exception ex)
            { log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        private void SaveBtn_Click()
        {
            try
            {
                validation();
            }
            catch (Exception ex)
            { log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        private bool validation()
        {
            // Both checks always run, so both fields can turn red in one pass.
            bool ret = true;
            // A negative value such as -1 fails the check.
            if (stepDDL < 0) { stepDDLColor = "Red"; ret = false; }
            // Null, empty and whitespace-only text all fail; the ?. lets Trim be skipped on null.
            if (String.IsNullOrEmpty(zvanTextBox?.Trim())) { zvanTextBoxColor = "Red"; ret = false; }
            return ret;
        }
        /// <summary>
        /// Each of these setters raises a change notification on every assignment, even when the
        /// value is unchanged, so bound views refresh.
        /// </summary>
        public string stepDDLColor
        {
            get => _stepDDLColor;
            set
            {
                _stepDDLColor = value;
                OnPropertyChanged(nameof(stepDDLColor));
            }
        }
        public int stepDDL
        {
            get => _stepDDL;
            set
            {
                _stepDDL = value;
                OnPropertyChanged(nameof(stepDDL));
            }
        }
        public string zvanTextBox
        {
            get => _zvanTextBox;
            set
            {
                _zvanTextBox = value;
                OnPropertyChanged(nameof(zvanTextBox));
            }
        }
        public string zvanTextBoxColor
        {
            get => _zvanTextBoxColor;
            set
            {
                _zvanTextBoxColor = value;
                OnPropertyChanged(nameof(zvanTextBoxColor));
            }
        }
    }
}
