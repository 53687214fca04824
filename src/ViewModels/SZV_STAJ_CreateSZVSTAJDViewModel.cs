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
    /// Holds the signing date, year and staff list choice entered in this dialog.
    /// </summary>
    public class SZV_STAJ_CreateSZVSTAJDViewModel : ViewModelBase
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

        //Для даты подписи
        private DateTime? _DateUnderwriteMaskedEditBox;
        /// <summary>
        /// With no initializer, Year reads 0 until something sets it.
        /// </summary>
        private decimal _Year;
        private int _switchStaffListDDL_Ind;
        /// <summary>
        /// The index and the text are independent. Setting one never updates the other.
        /// </summary>
        private string _switchStaffListDDL;
        #endregion
        #region Functions

        #region Constructors
        public SZV_STAJ_CreateSZVSTAJDViewModel(Window mainWindow)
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
                // Logged as "SZV_STAJ_CreateSZVSTAJDViewModel_.ctor_<message>", because a
                // constructor's method name is ".ctor". The exception is swallowed.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + Exp.Message);
            }
        }
        #endregion

        #region Keys
        /// <summary>
        /// This class never assigns it. It has to be supplied from outside.
        /// </summary>
        public Action CloseAction { get; set; }
        public DateTime? DateUnderwriteMaskedEditBox
        {
            get => _DateUnderwriteMaskedEditBox;
            set
            {
                _DateUnderwriteMaskedEditBox = value;
                OnPropertyChanged(nameof(DateUnderwriteMaskedEditBox));
            }
        }
        public decimal Year
        {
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
