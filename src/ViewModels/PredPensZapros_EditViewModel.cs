/*
 * Edits or creates one pre-pension request record and saves it through a context kept for the view
 * model's whole life. The constructor reads the mode once from FormsOptions.Action. In edit mode
 * it loads the record by Transport.ID and copies its fields into the bound properties.
 * SaveBtn_Click runs validation and shows the collected messages if it fails. Otherwise it writes
 * the properties back onto the tracked entity, a new one for any mode other than "edit", saves and
 * closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using ReactiveUI;
using PU.Classes;
using PU.Models;
using PU.Services;

namespace PU.ViewModels
{
    /// <summary>
    /// Dialog view model of one pre-pension request (ЗППВ). The mode comes from
    /// FormsOptions.Action; in "edit" mode Transport.ID is the request's ID.
    /// </summary>
    public class PredPensZapros_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// One context serves the whole dialog, so the record loaded in the constructor stays
        /// tracked here and SaveChanges in SaveBtn_Click writes the edited fields back.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        public string action { get; set; }
        public FormsPredPens_Zapros zapros { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        /// <summary>
        /// One entry of the "Орган" list; its code (TypeORG) is its position plus one. The XML
        /// writer knows codes 2 (территориальное управление) and 3 (СФР) only, so code 1 is shown
        /// but cannot be chosen.
        /// </summary>
        public class TypeOrg
        {
            public byte Code { get; set; }
            public string Name { get; set; }
            public bool IsEnabled { get; set; }
            public override string ToString() { return Name; }
        }

        public ObservableCollection<TypeOrg> TypeOrgList { get; } = new ObservableCollection<TypeOrg>
        {
            new TypeOrg { Code = 1, Name = "1 - Органы службы занятости", IsEnabled = false },
            new TypeOrg { Code = 2, Name = "2 - Территориальное управление", IsEnabled = true },
            new TypeOrg { Code = 3, Name = "3 - СФР", IsEnabled = true },
        };

        /// <summary>
        /// Index 2 is the entry with code 3, so a new request starts with that organ preselected.
        /// </summary>
        private int _TypeOrgIndex = 2;
        public int TypeOrgIndex { get => _TypeOrgIndex; set { _TypeOrgIndex = value; OnPropertyChanged(nameof(TypeOrgIndex)); } }
        private DateTime? _DateFilling = DateTime.Today;
        public DateTime? DateFilling { get => _DateFilling; set { _DateFilling = value; OnPropertyChanged(nameof(DateFilling)); } }
        private string _NUMBER;
        public string NUMBER { get => _NUMBER; set { _NUMBER = value; OnPropertyChanged(nameof(NUMBER)); } }
        private string _ConfirmLastName;
        public string ConfirmLastName { get => _ConfirmLastName; set { _ConfirmLastName = value; OnPropertyChanged(nameof(ConfirmLastName)); } }
        private string _ConfirmFirstName;
        public string ConfirmFirstName { get => _ConfirmFirstName; set { _ConfirmFirstName = value; OnPropertyChanged(nameof(ConfirmFirstName)); } }
        private string _ConfirmMiddleName;
        public string ConfirmMiddleName { get => _ConfirmMiddleName; set { _ConfirmMiddleName = value; OnPropertyChanged(nameof(ConfirmMiddleName)); } }

        public PredPensZapros_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                action = FormsOptions.Action;
                if (action == "edit")
                {
                    // First throws when no row matches; the catch below only logs it, and the
                    // fields keep their defaults.
                    zapros = db.FormsPredPens_Zapros.First(x => x.ID == Transport.ID);
                    // A code maps to an index as code minus one, so code 3 gives index 2. A stored
                    // 0 would give -1, so Math.Max clamps it to 0, the disabled entry, which
                    // validation then rejects.
                    TypeOrgIndex = Math.Max(zapros.TypeORG - 1, 0);
                    DateFilling = zapros.Date;
                    NUMBER = zapros.Number;
                    ConfirmLastName = zapros.LastName;
                    ConfirmFirstName = zapros.FirstName;
                    ConfirmMiddleName = zapros.MiddleName;
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void SaveBtn_Click()
        {
            try
            {
                if (!validation())
                {
                    val.Show(_mainWindow);
                    return;
                }
                // Any action other than "edit" creates a new entity for the current insurer and
                // adds it to the context; the field copying below is shared by both modes.
                if (action != "edit")
                {
                    zapros = new FormsPredPens_Zapros { InsurerID = Options.InsID };
                    db.FormsPredPens_Zapros.Add(zapros);
                }
                // The index maps back to a code through the list entry, so index 1 stores code 2.
                zapros.TypeORG = TypeOrgList[TypeOrgIndex].Code;
                // The cast relies on validation having rejected a null date; .Date drops any time
                // part.
                zapros.Date = ((DateTime)DateFilling).Date;
                // Values are trimmed on save; a null field stays null instead of failing.
                zapros.Number = NUMBER?.Trim();
                zapros.LastName = ConfirmLastName?.Trim();
                zapros.FirstName = ConfirmFirstName?.Trim();
                zapros.MiddleName = ConfirmMiddleName?.Trim();
                db.SaveChanges();
                // The window closes only after SaveChanges succeeds; on an exception it stays open
                // and the message below is shown.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка! " + ex.Message, "Ok", null);
            }
        }

        /// <summary>
        /// The request needs an organ the XML knows, a date, a number (written for organs 2 and 3)
        /// and the head's surname and name (the signer in the XML).
        /// </summary>
        public bool validation()
        {
            // Messages from an earlier attempt are cleared. Every check below runs even after one
            // fails, so all missing fields are reported together.
            val.Clear();
            bool res = true;
            // The bounds test also covers -1, an empty selection; index 0 is in range but
            // disabled.
            if (TypeOrgIndex < 0 || TypeOrgIndex >= TypeOrgList.Count || !TypeOrgList[TypeOrgIndex].IsEnabled) { val.Add("Необходимо выбрать орган представления сведений"); res = false; }
            if (DateFilling == null) { val.Add("Необходимо указать дату запроса"); res = false; }
            if (string.IsNullOrWhiteSpace(NUMBER)) { val.Add("Необходимо указать номер запроса"); res = false; }
            if (string.IsNullOrWhiteSpace(ConfirmLastName)) { val.Add("\"Фамилия\" руководителя не заполнена"); res = false; }
            // The middle name is not checked and may stay empty.
            if (string.IsNullOrWhiteSpace(ConfirmFirstName)) { val.Add("\"Имя\" руководителя не заполнено"); res = false; }
            return res;
        }
    }
}
