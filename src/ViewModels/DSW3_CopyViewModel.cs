/*
 * Copies one stored DSW-3 register (a FormsDSW_3 record with its FormsDSW_3_Staff rows) into a new
 * record with a new payment number and new dates. The constructor loads the source by id. It puts
 * the source's year, number and dates into the Current* properties and resets the new-data
 * properties. SaveBtn_Click calls validation, which collects messages in val and checks for
 * duplicates against both the source and the database. On success it inserts the new record with
 * copies of the staff rows and closes the main window. The class also has members that fill person
 * fields from a Staff record and pick a department after a selection dialog closes.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using ReactiveUI;
using PU.Classes;
using PU.Models;
using PU.Services;

namespace PU.ViewModels
{
    public class DSW3_CopyViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor; it opens both the department picker and the success message
        /// box.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Owner window for the dialogs and the validation popup; it is closed after a successful
        /// copy.
        /// </summary>
        private Window _mainWindow;

        /// <summary>
        /// Set only by After_Add_Btn_Click; the saved copy takes its department from DSW3source
        /// instead.
        /// </summary>
        public long DepID;
        
        /// <summary>
        /// Entity loaded through db by DSW_EditViewModel_Load; validation and SaveBtn_Click both
        /// read it, so they rely on that load having found a record.
        /// </summary>
        private FormsDSW_3 DSW3source;
        
        #region COPY_PROPERTIES

        /// <summary>
        /// The Current* properties hold the source register's values; validation compares the
        /// entered data against them to detect an unchanged copy.
        /// </summary>
        private string _DepCode_;
        public string DepCode_
        {
            get => _DepCode_;
            set { _DepCode_ = value; OnPropertyChanged(nameof(DepCode_)); }
        }
        
        private string _DepName_;
        public string DepName_
        {
            get => _DepName_;
            set { _DepName_ = value; OnPropertyChanged(nameof(DepName_)); }
        }
        
        private int _CurrentYear;
        public int CurrentYear
        {
            get => _CurrentYear;
            set { _CurrentYear = value; OnPropertyChanged(nameof(CurrentYear)); }
        }
        private string _CurrentNUMBERPAYMENT;
        public string CurrentNUMBERPAYMENT
        {
            get => _CurrentNUMBERPAYMENT;
            set { _CurrentNUMBERPAYMENT = value; OnPropertyChanged(nameof(CurrentNUMBERPAYMENT)); }
        }

        private DateTime? _CurrentDATEPAYMENT;

        public DateTime? CurrentDATEPAYMENT
        {
            get => _CurrentDATEPAYMENT;
            set { _CurrentDATEPAYMENT = value; OnPropertyChanged(nameof(CurrentDATEPAYMENT)); }
        }

        private DateTime? _CurrentDATEEXECUTPAYMENT;

        public DateTime? CurrentDATEEXECUTPAYMENT
        {
            get => _CurrentDATEEXECUTPAYMENT;
            set { _CurrentDATEEXECUTPAYMENT = value; OnPropertyChanged(nameof(CurrentDATEEXECUTPAYMENT)); }
        }

        private DateTime? _CurrentDateFilling;

        public DateTime? CurrentDateFilling
        {
            get => _CurrentDateFilling;
            set { _CurrentDateFilling = value; OnPropertyChanged(nameof(CurrentDateFilling)); }
        }

        #endregion

        #region NEW_DATA
        
        /// <summary>
        /// Starts at 2016, and DSW_EditViewModel_Load sets it to 2016 again.
        /// </summary>
        private int _Year = 2016;
        public int Year
        {
            get => _Year;
            set { _Year = value; OnPropertyChanged(nameof(Year)); }
        }
        
        private string _NUMBERPAYMENT;
        public string NUMBERPAYMENT
        {
            get => _NUMBERPAYMENT;
            set { _NUMBERPAYMENT = value; OnPropertyChanged(nameof(NUMBERPAYMENT)); }
        }

        private DateTime? _DATEPAYMENT;

        public DateTime? DATEPAYMENT
        {
            get => _DATEPAYMENT;
            set { _DATEPAYMENT = value; OnPropertyChanged(nameof(DATEPAYMENT)); }
        }

        private DateTime? _DATEEXECUTPAYMENT;

        public DateTime? DATEEXECUTPAYMENT
        {
            get => _DATEEXECUTPAYMENT;
            set { _DATEEXECUTPAYMENT = value; OnPropertyChanged(nameof(DATEEXECUTPAYMENT)); }
        }

        private DateTime? _DateFilling;

        public DateTime? DateFilling
        {
            get => _DateFilling;
            set { _DateFilling = value; OnPropertyChanged(nameof(DateFilling)); }
        }

        #endregion

        public long ID { get; set; }
        
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        /// <summary>
        /// Runs as the onClosed callback of the department dialog, so it sees the ID the dialog
        /// left in Classes.Transport.ID. If no department has that ID, the code and name fields
        /// keep their previous values.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            try
            {
                Department Transport = db.Department.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                if (Transport != null)
                {
                    DepCode_ = Transport.Code;
                    DepName_ = Transport.Name;
                    DepID = Transport.ID;
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        public void Add_Btn_Click()
        {
            _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, onClosed: After_Add_Btn_Click);
        }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        private string _NumberOFPor;
        public string NumberOFPor
        {
            get => _NumberOFPor;
            set { _NumberOFPor = value; OnPropertyChanged(nameof(NumberOFPor)); }
        }

        public string action { get; set; }



        public Models.Staff staff { get; set; }
        /// <summary>
        /// With action "add", the person is read from db by id and stored in staff. Any other
        /// action reuses the existing staff object, so the caller must set staff before calling.
        /// </summary>
        public void LoadForms(int id)
        {
            try
            {
                if (action == "add")
                {
                    var target = db.Staff.Where(x => x.ID == id).FirstOrDefault();
                    // SNILS text is the insurance number followed by the control number padded to
                    // two digits; for example a control number of 5 appends "05". With no control
                    // number only the insurance number is shown.
                    Snils = (target.ControlNumber == null ? target.InsuranceNumber : target.InsuranceNumber + ((byte)target.ControlNumber).ToString().PadLeft(2, '0'));
                    // The assignment inside the conditional writes 0 into the Staff object itself,
                    // not only into TabelNumber.
                    TabelNumber = (target.TabelNumber == null ? target.TabelNumber = 0 : target.TabelNumber);
                    INN = target.INN;
                    LastName = target.LastName;
                    FirstName = target.FirstName;
                    MiddleName = target.MiddleName;
                    staff = target;
                }
                else
                {
                    var target = this.staff;
                    Snils = (target.ControlNumber == null ? target.InsuranceNumber : target.InsuranceNumber + ((byte)target.ControlNumber).ToString().PadLeft(2, '0'));
                    TabelNumber = (target.TabelNumber == null ? target.TabelNumber = 0 : target.TabelNumber);
                    INN = target.INN;
                    LastName = target.LastName;
                    FirstName = target.FirstName;
                    MiddleName = target.MiddleName;
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        private int _NumberOfReestr;
        public int NumberOfReestr
        {
            get => _NumberOfReestr;
            set { _NumberOfReestr = value; OnPropertyChanged(nameof(NumberOfReestr)); }
        }

        private string _Snils;
        public string Snils
        {
            get => _Snils;
            set { _Snils = value; OnPropertyChanged(nameof(Snils)); }
        }

        private long? _TabelNumber;
        public long? TabelNumber
        {
            get => _TabelNumber;
            set { _TabelNumber = value; OnPropertyChanged(nameof(TabelNumber)); }
        }

        private string _INN;
        public string INN
        {
            get => _INN;
            set { _INN = value; OnPropertyChanged(nameof(INN)); }
        }

        private string _LastName;
        public string LastName
        {
            get => _LastName;
            set { _LastName = value; OnPropertyChanged(nameof(LastName)); }
        }

        private string _FirstName;
        public string FirstName
        {
            get => _FirstName;
            set { _FirstName = value; OnPropertyChanged(nameof(FirstName)); }
        }

        private string _MiddleName;
        public string MiddleName
        {
            get => _MiddleName;
            set { _MiddleName = value; OnPropertyChanged(nameof(MiddleName)); }
        }

        private decimal? _SumSotr;
        public decimal? SumSotr
        {
            get => _SumSotr;
            set { _SumSotr = value; OnPropertyChanged(nameof(SumSotr)); }
        }
        
        private decimal? _SumStrax;
        public decimal? SumStrax
        {
            get => _SumStrax;
            set { _SumStrax = value; OnPropertyChanged(nameof(SumStrax)); }
        }

        private string _SnilsColor = "Gray";
        public string SnilsColor
        {
            get => _SnilsColor;
            set { _SnilsColor = value; OnPropertyChanged(nameof(SnilsColor)); }
        }

        private string _LastNameColor = "Gray";
        public string LastNameColor
        {
            get => _LastNameColor;
            set { _LastNameColor = value; OnPropertyChanged(nameof(LastNameColor)); }
        }

        private string _FirstNameColor = "Gray";
        public string FirstNameColor
        {
            get => _FirstNameColor;
            set { _FirstNameColor = value; OnPropertyChanged(nameof(FirstNameColor)); }
        }
        
        private string _SumSotrColor = "Gray";
        public string SumSotrColor
        {
            get => _SumSotrColor;
            set { _SumSotrColor = value; OnPropertyChanged(nameof(SumSotrColor)); }
        }

        /// <summary>
        /// Collects the messages that validation produces; validation clears it first, so messages
        /// from an earlier save attempt do not pile up.
        /// </summary>
        public ValidationService val = new ValidationService();

        public System.Action CloseAction { get; set; }

        /// <summary>
        /// One context serves the whole view model: the source is loaded through it and the copy is
        /// inserted through it.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        

        /// <summary>
        /// Failures here, including a missing source record, are logged, and the form stays open.
        /// </summary>
        public DSW3_CopyViewModel(Window mainWindow, string NUMBERPAYMENT, int Year, DateTime? DATEPAYMENT, DateTime? DATEEXECUTPAYMENT, DateTime? DateFilling, long id)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                DSW_EditViewModel_Load(NUMBERPAYMENT, Year, DATEPAYMENT, DATEEXECUTPAYMENT, DateFilling, id);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Starts as an empty object and is replaced by the loaded source entity.
        /// </summary>
        public FormsDSW_3 DSW3Data = new FormsDSW_3();
        public void DSW_EditViewModel_Load(string NUMBERPAYMENT, int Year, DateTime? DATEPAYMENT, DateTime? DATEEXECUTPAYMENT, DateTime? DateFilling, long id)
        {
            try
            {
                // Include loads the staff rows along with the register, so the copy loop in
                // SaveBtn_Click has them.
                DSW3source = db.FormsDSW_3
                    .Include(x => x.FormsDSW_3_Staff)
                    .FirstOrDefault(x => x.ID == id);

                DSW3Data = DSW3source;
                #region COPY

                // These assignments fill the Current* display properties that validation compares
                // against.
                CurrentYear = DSW3source.YEAR;
                CurrentNUMBERPAYMENT = DSW3source.NUMBERPAYMENT;
                CurrentDATEPAYMENT = ((DateTime)DSW3source.DATEPAYMENT);
                CurrentDATEEXECUTPAYMENT = ((DateTime)DSW3source.DATEEXECUTPAYMENT);
                CurrentDateFilling = ((DateTime)DSW3source.DateFilling);

                #endregion

                #region ENTITIES

                // The new-data fields are reset so the user must enter a number and dates;
                // validation rejects empty values.
                this.Year = 2016;
                this.NUMBERPAYMENT = null;
                this.DATEPAYMENT = null;
                this.DATEEXECUTPAYMENT = null;
                this.DateFilling = null;

                #endregion
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        public void SaveBtn_Click()
        {
            try
            {
                // When validation fails, the collected messages are shown and nothing is written.
                if (!validation())
                {
                    val.Show(_mainWindow);
                    return;
                }

                // The copy belongs to the current insurer taken from Options.InsID, whatever the
                // source's insurer was.
                FormsDSW_3 newDsw3 = new FormsDSW_3
                {
                    InsurerID = Options.InsID,
                };
                newDsw3.YEAR = (short)this.Year;
                // Trimmed the same way as in validation, so the stored number matches the value
                // the duplicate query compared.
                newDsw3.NUMBERPAYMENT = (this.NUMBERPAYMENT ?? "").Trim();
                // Validation has already rejected null dates, so these casts have values to read.
                newDsw3.DATEPAYMENT = (DateTime)this.DATEPAYMENT;
                newDsw3.DATEEXECUTPAYMENT = (DateTime)this.DATEEXECUTPAYMENT;
                // Keeps the source register's department; a null department stays null.
                newDsw3.DepartmentID = DSW3source.DepartmentID == null ? (long?)null : DSW3source.DepartmentID;
                newDsw3.DateFilling = (DateTime)this.DateFilling;

                FormsDSW_3 ent = newDsw3;
                // Each source staff row gives a new row with the same StaffID and both sums. The
                // rows are attached through the navigation collection, so the one SaveChanges
                // inserts the header and all rows together.
                foreach (var o in DSW3source.FormsDSW_3_Staff.ToList())
                {
                    ent.FormsDSW_3_Staff.Add(new FormsDSW_3_Staff
                    {
                        StaffID = o.StaffID,
                        SUMFEEPFR_EMPLOYERS = o.SUMFEEPFR_EMPLOYERS,
                        SUMFEEPFR_PAYER = o.SUMFEEPFR_PAYER,
                    });
                }

                db.FormsDSW_3.Add(ent);
                db.SaveChanges();

                // The main window closes only after the user confirms the success message.
                _dialogService.ShowDialog_MessageBox(_mainWindow, title: "Успех", mainform: $"Реестр ДСВ-3 успешно скопирован!", type: "Ok", onClosed: () =>
                {
                    _mainWindow.Close();
                });
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Returns false when any required field is missing or when the entered year, number and
        /// payment date match an existing register. Every message goes into val for SaveBtn_Click
        /// to display.
        /// </summary>
        private bool validation()
        {
            bool res = true;
            val.Clear();

            #region Определяем уже прогружаемый реестр

            string numberPaymentNew = (this.NUMBERPAYMENT ?? "").Trim();

            // A number of only spaces trims to "" and counts as missing.
            if (string.IsNullOrEmpty(numberPaymentNew))
            {
                val.Add("Необходимо указать номер поручения");
                res = false;
            }
            if (this.DATEPAYMENT == null)
            {
                val.Add("Необходимо указать дату поручения");
                res = false;
            }
            if (this.DATEEXECUTPAYMENT == null)
            {
                val.Add("Необходимо указать дату исполнения");
                res = false;
            }
            if (this.DateFilling == null)
            {
                val.Add("Необходимо указать дату заполнения Реестра");
                res = false;
            }
            // Duplicate checks run only when all required fields are present, because both compare
            // the entered number and date.
            if (res)
            {
                // Catches a copy whose key fields match its source. For example, source year 2016,
                // number "12", date D, and an entry of 2016, " 12 ", D: the trimmed "12" matches,
                // the dates are equal, and the copy is rejected.
                if (CurrentYear == this.Year)
                {
                    if ((CurrentNUMBERPAYMENT ?? "").Trim() == numberPaymentNew)
                    {
                        if (CurrentDATEPAYMENT == DATEPAYMENT)
                        {
                            val.Add("Платежное поручение с №" + ((CurrentNUMBERPAYMENT ?? "").Trim()) + " от " + CurrentDATEPAYMENT + " уже существует!");
                            res = false;
                        }
                    }
                }

                // Looks for any other register of the same insurer and department with the same
                // year, trimmed number and payment date. The source itself is left out because the
                // check above already covers it. This check can add a second message next to the
                // first.
                if (db.FormsDSW_3.Any(x =>
                    x.InsurerID == Options.InsID &&
                    x.DepartmentID == DSW3source.DepartmentID &&
                    x.ID != DSW3source.ID &&
                    x.YEAR == (short)this.Year &&
                    x.NUMBERPAYMENT == numberPaymentNew &&
                    x.DATEPAYMENT == this.DATEPAYMENT))
                {
                    val.Add("Платежное поручение с №" + ((CurrentNUMBERPAYMENT ?? "").Trim()) + " от " + CurrentDATEPAYMENT + " уже существует!");
                    res = false;
                }
            }

            #endregion

            return res;
        }
    }
}
