/*
 * Lets the user pick one employee for an SZV-M 2016 form and saves that link as a
 * FormsSZV_M_2016_Staff row. The mode comes from FormsOptions.Action. In "add" mode the employee
 * is chosen through the staff dialog opened by Add_Btn, whose callback reads FormsOptions.StaffID
 * and calls LoadForms. In "edit" mode the constructor finds the existing link row by Transport.ID
 * and loads its employee at once. LoadForms copies the employee's fields into bindable properties
 * and stores the entity in staff, which SaveBtn_Click needs because validation rejects a null
 * staff.
 */
using Avalonia.Collections;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;


namespace PU.ViewModels
{
    public class SZV_M_2016_EditStaffViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public Action CloseAction { get; set; }

        public string action { get; set; }

        public Staff staff { get; set; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public FormsDSW_2023 FormDSW = new FormsDSW_2023();
        private List<string> Information = new List<string>();
        /// <summary>
        /// A single context serves the whole view model: the Staff entity loaded by LoadForms and
        /// the link rows added or updated in SaveBtn_Click all go through it.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        /// <summary>
        /// Collects validation and save-error messages; it is cleared before each use and displayed
        /// with Show over _mainWindow.
        /// </summary>
        public ValidationService val = new ValidationService();

        /// <summary>
        /// Both read flags start true, and setting SumSotr or SumStrax flips the other one's flag.
        /// </summary>
        private bool _BtnEnabled = true;
        private bool _SumSotrRead = true;
        private bool _SumStraxRead = true;

        /// <summary>
        /// Colour names start as "Gray"; only the Color property setters below change them.
        /// </summary>
        private string _SnilsColor = "Gray";
        private string _LastNameColor = "Gray";
        private string _FirstNameColor = "Gray";
        private string _SumSotrColor = "Gray";
        public SZV_M_2016_EditStaffViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);

                this.SaveBtn = ReactiveCommand.Create(this.SaveBtn_Click);

                // The mode is read once here, and SaveBtn_Click and LoadForms compare against this
                // copy, so a value other than "add" or "edit" makes both skip their database work.
                action = FormsOptions.Action;
                
