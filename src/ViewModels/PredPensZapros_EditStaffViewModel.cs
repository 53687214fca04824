/*
 * Adds a person to a pre-pension request, or changes the person on an existing entry. The
 * constructor reads the mode and Transport.ID; in "edit" mode it loads the link row and its
 * employee. The person is chosen through the staff dialog or found by SNILS when the field loses
 * focus. LoadForms fills the fields from the staff record and locks the names. Saving validates
 * the fields, creates a staff record when none was found, stores the birth date on it, and in
 * "add" mode creates the link row, all in one SaveChanges.
 */
using System;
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
    /// Dialog view model of one employee of a pre-pension request. As in
    /// SZV_M_2016_EditStaffViewModel, in "add" mode Transport.ID is the request's ID and in "edit"
    /// mode the FormsPredPens_Zapros_Staff row's ID. An unknown SNILS adds the person to the
    /// insurer's staff; the birth date the request needs is kept on the staff record.
    /// </summary>
    public class PredPensZapros_EditStaffViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// One context, so a new staff record and its link row are stored in the same SaveChanges.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        public string action { get; set; }
        /// <summary>
        /// The employee being linked; null means saving creates a new staff record from the typed
        /// fields.
        /// </summary>
        public Staff staff { get; set; }
        public long ZaprosID { get; set; }
        public FormsPredPens_Zapros_Staff ZaprosStaff { get; set; }

        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public PredPensZapros_EditStaffViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                action = FormsOptions.Action;
                if (action == "edit")
                {
                    // First throws when the row is missing; the catch only logs it, leaving the
                    // fields empty.
                    ZaprosStaff = db.FormsPredPens_Zapros_Staff.First(x => x.ID == Transport.ID);
                    ZaprosID = ZaprosStaff.FormsPredPens_ZaprosID;
                    LoadForms(ZaprosStaff.StaffID);
                }
                else
                {
                    ZaprosID = Transport.ID;
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void LoadForms(long id)
        {
            Staff findStaff = db.Staff.FirstOrDefault(x => x.ID == id);
            if (findStaff == null) { return; }
            // The SNILS field is built from the stored number followed by the control number
            // padded to two digits, so 5 becomes "05"; without a control number only the number is
            // shown.
            Snils = findStaff.ControlNumber == null ? findStaff.InsuranceNumber : findStaff.InsuranceNumber + ((byte)findStaff.ControlNumber).ToString().PadLeft(2, '0');
            INN = findStaff.INN;
            LastName = findStaff.LastName;
            FirstName = findStaff.FirstName;
            MiddleName = findStaff.MiddleName;
            DateBirth = findStaff.DateBirth;
            staff = findStaff;
            // The names come from the existing staff record, so they are locked.
            FioReadOnly = true;
        }

        public void Add_Btn_Click()
        {
            _dialogService.ShowDialog_StaffFrm(_mainWindow, After_Add_Btn_Click);
        }

        /// <summary>
        /// Callback of the staff dialog, which leaves the chosen employee in FormsOptions.StaffID.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            if (FormsOptions.StaffID != 0)
            {
                LoadForms(FormsOptions.StaffID);
            }
        }

        /// <summary>
        /// Событие ухода с поля "СНИЛС": the control sum is recomputed and a known number loads
        /// that employee; an unknown one opens the name fields for a new one.
        /// </summary>
        public void Snils_Leave()
        {
            try
            {
                // The field holds the number, a space and the control digits. It is only handled
                // once the number part has no "_" left from the input mask and has at least 9
                // characters without hyphens.
                string[] split = (Snils ?? "").Split(' ');
                if (split.Length != 0 && !split[0].Contains("_") && split[0].Replace("-", "").Length >= 9)
                {
                    string num = Utils.GetControlSumSSN(split[0]);
                    // The control digits are always recomputed, replacing whatever followed the
                    // space.
                    Snils = split[0] + " " + num.PadLeft(2, '0');
                    string num1 = split[0].Replace("-", "");
                    // The employee is searched only within the current insurer, using the number
                    // without hyphens.
                    Staff findStaff = db.Staff.FirstOrDefault(x => x.InsurerID == Options.InsID && x.InsuranceNumber == num1);
                    if (findStaff != null) { LoadForms(findStaff.ID); }
                    else { staff = null; FioReadOnly = false; }
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void INN_Leave()
        {
            // Pads with leading zeros to 12 characters: a 10-character INN gets two zeros in
            // front.
            if (!string.IsNullOrEmpty(INN)) { INN = INN.PadLeft(12, '0'); }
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
                if (staff == null)
                {
                    // The number is stored without hyphens and the control digits separately; a
                    // part that fails to parse is stored as empty or null.
                    var parseResult = Utils.ParseSNILS_XML(Snils, true);
                    staff = new Staff
                    {
                        InsurerID = Options.InsID,
                        InsuranceNumber = parseResult.num != null ? parseResult.num.Replace("-", "") : "",
                        ControlNumber = parseResult.contrNum != null ? (byte?)parseResult.contrNum : null,
                        LastName = LastName,
                        FirstName = FirstName,
                        MiddleName = MiddleName,
                        INN = INN
                    };
                    db.Staff.Add(staff);
                }
                // The birth date is written onto the staff record, including an existing one.
                // Validation has already rejected a null date.
                staff.DateBirth = ((DateTime)DateBirth).Date;
                // In "add" mode a new link row is created; in "edit" mode the existing row is
                // pointed at the chosen person.
                if (action != "edit")
                {
                    ZaprosStaff = new FormsPredPens_Zapros_Staff { FormsPredPens_ZaprosID = ZaprosID };
                    db.FormsPredPens_Zapros_Staff.Add(ZaprosStaff);
                }
                ZaprosStaff.Staff = staff;
                // If this throws, the window stays open and the error is shown.
                db.SaveChanges();
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка! " + ex.Message, "Ok", null);
            }
        }

        /// <summary>
        /// SNILS, surname, name and birth date are required, and a person is listed once per
        /// request.
        /// </summary>
        public bool validation()
        {
            // Clears the messages of the previous attempt.
            val.Clear();
            bool result = true;
            if (string.IsNullOrEmpty(Snils)) { val.Add("\"Страховой номер\" не заполнен"); result = false; }
            else if (!Utils.ValidateSSN(Snils.Replace(" ", "").Replace("-", ""))) { val.Add("Некорректный страховой номер"); result = false; }
            if (string.IsNullOrEmpty(LastName)) { val.Add("\"Фамилия\" не заполнена"); result = false; }
            if (string.IsNullOrEmpty(FirstName)) { val.Add("\"Имя\" не заполнено"); result = false; }
            if (DateBirth == null) { val.Add("\"Дата рождения\" не заполнена"); result = false; }
            // Only a known employee can already be in the request. currId excludes the row being
            // edited; in "add" mode it is 0, so every link row of the request counts.
            if (staff != null)
            {
                long currId = ZaprosStaff?.ID ?? 0;
                if (db.FormsPredPens_Zapros_Staff.Any(x => x.FormsPredPens_ZaprosID == ZaprosID && x.StaffID == staff.ID && x.ID != currId))
                {
                    val.Add("Сотрудник уже добавлен в запрос"); result = false;
                }
            }
            return result;
        }

        #region Binding
        private bool _FioReadOnly;
        public bool FioReadOnly { get => _FioReadOnly; set { _FioReadOnly = value; OnPropertyChanged("FioReadOnly"); } }
        private string _Snils;
        public string Snils { get => _Snils; set { _Snils = value; OnPropertyChanged("Snils"); } }
        private string _INN;
        public string INN { get => _INN; set { _INN = value; OnPropertyChanged("INN"); } }
        private string _LastName;
        public string LastName { get => _LastName; set { _LastName = value; OnPropertyChanged("LastName"); } }
        private string _FirstName;
        public string FirstName { get => _FirstName; set { _FirstName = value; OnPropertyChanged("FirstName"); } }
        private string _MiddleName;
        public string MiddleName { get => _MiddleName; set { _MiddleName = value; OnPropertyChanged("MiddleName"); } }
        private DateTime? _DateBirth;
        public DateTime? DateBirth { get => _DateBirth; set { _DateBirth = value; OnPropertyChanged("DateBirth"); } }
        #endregion
    }
}
