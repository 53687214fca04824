/*
 * Backs the window that adds or edits one contribution period (FormsSZV_STAJ_4_2017) of the
 * SZV-STAJ record held in ODV_Stat.STAJ2017. The mode is read from the static FormsOptions.Action
 * when the view model is built. In edit mode, Load fills the bound date and fee properties from
 * the chosen period. Save writes the bound values back onto the period, appends it to the
 * collection only when adding, and calls CloseAction, which must be assigned before either command
 * runs.
 */
using Avalonia.Controls;
using Avalonia.Media;
using System;
using MailKit;
using ReactiveUI;
using System.Reactive;
using PU.Models;
using PU.Views;
using System.Linq;
using PU.Services;
using PU.Classes;
using System.Linq.Expressions;

namespace PU.ViewModels
{
    public class SZV_STAJ_5_EditViewModel : ViewModelBase
    {
        #region ConfigureCommands
        public ReactiveUI.ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveUI.ReactiveCommand<Unit, Unit> closeBtn { get; }
        #endregion

        #region Private fields
        private PU.Models.pu6Entities db = new PU.Models.pu6Entities();
        private Services.IDialogService _dialogService;
        private Window _mainWindow;
        private PU.Services.Logging log = new Services.Logging();
        private DateTime? _DNPO_DateFromMaskedEditBox;
        private DateTime? _DNPO_DateToMaskedEditBox;
        /// <summary>
        /// Starts as false, so a period added without touching the fee control is saved with
        /// DNPO_Fee false rather than null.
        /// </summary>
        private bool? _DNPO_1_Fee = false;



        #endregion

        #region Functions

        #region Constructors
        public SZV_STAJ_5_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;

                _dialogService = new Services.DialogService();

                // Добавляем событие обработки нажатия кнопки
                saveBtn = ReactiveUI.ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveUI.ReactiveCommand.Create(closeBtn_Click);

                Action = PU.Classes.FormsOptions.Action;

                // Load runs last, after the commands exist. Anything it throws, such as an
                // ArgumentOutOfRangeException when ODV_Stat.INDEX is outside the collection, is
                // caught below and only logged.
                Load();
            }
            catch (Exception Exp)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + Exp.Message);
            }
        }

        #endregion
        public string Action;

        #region Keys
        public Action CloseAction { get; set; }
        public PU.Models.FormsSZV_STAJ_4_2017 STAJ_4_2017 { get; set; } 

        public DateTime? DNPO_DateFromMaskedEditBox

        {
            get => _DNPO_DateFromMaskedEditBox;
            set
            {
                _DNPO_DateFromMaskedEditBox = value;
                OnPropertyChanged(nameof(DNPO_DateFromMaskedEditBox));
            }
        }

        public DateTime? DNPO_DateToMaskedEditBox

        {
            get => _DNPO_DateToMaskedEditBox;
            set
            {
                _DNPO_DateToMaskedEditBox = value;
                OnPropertyChanged(nameof(DNPO_DateToMaskedEditBox));
            }
        }



        public bool? DNPO_1_Fee
        {
            get => _DNPO_1_Fee;
            set
            {
                _DNPO_1_Fee = value;
                OnPropertyChanged(nameof(DNPO_1_Fee));
            }
        }





        #endregion

        private void Load()
        {
            // Any value other than "add" or "edit" leaves STAJ_4_2017 unset and the bound fields
            // at their defaults.
            switch (Action)
            {
                //Добавление
                case "add":
                    STAJ_4_2017 = new PU.Models.FormsSZV_STAJ_4_2017();
                    break;
                //Редактирование
                case "edit":
                    // INDEX is a position in the collection's enumeration order, not a key; ToList
                    // fixes that order so the element can be taken by position. Save writes onto
                    // this same element and does not add it again.
                    STAJ_4_2017 = ODV_Stat.STAJ2017.FormsSZV_STAJ_4_2017.ToList()[ODV_Stat.INDEX];
                    DNPO_DateFromMaskedEditBox = STAJ_4_2017.DNPO_DateFrom;
                    DNPO_DateToMaskedEditBox = STAJ_4_2017.DNPO_DateTo;
                    DNPO_1_Fee = STAJ_4_2017.DNPO_Fee;
                    break;
                default:
                    break;
            }
        }

        private void saveBtn_Click()
        {
            STAJ_4_2017.DNPO_DateFrom = DNPO_DateFromMaskedEditBox == null ? null : DNPO_DateFromMaskedEditBox.Value;
            STAJ_4_2017.DNPO_DateTo = DNPO_DateToMaskedEditBox == null ? null : DNPO_DateToMaskedEditBox.Value;
            STAJ_4_2017.DNPO_Fee = DNPO_1_Fee;



            // Only a new period is appended. Nothing here calls SaveChanges, so the change is made
            // only to ODV_Stat.STAJ2017.
            if (Action == "add") { Classes.ODV_Stat.STAJ2017.FormsSZV_STAJ_4_2017.Add(STAJ_4_2017); }

            // Закрываем окно
            CloseAction();
        }

        /// <summary>
        /// Closes without copying the bound values back, so edits are dropped and an add leaves the
        /// collection as it was.
        /// </summary>
        private void closeBtn_Click() => CloseAction();



        #endregion
    }
}
