/*
 * Backs the dialog for one employee period: the user picks an employee, either through the staff
 * form or by typing a SNILS, sets the start and end dates and an exclude flag, and save appends a
 * FormsZP_Razd_1_Staff entry to the static FormsZP_Razd_1_Staff_Stat.FormsStaff. Load takes the
 * report year and month from FormsOptions, or the current date when they are 0, then sets defaults
 * by Action: "add" spans the whole month, while "copy" and "edit" take the dates and flag from the
 * given item and call Update. Update is shared by load and the staff form callback and fills the
 * name, SNILS and birth fields from the Staff table. Save requires staff to be set; otherwise the
 * collected messages are shown and the dialog stays open.
 */
using System;
using ReactiveUI;
using System.Reactive;
using System.Reflection;
using PU.Classes;
using System.Linq;
using PU.Models;
using PU.Services;
using Avalonia.Controls;
using System.ComponentModel;
using Avalonia.Threading;

namespace PU.ViewModels
{
    public class ZP_Staff_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Queried by Update and Snils_Leave to load Staff rows.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        private IDialogService _dialogService;
        private Window _mainWindow;

        public string Action { get; set; }

        /// <summary>
        /// Set together with staff in Update and Snils_Leave, so the two always refer to the same
        /// row once either method finds one.
        /// </summary>
        public Staff employee { get; set; }

        public Staff staff { get; set; } //выбранный сотрудник из справочника

        public short YEAR { get; set; }
        public byte MONTH { get; set; }

