/*
 * Edits one row of three codes (position code, special working conditions code and early pension
 * ground) and hands the values back to the form that opened it. The constructor reads the mode
 * from FormsOptions.Action. In "edit" mode it pre-fills from the static OUTFrmViewModelClass
 * fields. Each picker button opens a dialog through DialogService, and its callback copies the
 * chosen value from a static OUTFrmView field when that field is non-null. Saving writes the three
 * values back to OUTFrmViewModelClass and calls CloseAction, which the view has to assign first.
 * Exceptions are logged, not rethrown.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class OUTFrmViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region declaration
        /// <summary>
        /// Mode read once at construction. Picker clicks later set the shared FormsOptions.Action
        /// to "selection" but do not change this copy, so the form keeps its own mode.
        /// </summary>
        public string action { get; set; }
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        private readonly IDialogService _dialogService;
        private readonly Window _mainWindow;
        public ReactiveCommand<Unit, Unit> UDN_Btn_OsobUslTrudaCode { get; }
        public ReactiveCommand<Unit, Unit> OUT_Btn_UslDosrNazn { get; }
        public ReactiveCommand<Unit, Unit> KodVred_Btn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public Action CloseAction { get; set; }

        #region Поля из мэйна
        private string _UslDosrNazn;
        private string _CodePosition;
        private string _OsobUslTrudaCode;

        #endregion

        #endregion


        #region Методы кнопок

        public OUTFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                action = FormsOptions.Action;
                // Load runs before the commands are created. It catches its own exceptions, so a
                // failed pre-fill still leaves every command built.
                OUTFrmViewModel_Load();

                OUT_Btn_UslDosrNazn = ReactiveCommand.Create(OUT_Btn_Click);
                UDN_Btn_OsobUslTrudaCode = ReactiveCommand.Create(UDN_Btn_Click);
                KodVred_Btn = ReactiveCommand.Create(KodVred_Btn_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing in "add" mode, so all fields start null. In "edit" mode it reads the values
        /// the parent form placed in OUTFrmViewModelClass before opening this dialog.
        /// </summary>
        public void OUTFrmViewModel_Load()
        {
            try
            {
                switch (action)
                {
                    case "add":
                        // Что надо делать при загрузке формы добавления

                        break;
                    case "edit":
                        // Что надо делать при загрузке формы редактирования
                        CodePosition = OUTFrmViewModelClass.CodePosition;
                        OsobUslTrudaCode = OUTFrmViewModelClass.OsobUslTrudaCode;
                        UslDosrNazn = OUTFrmViewModelClass.UslDosrNazn;

                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        /// <summary>
        /// Only the two code fields take part. CodePosition may stay empty. The check fails only
        /// when both codes are null or empty, and it then adds one combined message.
        /// </summary>
        public bool Validation()
        {
            val.Clear();
            var Validate = true;

            if (string.IsNullOrEmpty(UslDosrNazn) && string.IsNullOrEmpty(OsobUslTrudaCode))
            {
                val.Add($"Необходимо заполнить хотя бы одно из полей \"Код особых условий труда\" или \"Код основания условия досрочного назначения пенсии\"");
                Validate = false;
            }
            return Validate;
        }

        public void SaveBtn_Click()
        {
            try
            {
                if (Validation())
                {
                    // The parent reads these static fields in its own close callback. If
                    // CloseAction was never assigned, the call throws, and the catch below logs
                    // it.
                    OUTFrmViewModelClass.CodePosition = CodePosition;
                    OUTFrmViewModelClass.OsobUslTrudaCode = OsobUslTrudaCode;
                    OUTFrmViewModelClass.UslDosrNazn = UslDosrNazn;
                    CloseAction();
                }
                else
                {
                    // On failure the collected messages are shown over the owner window and this
                    // form stays open.
                    val.Show(_mainWindow);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void After_KodVred_Btn_Click()
        {
            // A null value leaves the current CodePosition untouched, so a picker that returns
            // nothing does not clear the field.
            if (OUTFrmView.CodePosition != null)
            {
                CodePosition = OUTFrmView.CodePosition;
            }
        }
        public void KodVred_Btn_Click()
        {
            // The shared action is switched before the dialog opens. This form's own action field
            // still holds the mode read at construction.
            FormsOptions.Action = "selection";
            _dialogService.ShowDialog_KodVred(_mainWindow, () => After_KodVred_Btn_Click());
        }

        public void After_UDN_Btn_Click()
        {
            if (OUTFrmView.UslDosrNazn != null)
            {
                UslDosrNazn = OUTFrmView.UslDosrNazn;
            }
        }

        /// <summary>
        /// Opens the "UslDosrNazn" dictionary. Its callback fills UslDosrNazn, which is why this
        /// pairs with After_UDN_Btn_Click.
        /// </summary>
        public void OUT_Btn_Click()
        {
            FormsOptions.Action = "selection";
            _dialogService.ShowDialog_Diction(_mainWindow, () => After_UDN_Btn_Click(), "UslDosrNazn");
        }

        public void After_OUT_Btn_Click()
        {
            if (OUTFrmView.OsobUslTrudaCode != null)
            {
                OsobUslTrudaCode = OUTFrmView.OsobUslTrudaCode;
            }
        }
        /// <summary>
        /// Opens the "OsobUslTruda" dictionary. Its callback, After_OUT_Btn_Click, fills
        /// OsobUslTrudaCode.
        /// </summary>
        public void UDN_Btn_Click()
        {
            FormsOptions.Action = "selection";
            _dialogService.ShowDialog_Diction(_mainWindow, () => After_OUT_Btn_Click(), "OsobUslTruda");
        }


        #endregion

        /// <summary>
        /// Each setter raises a change notification, so bound fields refresh when Load or a picker
        /// callback assigns a value.
        /// </summary>
        public string UslDosrNazn
        {
            get
            {
                return _UslDosrNazn;
            }
            set
            {
                _UslDosrNazn = value;
                OnPropertyChanged(nameof(UslDosrNazn));
            }
        }

        public string CodePosition
        {
            get
            {
                return _CodePosition;
            }
            set
            {
                _CodePosition = value;
                OnPropertyChanged(nameof(CodePosition));
            }
        }

        public string OsobUslTrudaCode
        {
            get
            {
                return _OsobUslTrudaCode;
            }
            set
            {
                _OsobUslTrudaCode = value;
                OnPropertyChanged(nameof(OsobUslTrudaCode));
            }
        }
    }
}