                if (action == "edit")
                {
                    // In edit mode Transport.ID is the ID of the existing link row, not of the
                    // form, and its StaffID selects the employee to show. If no row matches,
                    // _FormStaff is null, the next line throws, and the catch only logs it,
                    // leaving every field empty.
                    var _FormStaff = db.FormsSZV_M_2016_Staff.Where(x => x.ID == Transport.ID).FirstOrDefault();
                    long _StaffID = (int)_FormStaff.StaffID;
                    LoadForms((int)_StaffID);
                }
            }
            catch (Exception ex)
            {
                // Log entries have the form ClassName_MethodName_message; inside a constructor the
                // method name reported by reflection is ".ctor".
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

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
        public void SaveBtn_Click()
        {
            try
            {
                // validation fills val with its messages; when it fails they are shown in the else
                // branch and nothing is written.
                if (validation())
                {
                    if (action == "add")
                    {
                        // In add mode Transport.ID is the parent form's ID, so the new row links
                        // the chosen employee to that form.
                        var Insert = new FormsSZV_M_2016_Staff()
                        {                            
                            StaffID = staff.ID,                           
                            FormsSZV_M_2016_ID = Transport.ID,
                        };
                        db.FormsSZV_M_2016_Staff.Add(Insert);
                        try
                        {
                            db.SaveChanges();
                            // The dialog closes only after SaveChanges succeeds. If saving throws,
                            // the window stays open and the error is logged and shown.
                            _mainWindow.Close();
                        }
                        catch (Exception ex)
                        {
                            // Removing an entity that is still only pending addition drops it from
                            // the context, so a later click adds one fresh row instead of saving
                            // this one as well.
                            db.FormsSZV_M_2016_Staff.Remove(Insert);
                            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                            // val is cleared first so earlier validation messages are not shown
                            // again beside the save error.
                            this.val.Clear();
                            this.val.Add("Ошибка сохранения: " + ex.Message);
                            val.Show(_mainWindow);
                        }
                    }
                    else if (action == "edit")
                    {
                        // Loads the link row again by Transport.ID, as the constructor does; if it
                        // is gone, Update is null and the outer catch logs the resulting
                        // exception.
                        var Update = db.FormsSZV_M_2016_Staff.Where(x => x.ID == Transport.ID).FirstOrDefault();

                        Update.StaffID = staff.ID;
                        
                        db.FormsSZV_M_2016_Staff.Update(Update);
                        try
                        {
                            db.SaveChanges();
                            _mainWindow.Close();
                        }
                        catch (Exception ex)
                        {
                            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                            this.val.Clear();
                            this.val.Add("Ошибка сохранения: " + ex.Message);
                            val.Show(_mainWindow);
                        }
                    }

                }
                else
                {
                    val.Show(_mainWindow);
                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the inner save blocks, such as a missing row in edit mode,
                // are only logged; the window stays open and no message is shown.
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Returns false only when no employee has been loaded into staff; val is cleared first so
        /// each call starts with a fresh message list.
        /// </summary>
        private bool validation()
        {
            this.val.Clear();
            bool ReturnVal = true;


            if (staff == null)
            {
                this.val.Add("Сотрудник не выбран");
                ReturnVal = false;
            }
            return ReturnVal;
        }

        public void After_Add_Btn_Click()
        {
            try
            {
                // FormsOptions.StaffID is read when the staff dialog calls back, so it must
                // already hold the ID chosen there.
                long _StaffID = FormsOptions.StaffID;

                LoadForms((int)_StaffID);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public long ID { get; set; }
        /// <summary>
        /// Opens the staff dialog over _mainWindow with After_Add_Btn_Click as its callback, which
        /// is how a chosen employee reaches LoadForms.
        /// </summary>
        public void Add_Btn_Click()
        {
            _dialogService.ShowDialog_StaffFrm(_mainWindow, After_Add_Btn_Click);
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
        /// Looks up Staff by id, copies its fields into the bound properties and keeps the entity
        /// in staff for SaveBtn_Click. Both mode branches do the same work, and any other action
        /// leaves everything untouched. A missing id gives a null Staff, and the resulting
        /// exception is logged.
        /// </summary>
        public void LoadForms(int id)
        {
            try
            {                
                if (action == "add")
                {
                    
                    var Staff = db.Staff.Where(x => x.ID == id).FirstOrDefault();
                    
                    // Without a control number the SNILS is the insurance number alone; otherwise
                    // the control number is padded to two digits and appended, so "111" with
                    // control number 5 gives "11105".
                    this.Snils = Staff.ControlNumber == null ? Staff.InsuranceNumber : Convert.ToString((Staff.InsuranceNumber) + Convert.ToString(Staff.ControlNumber).PadLeft(2, '0'));
                    // A null table number becomes 0 both here and on the loaded Staff entity
                    // itself, because the null-coalescing branch assigns back to the entity.
                    this.TabelNumber = Staff.TabelNumber ?? (Staff.TabelNumber = 0);
                    this.INN = Staff.INN;
                    this.LastName = Staff.LastName;
                    this.FirstName = Staff.FirstName;
                    this.MiddleName = Staff.MiddleName;
                    this.staff = Staff;
                   
                }
                else if (action == "edit")
                {
                    var Staff = db.Staff.Where(x => x.ID == id).FirstOrDefault();

                    this.Snils = Staff.ControlNumber == null ? Staff.InsuranceNumber : Convert.ToString((Staff.InsuranceNumber) + Convert.ToString(Staff.ControlNumber).PadLeft(2, '0'));
                    this.TabelNumber = Staff.TabelNumber ?? (Staff.TabelNumber = 0);
                    this.INN = Staff.INN;
                    this.LastName = Staff.LastName;
                    this.FirstName = Staff.FirstName;
                    this.MiddleName = Staff.MiddleName;
                    this.staff = Staff;
                }

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name +"_"+ System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        private  int _NumberOfReestr;
        public  int NumberOfReestr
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
                // SumSotr and SumStrax lock each other: a positive value here clears SumStraxRead,
                // and exactly 0 sets it again. Null and negative values leave the flag as it was,
                // because lifted comparisons with null are false.
                if (SumSotr > 0)
                {
                    SumStraxRead = false;
                }
                if (SumSotr == 0)
                {
                    SumStraxRead = true;
                }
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
                // Mirror of SumSotr: a positive SumStrax clears SumSotrRead and 0 sets it, while
                // null or negative values change nothing.
                if (SumStrax > 0)
                {
                    SumSotrRead = false;
                }
                if (SumStrax == 0)
                {
                    SumSotrRead = true;
                }
            }
        }

        public string SnilsColor {
            get
            {
                return _SnilsColor;
            }
            set
            {
                _SnilsColor = value;
                OnPropertyChanged("SnilsColor");
            }
        }
        public string LastNameColor {
            get
            {
                return _LastNameColor;
            }
            set
            {
                _LastNameColor = value;
                OnPropertyChanged("LastNameColor");
            }
        }
        public string FirstNameColor {
            get
            {
                return _FirstNameColor;
            }
            set
            {
                _FirstNameColor = value;
                OnPropertyChanged("FirstNameColor");
            }
        }
        public string SumSotrColor {
            get
            {
                return _SumSotrColor;
            }
            set
            {
                _SumSotrColor = value;
                OnPropertyChanged("SumSotrColor");
            }
        }

    }
}
