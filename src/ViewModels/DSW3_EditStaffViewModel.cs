/*
 * Edits one employee row of a DSW-3 register in a dialog. The constructor reads the mode and
 * register from shared statics, and in edit mode loads the row, its sums and its employee into the
 * bound properties. An employee is chosen in one of two ways: leaving the SNILS field looks the
 * number up among the current insurer's staff, or the staff dialog returns a choice through
 * After_Add_Btn_Click. The staff field links these steps to SaveBtn_Click: null means a new Staff
 * record is created from the typed fields before the register row is inserted or updated and the
 * window closes.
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
    /// Dialog view model for one employee row of a DSW-3 register. The register comes through
    /// Global_Class.DSW3Data and its number and date through Global_Class.info ([0] number, [1]
    /// date); in "edit" mode Transport.ID is the FormsDSW_3_Staff row. It follows
    /// DSW_EditViewModel: one of the two sums only, a new employee is created from an unknown
    /// SNILS.
    /// </summary>
    public class DSW3_EditStaffViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// One context serves the whole dialog, so the row loaded in edit mode stays tracked and
        /// the final SaveChanges writes its changed fields back.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        /// <summary>
        /// Holds the messages of the last validation() run; SaveBtn_Click shows them when a check
        /// fails.
        /// </summary>
        public ValidationService val = new ValidationService();
        public string action { get; set; }
        /// <summary>
        /// The chosen employee; null means SaveBtn_Click will first add a new Staff built from the
        /// form fields.
        /// </summary>
        public Staff staff { get; set; }
        public FormsDSW_3 DSW3Data { get; set; }
        /// <summary>
        /// Loaded in the constructor in edit mode, otherwise created in SaveBtn_Click; its ID lets
        /// validation() skip the row itself in the duplicate check.
        /// </summary>
        public FormsDSW_3_Staff DSW3Staff { get; set; }

        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public DSW3_EditStaffViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                // The mode is read once here; only the value "edit" changes behaviour, and any
                // other value is treated as adding a row.
                action = FormsOptions.Action;
                DSW3Data = Global_Class.DSW3Data;
                // Both the number and the date must be present; with fewer entries NumberOFPor
                // stays null.
                if (Global_Class.info != null && Global_Class.info.Count > 1)
                {
                    NumberOFPor = "Номер поручения № " + Global_Class.info[0] + " от " + Global_Class.info[1];
                }
                if (action == "edit")
                {
                    // BtnEnabled starts true and is cleared only here, so only edit mode turns it
                    // off.
                    BtnEnabled = false;
                    // An unknown ID gives null, the next line then throws, and the catch only logs
                    // it, leaving the form partly filled.
                    DSW3Staff = db.FormsDSW_3_Staff.FirstOrDefault(x => x.ID == Transport.ID);
                    // Null sums show as 0, which validation() and SaveBtn_Click both treat as not
                    // entered.
                    SumSotr = DSW3Staff.SUMFEEPFR_EMPLOYERS ?? 0;
                    SumStrax = DSW3Staff.SUMFEEPFR_PAYER ?? 0;
                    LoadForms(DSW3Staff.StaffID);
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        /// <summary>
        /// Shows the employee with this ID; an unknown ID leaves the form as it is.
        /// </summary>
        public void LoadForms(long id)
        {
            Staff findStaff = db.Staff.FirstOrDefault(x => x.ID == id);
            if (findStaff == null) { return; }
            // The stored number has no control sum, so the control number is appended as two
            // digits with no space: InsuranceNumber 123456789 and ControlNumber 5 give
            // 12345678905.
            Snils = findStaff.ControlNumber == null ? findStaff.InsuranceNumber : findStaff.InsuranceNumber + ((byte)findStaff.ControlNumber).ToString().PadLeft(2, '0');
            TabelNumber = findStaff.TabelNumber;
            INN = findStaff.INN;
            LastName = findStaff.LastName;
            FirstName = findStaff.FirstName;
            MiddleName = findStaff.MiddleName;
            staff = findStaff;
            // A known employee hides the new-employee hint and locks the name fields, because the
            // names now come from the Staff record.
            NewStaffVisible = false;
            FioReadOnly = true;
        }

        /// <summary>
        /// Opens the staff dialog; After_Add_Btn_Click runs when it returns.
        /// </summary>
        public void Add_Btn_Click()
        {
            _dialogService.ShowDialog_StaffFrm(_mainWindow, After_Add_Btn_Click);
        }

        /// <summary>
        /// Callback of the staff dialog, which leaves the chosen employee in FormsOptions.StaffID.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            // Zero means nothing was chosen, and the form is left as it was.
            if (FormsOptions.StaffID != 0)
            {
                LoadForms(FormsOptions.StaffID);
            }
        }

        /// <summary>
        /// Событие ухода с поля "СНИЛС": the control sum is recomputed and a known number loads
        /// that employee.
        /// </summary>
        public void Snils_Leave()
        {
            try
            {
                // Only the part before the first space is kept, so any control sum already typed
                // is dropped and computed again; null becomes empty and fails the length test
                // below.
                string[] split = (Snils ?? "").Split(' ');
                // An underscore means the masked input is not complete. At least nine digits must
                // remain once dashes are removed: "123-456-789 00" keeps "123-456-789", which has
                // nine digits and passes.
                if (split.Length != 0 && !split[0].Contains("_") && split[0].Replace("-", "").Length >= 9)
                {
                    string num = Utils.GetControlSumSSN(split[0]);
                    // The field is rewritten as number, space and two-digit control sum, the same
                    // shape the split above expects the next time the field is left.
                    Snils = split[0] + " " + num.PadLeft(2, '0');
                    string num1 = split[0].Replace("-", "");
                    // The search matches the current insurer and the dashless number only; the
                    // control number is not compared.
                    Staff findStaff = db.Staff.FirstOrDefault(x => x.InsurerID == Options.InsID && x.InsuranceNumber == num1);
                    // When no employee matches, staff is cleared so that saving creates a new
                    // person, the hint is shown and the name fields are unlocked.
                    if (findStaff != null) { LoadForms(findStaff.ID); }
                    else { staff = null; NewStaffVisible = true; FioReadOnly = false; }
                }
                else { NewStaffVisible = false; FioReadOnly = false; }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void INN_Leave()
        {
            // Short values get leading zeros up to 12 characters, so "1234567890" becomes
            // "001234567890"; longer values are left unchanged.
            if (!string.IsNullOrEmpty(INN)) { INN = INN.PadLeft(12, '0'); }
        }

        public void SaveBtn_Click()
        {
            try
            {
                // On failure the messages are shown and the dialog stays open with nothing
                // written.
                if (!validation())
                {
                    val.Show(_mainWindow);
                    return;
                }
                if (staff == null)
                {
                    // An unknown SNILS adds the person to the insurer's staff first.
                    var parseResult = Utils.ParseSNILS_XML(Snils, true);
                    // ParseSNILS_XML splits the field into number and control sum. Dashes are
                    // removed so the number matches what Snils_Leave searches for, and a
                    // TabelNumber of 0 is stored as null.
                    staff = new Staff
                    {
                        InsurerID = Options.InsID,
                        InsuranceNumber = parseResult.num != null ? parseResult.num.Replace("-", "") : "",
                        ControlNumber = parseResult.contrNum != null ? (byte?)parseResult.contrNum : null,
                        LastName = LastName,
                        FirstName = FirstName,
                        MiddleName = MiddleName,
                        INN = INN,
                        TabelNumber = TabelNumber != 0 ? TabelNumber : null
                    };
                    db.Staff.Add(staff);
                    // Saving here gives staff.ID a value before the register row refers to it.
                    db.SaveChanges();
                }
                // Outside edit mode a new row is attached to the register taken from
                // Global_Class.DSW3Data.
                if (action != "edit")
                {
                    DSW3Staff = new FormsDSW_3_Staff { FormsDSW_3_ID = DSW3Data.ID };
                    db.FormsDSW_3_Staff.Add(DSW3Staff);
                }
                DSW3Staff.StaffID = staff.ID;
                // A zero or negative sum is stored as null, so a row keeps only the sums that were
                // actually entered.
                DSW3Staff.SUMFEEPFR_EMPLOYERS = SumSotr > 0 ? SumSotr : null;
                DSW3Staff.SUMFEEPFR_PAYER = SumStrax > 0 ? SumStrax : null;
                // The window closes only after this SaveChanges succeeds; on an exception it stays
                // open and the message box shows the error.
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
        /// Collects every message: SNILS, surname and name required, exactly one of the two sums,
        /// and the same employee at most once in a register.
        /// </summary>
        public bool validation()
        {
            val.Clear();
            bool result = true;
            // The number is checked with spaces and dashes removed, so "123-456-789 05" is checked
            // as "12345678905".
            if (string.IsNullOrEmpty(Snils)) { val.Add("\"Страховой номер\" не заполнен"); result = false; }
            else if (!Utils.ValidateSSN(Snils.Replace(" ", "").Replace("-", ""))) { val.Add("Некорректный страховой номер"); result = false; }
            // A new person (staff null) cannot already be in the register, so the check runs only
            // for an existing employee.
            if (staff != null && DSW3Data != null)
            {
                // For a new row currId is 0, so every existing row for this employee counts as a
                // duplicate; in edit mode the edited row itself is excluded.
                long currId = DSW3Staff?.ID ?? 0;
                if (db.FormsDSW_3_Staff.Any(x => x.FormsDSW_3_ID == DSW3Data.ID && x.StaffID == staff.ID && x.ID != currId))
                {
                    val.Add("Сотрудник уже добавлен в реестр"); result = false;
                }
            }
            // The middle name is optional; only the surname and the first name are required.
            if (string.IsNullOrEmpty(LastName)) { val.Add("\"Фамилия\" не заполнена"); result = false; }
            if (string.IsNullOrEmpty(FirstName)) { val.Add("\"Имя\" не заполнено"); result = false; }
            // This check fails only when both sums are null or zero; nonzero values in both sums
            // pass.
            if ((SumSotr ?? 0) == 0 && (SumStrax ?? 0) == 0) { val.Add("\"Сумма доп.взносов, перечисленных\" не заполнена"); result = false; }
            return result;
        }

        #region Binding
        private string _NumberOFPor;
        public string NumberOFPor { get => _NumberOFPor; set { _NumberOFPor = value; OnPropertyChanged("NumberOFPor"); } }
        private bool _BtnEnabled = true;
        public bool BtnEnabled { get => _BtnEnabled; set { _BtnEnabled = value; OnPropertyChanged("BtnEnabled"); } }
        private bool _NewStaffVisible;
        public bool NewStaffVisible { get => _NewStaffVisible; set { _NewStaffVisible = value; OnPropertyChanged("NewStaffVisible"); } }
        private bool _FioReadOnly;
        public bool FioReadOnly { get => _FioReadOnly; set { _FioReadOnly = value; OnPropertyChanged("FioReadOnly"); } }
        private string _Snils;
        public string Snils { get => _Snils; set { _Snils = value; OnPropertyChanged("Snils"); } }
        private long? _TabelNumber;
        public long? TabelNumber { get => _TabelNumber; set { _TabelNumber = value; OnPropertyChanged("TabelNumber"); } }
        private string _INN;
        public string INN { get => _INN; set { _INN = value; OnPropertyChanged("INN"); } }
        private string _LastName;
        public string LastName { get => _LastName; set { _LastName = value; OnPropertyChanged("LastName"); } }
        private string _FirstName;
        public string FirstName { get => _FirstName; set { _FirstName = value; OnPropertyChanged("FirstName"); } }
        private string _MiddleName;
        public string MiddleName { get => _MiddleName; set { _MiddleName = value; OnPropertyChanged("MiddleName"); } }
        private bool _SumSotrRead = true;
        public bool SumSotrRead { get => _SumSotrRead; set { _SumSotrRead = value; OnPropertyChanged("SumSotrRead"); } }
        private bool _SumStraxRead = true;
        public bool SumStraxRead { get => _SumStraxRead; set { _SumStraxRead = value; OnPropertyChanged("SumStraxRead"); } }
        private decimal? _SumSotr = 0;
        /// <summary>
        /// Сумма, перечисленная сотрудником.
        /// </summary>
        public decimal? SumSotr { get => _SumSotr; set { _SumSotr = value; OnPropertyChanged("SumSotr"); } }
        private decimal? _SumStrax = 0;
        /// <summary>
        /// Сумма, перечисленная страхователем.
        /// </summary>
        public decimal? SumStrax { get => _SumStrax; set { _SumStrax = value; OnPropertyChanged("SumStrax"); } }
        #endregion
    }
}
