using Avalonia.Controls;
using Avalonia.Media;
using System;
using MailKit;
using ReactiveUI;
using System.Reactive;
using PU.Models;
using PU.Views;
using PU.Services;
using PU.Classes;
using System.Linq.Expressions;

namespace PU.ViewModels
{
    /// <summary>
    /// Holds the year, staff list choice and signing date entered in this dialog.
    /// </summary>
    public class SZV_STAJ_CreateSZVKORRViewModel : ViewModelBase
    {
        #region ConfigureCommands
        public ReactiveUI.ReactiveCommand<Unit, Unit> startBtn { get; }
        public ReactiveUI.ReactiveCommand<Unit, Unit> closeBtn { get; }
        #endregion

        #region Private fields
        private PU.Models.pu6Entities db = new PU.Models.pu6Entities();
        private Services.IDialogService _dialogService;
        private Window _mainWindow;
        private PU.Services.Logging log = new Services.Logging();
        //Год
        private decimal _Year = DateTime.Now.Year;
        //Для DDL
        private int _switchStaffListDDL_Ind;
        /// <summary>
        /// The index and the text are separate properties. Setting one never updates the other, so
        /// each needs its own binding.
        /// </summary>
        private string _switchStaffListDDL;
        //Для даты подписи
        private DateTime? _DateUnderwriteMaskedEditBox;
        #endregion
        #region Functions

        #region Constructors
        public SZV_STAJ_CreateSZVKORRViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;

                _dialogService = new Services.DialogService();

                // Добавляем событие обработки нажатия кнопки
                startBtn = ReactiveUI.ReactiveCommand.Create(startBtn_Click);
                closeBtn = ReactiveUI.ReactiveCommand.Create(closeBtn_Click);
            }
            catch (Exception Exp)
            {
                // The log entry joins type name, method name and message with underscores. Inside
                // a constructor the method name is ".ctor", giving
                // "SZV_STAJ_CreateSZVKORRViewModel_.ctor_<message>". The exception is not
                // rethrown.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + Exp.Message);
            }
        }
        #endregion

        #region Keys
        /// <summary>
        /// This class never assigns it. It has to be supplied from outside.
        /// </summary>
        public Action CloseAction { get; set; }
        //год
        public decimal Year
        {
            // Starts at the current calendar year, taken from the clock when the view model is
            // created.
            get => _Year;
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        public int switchStaffListDDL_Ind
        {
            get => _switchStaffListDDL_Ind;
            set
            {
                _switchStaffListDDL_Ind = value;
                OnPropertyChanged(nameof(switchStaffListDDL_Ind));
            }
        }
        public string switchStaffListDDL
        {
            get => _switchStaffListDDL;
            set
            {
                _switchStaffListDDL = value;
                OnPropertyChanged(nameof(switchStaffListDDL));
            }
        }
        public DateTime? DateUnderwriteMaskedEditBox
        {
            get => _DateUnderwriteMaskedEditBox;
            set
            {
                _DateUnderwriteMaskedEditBox = value;
                OnPropertyChanged(nameof(DateUnderwriteMaskedEditBox));
            }
        }
        #endregion

        private void startBtn_Click()
        {

        }

        private void closeBtn_Click()
        {

        }



        #endregion
    }
}
