/*
 * Loads one employee row into bindable form fields, or starts a new one, and writes the fields
 * back through a single database context. The constructor reads FormsOptions.Action once. "edit"
 * copies the row's columns into the properties, and any other value creates a Staff tied to
 * Options.InsID. Each picker clears FormsOptions.isSaveBtn and sets IsMainWindow.fromStaff before
 * opening its dialog. Its callback resets the flag and takes Transport.ID only when the dialog set
 * isSaveBtn. SaveBtn_Click runs Validate first, then copies every property onto the same staff
 * object and adds it only when its ID is 0.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    /// <summary>
    /// Backs StaffEdit: adds or edits one employee (Staff) of an insurer. Like the other edit
    /// windows it reads its task from the static FormsOptions: Action "add" (the employee goes to
    /// Options.InsID unless the opener names another insurer) or "edit" (FormsOptions.FormsInsID
    /// holds the employee's ID).
    /// </summary>
    public class StaffEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        Logging log = new Logging();
        /// <summary>
        /// In edit mode the row is loaded from this same context, so SaveChanges on it writes the
        /// changed properties back without a separate attach.
        /// </summary>
        pu6Entities db = new pu6Entities();
        public string action = "";
        /// <summary>
        /// The row being edited. SaveBtn_Click uses its ID to choose between adding it (ID 0) and
        /// updating it.
        /// </summary>
        public Staff staff = new Staff();
        /// <summary>
        /// Set by the opening window. Every call goes through ?., so nothing happens if it was
        /// never set.
        /// </summary>
        public Action CloseAction { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }
        public ReactiveCommand<Unit, Unit> DepartmentBtn { get; }
        public ReactiveCommand<Unit, Unit> CountryBtn { get; }
        public ReactiveCommand<Unit, Unit> StatusZLBtn { get; }

        public StaffEditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
                DepartmentBtn = ReactiveCommand.Create(DepartmentBtn_Click);
                // Citizenship and status share Pick and are told apart only by the dictionary name
                // passed in. The department uses its own dialog.
                CountryBtn = ReactiveCommand.Create(() => Pick("Countries"));
                StatusZLBtn = ReactiveCommand.Create(() => Pick("DictionaryStatusZL"));

                action = FormsOptions.Action;
                if (action == "edit")
                {
                    // If no row has this ID, a blank Staff with ID 0 and no insurer is used
                    // instead, and saving then adds a new row.
                    staff = db.Staff.FirstOrDefault(x => x.ID == FormsOptions.FormsInsID) ?? new Staff();
                    LastName = staff.LastName;
                    FirstName = staff.FirstName;
                    MiddleName = staff.MiddleName;
                    // The row keeps the first nine digits and the check number in separate
                    // columns. They are joined here only when the nine-digit part is present.
                    Snils = string.IsNullOrEmpty(staff.InsuranceNumber) ? "" : Utils.ParseSNILS(staff.InsuranceNumber, staff.ControlNumber);
                    INN = staff.INN;
                    TabelNumber = staff.TabelNumber?.ToString();
                    DateBirth = staff.DateBirth;
                    // Null or 0 means male and any other value means female. Saving writes back
                    // only 1 or 0.
                    SexF = staff.Sex != null && staff.Sex != 0;
                    // Only the value 1 counts as dismissed.
                    Dismissed = staff.Dismissed == 1;
                    DepartmentID = staff.DepartmentID;
                    CountriesID = staff.CountriesID;
                    StatusZLID = staff.DictionaryStatusZLID;
                }
                else
                {
                    staff = new Staff { InsurerID = Options.InsID };
                }
                // This runs in both modes. For a new employee all three IDs are null, so the names
                // stay empty.
                ShowNames();
            }
            catch (Exception ex)
            {
                // Errors are only logged. The window still opens with whatever fields were filled
                // before the failure.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        #region поля формы
        private string _LastName;
        public string LastName { get => _LastName; set { _LastName = value; OnPropertyChanged(nameof(LastName)); } }
        private string _FirstName;
        public string FirstName { get => _FirstName; set { _FirstName = value; OnPropertyChanged(nameof(FirstName)); } }
        private string _MiddleName;
        public string MiddleName { get => _MiddleName; set { _MiddleName = value; OnPropertyChanged(nameof(MiddleName)); } }
        private string _Snils;
        /// <summary>
        /// СНИЛС as the mask shows it: "123-456-789 01".
        /// </summary>
        public string Snils { get => _Snils; set { _Snils = value; OnPropertyChanged(nameof(Snils)); } }
        private string _INN;
        public string INN { get => _INN; set { _INN = value; OnPropertyChanged(nameof(INN)); } }
        private string _TabelNumber;
        public string TabelNumber { get => _TabelNumber; set { _TabelNumber = value; OnPropertyChanged(nameof(TabelNumber)); } }
        private DateTime? _DateBirth;
        public DateTime? DateBirth { get => _DateBirth; set { _DateBirth = value; OnPropertyChanged(nameof(DateBirth)); } }
        private bool _SexF;
        /// <summary>
        /// SexM has no backing field and reads !_SexF, so its change must be raised here to keep
        /// the two radio buttons opposite.
        /// </summary>
        public bool SexF { get => _SexF; set { _SexF = value; OnPropertyChanged(nameof(SexF)); OnPropertyChanged(nameof(SexM)); } }
        public bool SexM { get => !_SexF; set { SexF = !value; } }
        private bool _Dismissed;
        public bool Dismissed { get => _Dismissed; set { _Dismissed = value; OnPropertyChanged(nameof(Dismissed)); } }

        /// <summary>
        /// These three raise no change notification. The screen shows the Name properties that
        /// ShowNames fills.
        /// </summary>
        public long? DepartmentID { get; set; }
        public long? CountriesID { get; set; }
        public long? StatusZLID { get; set; }
        private string _DepartmentName = "";
        public string DepartmentName { get => _DepartmentName; set { _DepartmentName = value; OnPropertyChanged(nameof(DepartmentName)); } }
        private string _CountryName = "";
        public string CountryName { get => _CountryName; set { _CountryName = value; OnPropertyChanged(nameof(CountryName)); } }
        private string _StatusZLName = "";
        public string StatusZLName { get => _StatusZLName; set { _StatusZLName = value; OnPropertyChanged(nameof(StatusZLName)); } }
        #endregion

        /// <summary>
        /// Shows the department, citizenship and status chosen by their IDs as "Code - Name".
        /// </summary>
        private void ShowNames()
        {
            // The lookup is skipped when the ID is null. An ID with no matching row also leaves
            // the name empty.
            var dep = DepartmentID == null ? null : db.Department.FirstOrDefault(x => x.ID == DepartmentID);
            DepartmentName = dep == null ? "" : dep.Code + " - " + dep.Name;
            var country = CountriesID == null ? null : db.Countries.FirstOrDefault(x => x.ID == CountriesID);
            CountryName = country == null ? "" : country.Code + " - " + country.Name;
            var status = StatusZLID == null ? null : db.DictionaryStatusZL.FirstOrDefault(x => x.ID == StatusZLID);
            StatusZLName = status == null ? "" : status.Code + " - " + status.Name;
        }

        /// <summary>
        /// The dictionaries hand the chosen row back through Transport.ID and FormsOptions.isSaveBtn.
        /// IsMainWindow.fromStaff makes them pick even when the staff list was opened from the menu.
        /// </summary>
        private void Pick(string name)
        {
            // Cleared first so that a dialog closed without saving leaves it false, and the
            // callback keeps the old ID.
            FormsOptions.isSaveBtn = false;
            IsMainWindow.fromStaff = true;
            _dialogService.ShowDialog_Diction2(_mainWindow, () =>
            {
                // Reset before the isSaveBtn check, so it is cleared on cancel too.
                IsMainWindow.fromStaff = false;
                if (!FormsOptions.isSaveBtn) return;
                // Any name other than "Countries" is written into StatusZLID.
                if (name == "Countries") CountriesID = Transport.ID;
                else StatusZLID = Transport.ID;
                ShowNames();
            }, name);
        }

        private void DepartmentBtn_Click()
        {
            FormsOptions.isSaveBtn = false;
            IsMainWindow.fromStaff = true;
            _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, () =>
            {
                // Reset before the check, as in Pick, so a cancelled department dialog also clears
                // it.
                IsMainWindow.fromStaff = false;
                if (!FormsOptions.isSaveBtn) return;
                DepartmentID = Transport.ID;
                ShowNames();
            });
        }

        /// <summary>
        /// Surname and first name are required; a СНИЛС, when given, must be complete, have the
        /// right check number and be unique for the insurer.
        /// </summary>
        public string Validate()
        {
            string msg = "";
            if (string.IsNullOrWhiteSpace(LastName)) msg += "Поле 'Фамилия' обязательно к заполнению!\n";
            if (string.IsNullOrWhiteSpace(FirstName)) msg += "Поле 'Имя' обязательно к заполнению!\n";
            // Mask characters are dropped: "123-456-789 01" gives "12345678901". An empty or null
            // СНИЛС gives no digits and passes.
            string digits = new string((Snils ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length != 0 && digits.Length != 11) msg += "СНИЛС должен состоять из 11 цифр!\n";
            else if (digits.Length == 11 && !Utils.ValidateSSN(digits)) msg += "Некорректный страховой номер!\n";
            else if (digits.Length == 11 && db.Staff.Any(x => x.InsurerID == staff.InsurerID && x.ID != staff.ID
                         && x.InsuranceNumber == digits.Substring(0, 9)))
                msg += "Сотрудник с таким СНИЛС уже есть у страхователя!\n";
            long tab;
            // Text such as "12a", or a number outside the long range, adds this message.
            if (!string.IsNullOrWhiteSpace(TabelNumber) && !long.TryParse(TabelNumber, out tab)) msg += "Табельный номер должен быть числом!\n";
            // An empty string means every check passed. Each failure adds its own line.
            return msg;
        }

        public void SaveBtn_Click()
        {
            try
            {
                string msg = Validate();
                if (msg != "")
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", msg, "Ok");
                    return;
                }
                // Built from Snils the same way as in Validate, so the stored digits match what
                // was checked.
                string digits = new string((Snils ?? "").Where(char.IsDigit).ToArray());
                // Validate has already rejected a blank surname or first name, so Trim has a value
                // to work on.
                staff.LastName = LastName.Trim();
                staff.FirstName = FirstName.Trim();
                staff.MiddleName = string.IsNullOrWhiteSpace(MiddleName) ? null : MiddleName.Trim();
                // When no СНИЛС was entered, both parts are set to null.
                staff.InsuranceNumber = digits.Length == 11 ? digits.Substring(0, 9) : null;
                // The last two digits become the check number, so "01" is stored as 1. Two digits
                // always fit in a byte.
                staff.ControlNumber = digits.Length == 11 ? byte.Parse(digits.Substring(9)) : null;
                staff.INN = string.IsNullOrWhiteSpace(INN) ? null : INN.Trim();
                // Validate has already confirmed that a non-blank value parses, so this Parse does
                // not meet bad text.
                staff.TabelNumber = string.IsNullOrWhiteSpace(TabelNumber) ? null : long.Parse(TabelNumber);
                staff.DateBirth = DateBirth;
                staff.Sex = (byte)(SexF ? 1 : 0);
                staff.Dismissed = (byte)(Dismissed ? 1 : 0);
                staff.DepartmentID = DepartmentID;
                staff.CountriesID = CountriesID;
                staff.DictionaryStatusZLID = StatusZLID;
                // ID 0 means the row is not stored yet, either because it is new or because the
                // edit target was not found. Otherwise the loaded row is updated in place.
                if (staff.ID == 0)
                    db.Staff.Add(staff);
                db.SaveChanges();
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                // On failure the window stays open and CloseAction is not called, so the user can
                // correct the data and save again.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка! " + ex.Message, "Ok");
            }
        }
    }
}