        public ReactiveCommand<Unit, Unit> staffFrmFrm { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public long staffID;

        /// <summary>
        /// The item passed in for "copy" and "edit"; "copy" edits this object and appends it, while
        /// "edit" only reads it.
        /// </summary>
        private FormsZP_Razd_1_Staff Full_Info { get; set; }

        public Action CloseAction { get; set; }

        private bool allowClose = true;


        /// <summary>
        /// Collects validation messages; Validation clears it, adds to it, and save shows it when
        /// checks fail.
        /// </summary>
        public ValidationService val = new ValidationService();

        /// <summary>
        /// Starts read-only; "add" and "copy" unlock the SNILS field so an employee can be found by
        /// typing a number.
        /// </summary>
        private bool _SnilsReadOnly = true;
        private bool _isStaffFrm = true;

        public ZP_Staff_EditViewModel(Window mainWindow, string action = "", FormsZP_Razd_1_Staff item = null) 
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                staffFrmFrm = ReactiveCommand.Create(staffFrm_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                ZP_Staff_EditViewModel_Load(action, item);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        

        public void ZP_Staff_EditViewModel_Load(string act, FormsZP_Razd_1_Staff items) 
        {
            try
            {
                Action = act;

                // A stored value of 0 means no report period has been set, e.g. ZpMonth 0 falls
                // back to the current month.
                YEAR = FormsOptions.ZpYear != 0 ? FormsOptions.ZpYear : (short)DateTime.Now.Year;
                MONTH = FormsOptions.ZpMonth != 0 ? FormsOptions.ZpMonth : (byte)DateTime.Now.Month;

                switch (this.Action)
                {
                    case "add":

                        SnilsReadOnly = false;

                        // In "add" mode the period defaults to the whole report month, e.g. MONTH
                        // 4 gives day 1 to day 30.
                        Date1 = new DateTime((int)YEAR, (int)MONTH, 1);

                        // дата конца месяца
                        Date2 = new DateTime((int)YEAR,(int)MONTH, DateTime.DaysInMonth((int)YEAR, (int)MONTH));
                        break;

                    case "copy":
                        // The staff form button stays available for "copy" but is turned off for
                        // "edit", where the employee is kept from the item.
                        isStaffFrm = true;
                        SnilsReadOnly = false;

                        Full_Info = items;
                        Date1 = Full_Info.Period_S;
                        Date2 = Full_Info.Period_PO;

                        // Only an Exclude value of 1 checks the box; any other byte value leaves
                        // it unchecked.
                        if (Full_Info.Exclude == 1)
                        {
                            checkExclude = true;
                        }
                        else
                        {
                            checkExclude = false;
                        }
                        
                        // At this point staff is still null, so Update takes the employee ID from
                        // Full_Info.
                        Update();

                        break;

                    case "edit":

                        isStaffFrm = false;
                        SnilsReadOnly = true;

                        Full_Info = items;
                        Date1 = Full_Info.Period_S;
                        Date2 = Full_Info.Period_PO;

                        if (Full_Info.Exclude == 1)
                        {
                            checkExclude = true;
                        }
                        else
                        {
                            checkExclude = false;
                        }

                        Update();

                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public bool Validation()
        {
            bool valid = true;

            // Clearing first stops messages from an earlier failed save from being shown again.
            val.Clear();

            if (staff == null)
            {
                val.Add("Необходимо выбрать Сотрудника!");
                valid = false;
            }
            return valid;
        }

        public void SaveBtn_Click()
        {
            if (Validation())
            {
                try
                {
                    // The shared list is created on first use.
                    if (FormsZP_Razd_1_Staff_Stat.FormsStaff == null)
                    {
                        FormsZP_Razd_1_Staff_Stat.FormsStaff = new System.Collections.Generic.List<FormsZP_Razd_1_Staff>();
                    }

                    // The flag is set before the Action branches, so it is already true if a later
                    // step throws.
                    FormsOptions.isSaveBtn = true;
                    if (Action == "add")
                    {
                        // Date1.Value and Date2.Value throw if a date was cleared; the exception
                        // is logged and the dialog stays open.
                        FormsZP_Razd_1_Staff items = new FormsZP_Razd_1_Staff()
                        {
                            Period_S = Date1.Value.Date,
                            Period_PO = Date2.Value.Date,
                            Staff = staff,
                            Exclude = checkExclude == true ? (byte)1 : (byte)0,
                            StaffID = staff.ID
                        };
                        FormsZP_Razd_1_Staff_Stat.FormsStaff.Add(items);
                    }
                     else if (Action == "copy")
                    {
                        Full_Info.Period_S = Date1.Value.Date;
                        Full_Info.Period_PO = Date2.Value.Date;
                        Full_Info.Staff = staff;
                        Full_Info.StaffID = staff.ID;
                        Full_Info.Exclude = checkExclude == true ? (byte)1 : (byte)0;
                        FormsZP_Razd_1_Staff_Stat.FormsStaff.Add(Full_Info);
                    }
                    else if (Action == "edit")
                    {
                        // "edit" builds a new entry but keeps the employee from Full_Info, so only
                        // the dates and flag come from the dialog.
                        FormsZP_Razd_1_Staff items = new FormsZP_Razd_1_Staff()
                        {
                            Period_S = Date1.Value.Date,
                            Period_PO = Date2.Value.Date,
                            Staff = Full_Info.Staff,
                            Exclude = checkExclude == true ? (byte)1 : (byte)0,
                            StaffID = Full_Info.StaffID
                        };
                        FormsZP_Razd_1_Staff_Stat.FormsStaff.Add(items);
                    }
                    

                    CloseAction.Invoke();    
                }
                catch (Exception ex)
                {
                    log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                }
            }
            else 
            {
                val.Show(_mainWindow);    
            }
        }

        public void staffFrm_Click()
        {
            // Update is passed as the callback, so the fields refresh from FormsOptions.StaffID
            // once the staff form reports a choice. It is cleared first, so closing the form
            // without a choice keeps the employee shown.
            FormsOptions.StaffID = 0;
            _dialogService.ShowDialog_StaffFrm(_mainWindow, Update);
        }

        private void closeBtn_Click()
        {
            CloseAction.Invoke();
        }

        private bool validation()
        {
            bool valid = true;

            if (employee == null && Action != "edit")
            {
                valid = false;
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо выбрать cотрудника!", "Ok");
            }

            return valid;
        }

        public bool SnilsReadOnly 
        {
            get { return this._SnilsReadOnly; }
            set
            {
                this._SnilsReadOnly = value;
                OnPropertyChanged("SnilsReadOnly");
            }
        }

        /// <summary>
        /// Runs when the user leaves the SNILS field: it rebuilds the check digits from the number
        /// typed and looks up the matching employee of the current insurer.
        /// </summary>
        public void Snils_Leave()
        {
            try
            {

                // A null SNILS is treated as empty; the part before the first space is the number,
                // and any check digits after it are recomputed.
                string[] snils_parts = (snils ?? "").Split(' ');

                // The number is used only when it has no underscores and at least 9 characters
                // once hyphens are removed.
                if (snils_parts.Length>0 && !snils_parts[0].Contains("_")  && snils_parts[0].Replace("-","").Length>=9)
                {
                    string control_number = Utils.GetControlSumSSN(snils_parts[0]);
                    // The check value is padded to two digits, e.g. "7" becomes "07", and replaces
                    // whatever followed the space.
                    snils = snils_parts[0] + " " + control_number.PadLeft(2, '0');

                    string num = snils_parts[0].Replace("-","");
                    // The lookup uses the number without hyphens and only this insurer's rows;
                    // with no match the earlier employee and fields stay as they were.
                    Staff employeeN = db.Staff.Where(x => x.InsurerID == Options.InsID && x.InsuranceNumber == num).FirstOrDefault();
                    if (employeeN != null)
                    {
                        employee = employeeN;

                        staff = employeeN;

                        Fam = staff.LastName;
                        Name = staff.FirstName;
                        Otch = staff.MiddleName;
                        Birth = staff.DateBirth?.ToString("dd.MM.yyyy");

                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Picks which employee ID to load: "add", and "copy" once a staff row is set, read
        /// FormsOptions.StaffID from the staff form, while "edit" and the first "copy" load read
        /// Full_Info.StaffID.
        /// </summary>
        public void Update()
        {
            try
            {

                int id = 0;
                if (Action == "add" || (Action == "copy" && staff != null))
                {
                    id = (int)FormsOptions.StaffID;
                }
                else if (Action == "edit" || Action=="copy")
                {
                    id = (int)Full_Info.StaffID;
                }

                // An ID of 0 loads nothing, so the fields keep their current values.
                if (id != 0)
                {
                    // If no row has this ID, staff becomes null and the next line throws; the
                    // exception is logged.
                    staff = db.Staff.Where(x => x.ID == id).FirstOrDefault();

                    Fam = staff.LastName;
                    Name = staff.FirstName;
                    Otch = staff.MiddleName;
                    // An empty insurance number shows as an empty field; otherwise the number and
                    // its stored check value are formatted together.
                    snils = string.IsNullOrEmpty(staff.InsuranceNumber) ? "" : Utils.ParseSNILS(staff.InsuranceNumber, (short)staff.ControlNumber.Value);
                    Birth = staff.DateBirth?.ToString("dd.MM.yyyy");

                    // Keeps employee pointing at the same row as staff.
                    employee = staff;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void ZP_Staff_Edit_FormClosing()
        {
        }



        #region Bindings

        private string _Fam;
        public string Fam
        {
            get { return _Fam; }
            set
            {
                _Fam = value;
                OnPropertyChanged("Fam");
            }
        }

        public bool isStaffFrm
        {
            get { return this._isStaffFrm; }
            set
            {
                this._isStaffFrm = value;
                OnPropertyChanged("isStaffFrm");
            }
        }

        private bool _checkExclude;
        public bool checkExclude
        {
            get { return this._checkExclude; }
            set
            {
                this._checkExclude = value;
                OnPropertyChanged("checkExclude");
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        private string _Otch;
        public string Otch
        {
            get { return _Otch; }
            set
            {
                _Otch = value;
                OnPropertyChanged("Otch");
            }
        }

        private string _snils;
        public string snils
        {
            get { return _snils; }
            set
            {
                _snils = value;
                OnPropertyChanged("snils");
            }
        }
        private string _Birth;
        public string Birth
        {
            get { return _Birth; }
            set
            {
                _Birth = value;
                OnPropertyChanged("Birth");
            }
        }

        /// <summary>
        /// Both dates start as today; only "add", "copy" and "edit" replace them during load.
        /// </summary>
        private DateTime? _Date1 = DateTime.Now.Date;
        public DateTime? Date1
        {
            get { return this._Date1; }
            set
            {
                this._Date1 = value;
                OnPropertyChanged("Date1");
            }
        }

        private DateTime? _Date2 = DateTime.Now.Date;
        public DateTime? Date2
        {
            get { return this._Date2; }
            set
            {
                this._Date2 = value;
                OnPropertyChanged("Date2");
            }
        }

        #endregion
    }
}
