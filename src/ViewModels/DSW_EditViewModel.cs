/*
 * Backs a dialog that adds or edits one staff row in the shared list FormsDNP_DSW_STAT.DSW_Staff.
 * The constructor wires the two commands and runs DSW_EditViewModel_Load, which reads the static
 * FormsOptions.Action to pick "add" or "edit" mode. Staff data reaches the fields by three routes:
 * the edit item, a lookup when the Snils box loses focus (Snils_Leave), or the staff dialog's
 * callback (After_Add_Btn_Click → LoadForms). SaveBtn_Click then validates, may insert a new Staff
 * record, re-resolves staff by insurance number and appends a row. The SumSotr and SumStrax
 * setters toggle each other's read flags so only one sum is filled.
 */
using Avalonia;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    public class DSW_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public Action CloseAction { get; set; }
        public FormsDSW_2023 FormDSW = new FormsDSW_2023();
        public string action { get; set; }
        public Staff staff { get; set; }
        private List<String> Information = new List<string>();
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        /// <summary>
        /// One database context serves every query and insert for the lifetime of this view model.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        private bool _BtnEnabled = true;
        private bool _SumSotrRead = true;
        private bool _SumStraxRead = true;
        /// <summary>
        /// Default value for the bound colour properties in the Location region.
        /// </summary>
        private string _SnilsColor = "Gray";
        private string _LastNameColor = "Gray";
        private string _FirstNameColor = "Gray";
        private string _SumSotrColor = "Gray";

        public DSW_EditViewModel(Window mainWindow, List<string> info, FormsDSW_2023_Staff item)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                // Add_Btn opens the staff dialog; SaveBtn validates and commits the row.
                this.Add_Btn = ReactiveCommand.Create(() => Add_Btn_Click());
                this.SaveBtn = ReactiveCommand.Create(() => SaveBtn_Click());
                DSW_EditViewModel_Load(info, item);
            }
            catch (Exception ex)
            {
                // The log entry is type, method and message joined by underscores, e.g.
                // "DSW_EditViewModel_.ctor_" followed by the exception text.
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void DSW_EditViewModel_Load(List<string> info, FormsDSW_2023_Staff item)
        {
            try
            {
                // FormsOptions.Action must be set before this view model is built; any value other
                // than "add" or "edit" leaves every field at its default.
                action = FormsOptions.Action;

                switch (action)
                {
                    case "add":
                        // info must hold at least three items (kind, order number, date); a
                        // shorter list throws here and the catch logs it, skipping the rest of the
                        // load.
                        NumberOFPor = "Номер поручения № " + info[1] + " от " + info[2];
                        // "Сотрудник" clears SumStraxRead and "НЕСотрудник" clears SumSotrRead;
                        // any other value leaves both flags true.
                        if (info[0] == "Сотрудник")
                        {
                            this.SumStraxRead = false;
                        }
                        else if (info[0] == "НЕСотрудник")
                        {
                            this.SumSotrRead = false;
                        }
                        break;
                    case "edit":
                        // In edit mode the bound BtnEnabled flag is turned off.
                        this.BtnEnabled = false;
                        NumberOFPor = "Номер поручения № " + info[1] + " от " + info[2];
                        if (info[0] == "Сотрудник")
                        {
                            this.SumStraxRead = false;
                        }
                        else if (info[0] == "НЕСотрудник")
                        {
                            this.SumSotrRead = false;
                        }
                        // item must be non-null here. If no Staff matches its StaffID, staff stays
                        // null and LoadForms(0) throws in its edit branch, which is caught and
                        // logged there.
                        Staff curStaff = db.Staff.Where(x => x.ID == item.StaffID).FirstOrDefault();
                        this.staff = curStaff;
                        // Assigning the sums goes through their setters, so a positive amount also
                        // clears the other sum's read flag.
                        this.SumSotr = item.SUMFEEPFR_EMPLOYERS ?? item.SUMFEEPFR_EMPLOYERS;
                        this.SumStrax = item.SUMFEEPFR_PAYER ?? item.SUMFEEPFR_PAYER;
                        // The id argument is ignored in edit mode, because LoadForms reads the
                        // staff property when action is not "add".
                        LoadForms(0);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        #region Property
        public bool BtnEnabled
        {
            get
            {
                return _BtnEnabled;
            }
            set
            {
                _BtnEnabled = value;
                OnPropertyChanged("BtnEnabled");
            }
        }

        public bool SumSotrRead
        {
            get
            {
                return _SumSotrRead;
            }
            set
            {
                _SumSotrRead = value;
                OnPropertyChanged("SumSotrRead");
            }
        }

        public bool SumStraxRead
        {
            get
            {
                return _SumStraxRead;
            }
            set
            {
                _SumStraxRead = value;
                OnPropertyChanged("SumStraxRead");
            }
        }
        #endregion

        /// <summary>
        /// Кнопка Сохранить
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                // validation() fills val with messages; on failure they are all shown at once in
                // the else branch.
                if (validation())
                {
                    string snilsNum = "";
                    byte? contrNum = null;
                    // The number and control sum are split only when the Snils has no underscore
                    // and passes the checksum test after removing spaces and hyphens; otherwise
                    // snilsNum stays empty and no insert or lookup happens.
                    if (!string.IsNullOrEmpty(Snils) && !Snils.Contains("_") && Utils.ValidateSSN(Snils.Replace(" ", "").Replace("-", "")))
                    {
                        var parseResult = Utils.ParseSNILS_XML(Snils, true); //Делим на "номер" и "контр.сум"
                        // Hyphens are removed so the stored InsuranceNumber matches the plain
                        // digit form that Snils_Leave and the lookups below search for.
                        snilsNum = parseResult.num != null ? parseResult.num.Replace("-", "") : "";
                        contrNum = parseResult.contrNum != null ? (byte?)parseResult.contrNum : null;
                    }

                    #region Если выбран Новый сотрудник
                    try
                    {
                        //Если выбран Новый сотрудник
                        if (NewStaffVisible && !string.IsNullOrEmpty(snilsNum)) //Если доступно поле "Номер табеля", то это Добавление нового сотрудника
                        {
                            // NewStaffVisible is set true by Snils_Leave only when no record
                            // exists for this insurer. The Any check still prevents a second
                            // record with the same insurer and insurance number.
                            if (!db.Staff.Any(x => x.InsurerID == Options.InsID && x.InsuranceNumber == snilsNum))
                            {
                                Staff insertStaff = new Staff()
                                {
                                    InsurerID = Options.InsID,
                                    InsuranceNumber = snilsNum,
                                    ControlNumber = contrNum,
                                    LastName = LastName,
                                    FirstName = FirstName,
                                    MiddleName = MiddleName,
                                    INN = INN
                                };
                                // A TabelNumber of 0 is stored as null; LoadForms turns null back
                                // into 0 for display, so the two round-trip.
                                if (TabelNumber != null && TabelNumber != 0) { insertStaff.TabelNumber = TabelNumber; } else { insertStaff.TabelNumber = null; }
                                db.Staff.Add(insertStaff);
                                db.SaveChanges();
                            }
                        }
                    }
                    catch (Exception ex) { log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
                    #endregion

                    #region Переменная staff
                    if (!string.IsNullOrEmpty(snilsNum))
                    {
                        // Re-reading after the insert gives staff the database ID of a newly added
                        // record. It also replaces any staff set earlier by Snils_Leave, LoadForms
                        // or edit mode.
                        if (db.Staff.Any(x => x.InsuranceNumber == snilsNum && x.InsurerID == Options.InsID))
                        {
                            staff = db.Staff.First(x => x.InsuranceNumber == snilsNum && x.InsurerID == Options.InsID);
                        }
                    }
                    // Without a staff record no row can be built, so the message is shown and the
                    // dialog stays open.
                    if (staff == null) { val.Add("Не удалось загрузить данные по сотруднику из базы данных!"); val.Show(_mainWindow); return; }
                    #endregion

                    #region Добавление сотрудника в список
                    //Добавляем строчку данных в список для отображения в главной форме
                    if (FormsDNP_DSW_STAT.DSW_Staff == null)
                    {
                        // The shared list is created lazily the first time any row is saved.
                        FormsDNP_DSW_STAT.DSW_Staff = new List<FormsDSW_2023_Staff>();
                    }

                    // Zero or negative sums become null, e.g. SumSotr 0 and SumStrax 150 give
                    // SUMFEEPFR_EMPLOYERS null and SUMFEEPFR_PAYER 150.
                    FormsDSW_2023_Staff note = new FormsDSW_2023_Staff
                    {
                        Staff = staff,
                        StaffID = staff.ID,
                        SUMFEEPFR_EMPLOYERS = SumSotr > 0 ? SumSotr : null,
                        SUMFEEPFR_PAYER = SumStrax > 0 ? SumStrax : null
                    };
                    // The row is only appended; nothing here removes or replaces an earlier row
                    // for the same staff.
                    FormsDNP_DSW_STAT.DSW_Staff.Add(note);
                    #endregion

                    // A static flag that the opener of this dialog can read to learn that a row
                    // was saved.
                    FormsOptions.isSaveBtn = true;

                    // CloseAction must be assigned by the view before saving; if it is null, the
                    // call throws and the outer catch logs it.
                    CloseAction();
                }
                else
                {
                    val.Show(_mainWindow);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Валидация данных
        /// </summary>
        private bool validation()
        {
            // Clearing first stops messages from a previous failed attempt from piling up.
            val.Clear();
            bool result = true;

            //проверка на заполнение "Страховой номер"
            if (string.IsNullOrEmpty(Snils)) { val.Add("\"Страховой номер\" не заполнен"); result = false; }
            else if (!Utils.ValidateSSN(Snils.Replace(" ", "").Replace("-", ""))) { val.Add("Некорректный страховой номер"); result = false; }

            //Проверка на добавление дубликата в текущий раздел
            if (staff != null)
            {
                // The duplicate check runs only once staff is known and compares by StaffID
                // against every row already in the shared list.
                if (FormsDNP_DSW_STAT.DSW_Staff != null)
                {
                    if (FormsDNP_DSW_STAT.DSW_Staff.Any(x => x.StaffID == staff.ID))
                    {
                        val.Add("Сотрудник уже добавлен в реестр"); result = false;
                    }
                }
            }

            //проверка на заполнение "Фамилия"
            if (string.IsNullOrEmpty(LastName)) { val.Add("\"Фамилия\" не заполнена"); result = false; }
            //проверка на заполнение "Имя"
            if (string.IsNullOrEmpty(FirstName)) { val.Add("\"Имя\" не заполнено"); result = false; }
            //Проверка заполения хотя бы одного из двух полей
            if ((SumSotr ?? 0) == 0 & (SumStrax ?? 0) == 0) { val.Add("\"Сумма доп.взносов, перечисленных\" не заполнена"); result = false; }
            // Both checks use the non-short-circuit operator; with null sums the lifted
            // comparisons are false. Example: SumSotr 10 and SumStrax 5 pass the first check but
            // fail this one.
            if (SumSotr > 0 & SumStrax > 0) { val.Add("\"Допустимо заполнить только одну из сумм: перечисленных сотрудником либо страхователем!\""); result = false; }


            return result;
        }

        public void After_Add_Btn_Click()
        {
            try
            {
                // FormsOptions.StaffID is read after the staff dialog closes; 0 means nothing was
                // chosen, so the fields stay unchanged.
                if (FormsOptions.StaffID != 0)
                {
                    long id = FormsOptions.StaffID;
                    // The long ID is cast to int for LoadForms, which uses it only in add mode.
                    LoadForms((int)id);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        #region Binding
        public long ID { get; set; }

        private bool _NewStaffVisible;
        /// <summary>
        /// Besides showing the new-staff fields, this flag tells SaveBtn_Click to insert a new
        /// Staff record.
        /// </summary>
        public bool NewStaffVisible
        {
            get
            {
                return _NewStaffVisible;
            }
            set
            {
                _NewStaffVisible = value;
                OnPropertyChanged("NewStaffVisible");
            }
        }

        private bool _FioReadOnly;
        public bool FioReadOnly
        {
            get
            {
                return _FioReadOnly;
            }
            set
            {
                _FioReadOnly = value;
                OnPropertyChanged("FioReadOnly");
            }
        }

        /// <summary>
        /// Событие ухода с текстбокса: SnilsBox
        /// </summary>
        public void Snils_Leave()
        {
            try
            {
                // A null Snils becomes "", which splits into one empty item; its length 0 fails
                // the check below and leads to the final else.
                string[] split = (Snils ?? "").Split(' ');
                // Only the part before the first space is used. Example: "123-456-789 __" gives
                // "123-456-789", which is 9 digits without hyphens, so the check passes.
                if (split.Length != 0 && !split[0].Contains("_") && split[0].Replace("-", "").Length >= 9)
                {
                    // The control sum is recomputed from the number and padded to two digits, e.g.
                    // a result "5" gives Snils "123-456-789 05".
                    string num = Utils.GetControlSumSSN(split[0]);
                    Snils = split[0] + " " + num.PadLeft(2, '0');
                    string num1 = split[0].Replace("-", "");

                    Staff findStaff = null;
                    findStaff = db.Staff.FirstOrDefault(x => x.InsurerID == Options.InsID && x.InsuranceNumber == num1);

                    // A match copies the three name parts, hides the new-staff fields and locks
                    // the name fields; INN and TabelNumber are not copied.
                    if (findStaff != null) { staff = findStaff; FirstName = staff.FirstName; LastName = staff.LastName; MiddleName = staff.MiddleName; NewStaffVisible = false; FioReadOnly = true; return; }
                    else { NewStaffVisible = true; FioReadOnly = false; return; }
                }
                else { NewStaffVisible = false; FioReadOnly = false; }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Left-pads a non-empty INN to 12 characters, e.g. "1234567890" becomes "001234567890"; a
        /// value already 12 or longer is unchanged.
        /// </summary>
        public void INN_Leave()
        {
            if (!string.IsNullOrEmpty(INN)) { INN = INN.PadLeft(12, '0'); }
        }

        /// <summary>
        /// Кнопка добавления нового сотрудника
        /// </summary>
        public void Add_Btn_Click()
        {
            // After_Add_Btn_Click is passed as the callback, so the chosen staff is loaded once
            // the dialog finishes.
            _dialogService.ShowDialog_StaffFrm(this._mainWindow, After_Add_Btn_Click);
        }




        private string _NumberOFPor;
        public string NumberOFPor
        {
            get
            {
                return _NumberOFPor;
            }
            set
            {
                _NumberOFPor = value;
                OnPropertyChanged("NumberOFPor");
            }
        }

        /// <summary>
        /// Загрузка данных в форму
        /// </summary>
        public void LoadForms(int id)
        {
            try
            {
                // The add branch loads by id; if no record matches, findStaff is null and the next
                // line throws, which the catch logs.
                if (action == "add")
                {
                    Staff findStaff = db.Staff.Where(x => x.ID == id).FirstOrDefault();
                    // Snils is the number followed by the control sum padded to two digits, e.g.
                    // "123456789" with 5 gives "12345678905"; a null control sum leaves just the
                    // number.
                    Snils = findStaff.ControlNumber == null ? findStaff.InsuranceNumber : findStaff.InsuranceNumber + ((byte)findStaff.ControlNumber).ToString().PadLeft(2, '0');
                    // For a null TabelNumber the conditional also writes 0 into the loaded
                    // entity's TabelNumber before showing it.
                    TabelNumber = findStaff.TabelNumber == null ? findStaff.TabelNumber = 0 : findStaff.TabelNumber;
                    INN = findStaff.INN;
                    LastName = findStaff.LastName;
                    FirstName = findStaff.FirstName;
                    MiddleName = findStaff.MiddleName;
                    staff = findStaff;
                }
                else
                {
                    // The edit branch relies on staff already set by DSW_EditViewModel_Load; a
                    // null staff throws and is logged.
                    Staff curStaff = staff;
                    Snils = curStaff.ControlNumber == null ? curStaff.InsuranceNumber : curStaff.InsuranceNumber + ((byte)curStaff.ControlNumber).ToString().PadLeft(2, '0');
                    TabelNumber = curStaff.TabelNumber == null ? curStaff.TabelNumber = 0 : curStaff.TabelNumber;
                    INN = curStaff.INN;
                    LastName = curStaff.LastName;
                    FirstName = curStaff.FirstName;
                    MiddleName = curStaff.MiddleName;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private int _NumberOfReestr;
        /// <summary>
        /// Bound to the view; nothing in this class sets it.
        /// </summary>
        public int NumberOfReestr
        {
            get
            {
                return _NumberOfReestr;
            }
            set
            {
                _NumberOfReestr = value;
                OnPropertyChanged("NumberOfReestr");
            }
        }

        private string _Snils;
        public string Snils
        {
            get
            {
                return _Snils;
            }
            set
            {
                _Snils = value;
                OnPropertyChanged("Snils");
            }
        }

        private long? _TabelNumber;
        public long? TabelNumber
        {
            get
            {
                return _TabelNumber;
            }
            set
            {
                _TabelNumber = value;
                OnPropertyChanged("TabelNumber");
            }
        }

        private string _INN;
        public string INN
        {
            get
            {
                return _INN;
            }
            set
            {
                _INN = value;
                OnPropertyChanged("INN");
            }
        }

        private string _LastName;
        public string LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                _LastName = value;
                OnPropertyChanged("LastName");
            }
        }

        private string _FirstName;
        public string FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                _FirstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        private string _MiddleName;
        public string MiddleName
        {
            get
            {
                return _MiddleName;
            }
            set
            {
                _MiddleName = value;
                OnPropertyChanged("MiddleName");
            }
        }

        private decimal? _SumSotr;
        public decimal? SumSotr
        {
            get
            {
                return _SumSotr;
            }
            set
            {
                _SumSotr = value;
                OnPropertyChanged("SumSotr");

                // Setting 100 clears SumStraxRead and setting 0 sets it back. Null matches neither
                // comparison, so the flag keeps its previous value.
                if (SumSotr > 0) { SumStraxRead = false; }
                if (SumSotr == 0) { SumStraxRead = true; }
            }
        }

        private decimal? _SumStrax;
        public decimal? SumStrax
        {
            get
            {
                return _SumStrax;
            }
            set
            {
                _SumStrax = value;
                OnPropertyChanged("SumStrax");

                // This mirrors the SumSotr setter: a positive value clears SumSotrRead, 0 restores
                // it, and null leaves it as it was.
                if (SumStrax > 0) { SumSotrRead = false; }
                if (SumStrax == 0) { SumSotrRead = true; }
            }
        }
        #endregion

        #region Location
        /// <summary>
        /// Each colour property starts as "Gray" and raises change notification when set.
        /// </summary>
        public string SnilsColor { get { return _SnilsColor; } set { _SnilsColor = value; OnPropertyChanged("SnilsColor"); } }
        public string LastNameColor { get { return _LastNameColor; } set { _LastNameColor = value; OnPropertyChanged("LastNameColor"); } }
        public string FirstNameColor { get { return _FirstNameColor; } set { _FirstNameColor = value; OnPropertyChanged("FirstNameColor"); } }
        public string SumSotrColor { get { return _SumSotrColor; } set { _SumSotrColor = value; OnPropertyChanged("SumSotrColor"); } }
        #endregion
    }
}
