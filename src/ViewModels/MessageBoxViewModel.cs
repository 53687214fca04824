/*
 * Drives a plain message box. The constructor sets the header and text, turns the button string
 * into one visible button set and builds the commands. Every answer is written to the static
 * MessageOptions.Canceled and MessageOptions.Choise before CloseAction runs, so the owner must
 * assign CloseAction before any button is pressed. This box holds no window and performs no
 * export; closing it is left entirely to CloseAction.
 */
using ReactiveUI;
using System;
using Avalonia;
using Avalonia.Controls;
using System.ComponentModel;
using System.Reactive;
using PU.Services;
using System.Reflection;
using PU.Classes;

namespace PU.ViewModels
{
    public class MessageBoxViewModel : ViewModelBase, INotifyPropertyChanged
    {
        Logging log
            = new Logging();
        private string _TextHeader = "";
        private string _TextMain = "";
        private IDialogService _dialogService;
        private Window _mainWindow;
        private bool _OkButton;
        private bool _YesNoButton;
        private bool _YesNoCanselButton;
        public string TypeOfButton { get; set; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> ThisClose { get; set; }
        public ReactiveCommand<Unit, Unit> YES { get; set; }
        public ReactiveCommand<Unit, Unit> NO { get; set; }
        public ReactiveCommand<Unit, Unit> YESCansel { get; set; }
        public ReactiveCommand<Unit, Unit> NOCansel { get; set; }
        public ReactiveCommand<Unit, Unit> Cansel { get; set; }       

        public MessageBoxViewModel(string title, string maintext, string TypeOfButtons)
        {
            try
            {
                TextHeader = title;
                TextMain = maintext;
                TypeOfButton = TypeOfButtons;
                _dialogService = new DialogService();
                TypeOfButton_Choise();
                ThisClose = ReactiveCommand.Create(ThisClose_Click);
                YES = ReactiveCommand.Create(YES_Click);
                NO = ReactiveCommand.Create(NO_Click);
                // The three-button layout reuses YES_Click and NO_Click, so Yes and No store the
                // same answers as in the two-button layout.
                YESCansel = ReactiveCommand.Create(YES_Click);
                NOCansel = ReactiveCommand.Create(NO_Click);
                Cansel = ReactiveCommand.Create(Cansel_Click);
            }
            catch (Exception ex)
            {
                // Errors are logged as class_method_message, for example
                // MessageBoxViewModel_.ctor_ followed by the exception text. A throw part-way
                // through leaves the later commands unassigned.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void TypeOfButton_Choise()
        {
            // "question" is handled exactly like "YesNo". Anything unrecognised, including null,
            // falls to default and shows only Ok, so exactly one flag is true.
            switch (TypeOfButton)
            {
                case "YesNo":
                case "question":
                    YesNoButton = true;
                    OkButton = false;
                    YesNoCanselButton = false;
                    break;
                case "Ok":
                    YesNoButton = false;
                    OkButton = true;
                    YesNoCanselButton = false;
                    break;
                case "YesNoCansel":
                    YesNoButton = false;
                    OkButton = false;
                    YesNoCanselButton = true;
                    break;
                default:
                    YesNoButton = false;
                    OkButton = true;
                    YesNoCanselButton = false;
                    break;
            }
        }

        /// <summary>
        /// Cancel stores Canceled true and Choise false. Yes and No both clear Canceled and differ
        /// only in Choise, so Choise alone cannot tell a cancel from a No.
        /// </summary>
        public void Cansel_Click()
        {
            MessageOptions.Canceled = true;
            MessageOptions.Choise = false;
            CloseAction.Invoke();
        }

        public void YES_Click()
        {
            MessageOptions.Canceled = false;
            MessageOptions.Choise = true;
            CloseAction.Invoke();
        }
        public void NO_Click()
        {
            MessageOptions.Canceled = false;
            MessageOptions.Choise = false;
            CloseAction.Invoke();
        }

        /// <summary>
        /// Closes without writing MessageOptions, so the answer left by an earlier box remains.
        /// </summary>
        public void ThisClose_Click()
        {
            CloseAction.Invoke();
        }

        /// <summary>
        /// Each setter raises OnPropertyChanged with a literal name, which must match the property
        /// or the bound text stops updating.
        /// </summary>
        public string TextHeader
        {
            get { return _TextHeader; }
            set
            {
                _TextHeader = value;
                OnPropertyChanged("TextHeader");
            }
        }

        public string TextMain
        {
            get { return _TextMain; }
            set
            {
                _TextMain = value;
                OnPropertyChanged("TextMain");
            }
        }

        public bool OkButton
        {
            get { return _OkButton; }
            set
            {
                _OkButton = value;
                OnPropertyChanged("OkButton");
            }
        }

        public bool YesNoButton
        {
            get { return _YesNoButton; }
            set
            {
                _YesNoButton = value;
                OnPropertyChanged("YesNoButton");
            }
        }
        public bool YesNoCanselButton
        {
            get { return _YesNoCanselButton; }
            set
            {
                _YesNoCanselButton = value;
                OnPropertyChanged("YesNoCanselButton");
            }
        }
    }
}
