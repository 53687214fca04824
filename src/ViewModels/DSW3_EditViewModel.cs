/*
 * Adds or edits one DSW-3 payment-order register in a dialog. In edit mode the constructor loads
 * the register and its department into the bound fields; in add mode DSW3Data stays an unsaved
 * entity whose ID keeps its default. The department dialog returns its choice through Transport.ID
 * to After_Add_Btn_Click. SaveBtn_Click runs validation, creates a register for Options.InsID when
 * not editing, copies the fields with the dates cut to whole days, saves and closes the window.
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
    /// Dialog view model that adds or edits one DSW-3 register (a payment order). The mode comes
    /// from FormsOptions.Action; in "edit" mode Transport.ID is the register's ID. It follows
    /// DSW3_CopyViewModel: the same fields, messages and duplicate rule.
    /// </summary>
    public class DSW3_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// One context serves the dialog; the register loaded in edit mode is tracked by it, so
        /// SaveChanges writes the changed fields back.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        public string action { get; set; }
        /// <summary>
        /// Starts as an unsaved entity so that validation() can read an ID in add mode; it is
        /// replaced by the loaded row in edit mode and by a new tracked row on save.
        /// </summary>
        public FormsDSW_3 DSW3Data = new FormsDSW_3();
        /// <summary>
        /// Null until a department is loaded or chosen, and saved as it is, so a register can have
        /// no department.
        /// </summary>
        public long? DepID;

        private string _DepCode_;
        public string DepCode_ { get => _DepCode_; set { _DepCode_ = value; OnPropertyChanged(nameof(DepCode_)); } }
        private string _DepName_;
        public string DepName_ { get => _DepName_; set { _DepName_ = value; OnPropertyChanged(nameof(DepName_)); } }
        /// <summary>
        /// Defaults to the current year; SaveBtn_Click stores it as a short.
        /// </summary>
        private int _Year = DateTime.Now.Year;
        public int Year { get => _Year; set { _Year = value; OnPropertyChanged(nameof(Year)); } }
        private string _NUMBERPAYMENT;
        public string NUMBERPAYMENT { get => _NUMBERPAYMENT; set { _NUMBERPAYMENT = value; OnPropertyChanged(nameof(NUMBERPAYMENT)); } }
        private DateTime? _DATEPAYMENT;
        public DateTime? DATEPAYMENT { get => _DATEPAYMENT; set { _DATEPAYMENT = value; OnPropertyChanged(nameof(DATEPAYMENT)); } }
        private DateTime? _DATEEXECUTPAYMENT;
        public DateTime? DATEEXECUTPAYMENT { get => _DATEEXECUTPAYMENT; set { _DATEEXECUTPAYMENT = value; OnPropertyChanged(nameof(DATEEXECUTPAYMENT)); } }
        /// <summary>
        /// Defaults to today; the two payment dates start empty and must be entered.
        /// </summary>
        private DateTime? _DateFilling = DateTime.Today;
        public DateTime? DateFilling { get => _DateFilling; set { _DateFilling = value; OnPropertyChanged(nameof(DateFilling)); } }

        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public DSW3_EditViewModel(Window mainWindow)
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
                    // An unknown ID gives null and the next line throws; the catch only logs it.
                    DSW3Data = db.FormsDSW_3.FirstOrDefault(x => x.ID == Transport.ID);
                    Year = DSW3Data.YEAR;
                    NUMBERPAYMENT = DSW3Data.NUMBERPAYMENT;
                    DATEPAYMENT = DSW3Data.DATEPAYMENT;
                    DATEEXECUTPAYMENT = DSW3Data.DATEEXECUTPAYMENT;
                    DateFilling = DSW3Data.DateFilling;
                    DepID = DSW3Data.DepartmentID;
                    // A missing department leaves the code and name fields empty, while DepID
                    // keeps the stored value.
                    Department dep = db.Department.FirstOrDefault(x => x.ID == DepID);
                    if (dep != null)
                    {
                        DepCode_ = dep.Code;
                        DepName_ = dep.Name;
                    }
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        /// <summary>
        /// Callback of the department dialog, which leaves the chosen department in Transport.ID.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            // An ID that matches no department leaves the previous choice in place.
            Department dep = db.Department.FirstOrDefault(x => x.ID == Transport.ID);
            if (dep != null)
            {
                DepCode_ = dep.Code;
                DepName_ = dep.Name;
                DepID = dep.ID;
            }
        }

        public void Add_Btn_Click()
        {
            // Opens the department picker; After_Add_Btn_Click runs when it closes.
            _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, After_Add_Btn_Click);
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
                // In add mode a new register is created for the current insurer and attached to
                // the context here.
                if (action != "edit")
                {
                    DSW3Data = new FormsDSW_3 { InsurerID = Options.InsID };
                    db.FormsDSW_3.Add(DSW3Data);
                }
                DSW3Data.YEAR = (short)Year;
                DSW3Data.NUMBERPAYMENT = (NUMBERPAYMENT ?? "").Trim();
                // The casts cannot meet null because validation() rejects empty dates. Dropping
                // the time keeps the stored date equal to the one the duplicate check compares.
                DSW3Data.DATEPAYMENT = ((DateTime)DATEPAYMENT).Date;
                DSW3Data.DATEEXECUTPAYMENT = ((DateTime)DATEEXECUTPAYMENT).Date;
                DSW3Data.DateFilling = ((DateTime)DateFilling).Date;
                DSW3Data.DepartmentID = DepID;
                // One SaveChanges inserts or updates; the window closes only after it succeeds,
                // otherwise the error is shown.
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
        /// Every missing required field adds its own message; the duplicate check runs only once
        /// all of them are filled.
        /// </summary>
        public bool validation()
        {
            bool res = true;
            val.Clear();
            // The number is trimmed here and again on save, so " 12 " and "12" count as the same
            // payment order.
            string numberPaymentNew = (NUMBERPAYMENT ?? "").Trim();
            if (string.IsNullOrEmpty(numberPaymentNew)) { val.Add("Необходимо указать номер поручения"); res = false; }
            if (DATEPAYMENT == null) { val.Add("Необходимо указать дату поручения"); res = false; }
            if (DATEEXECUTPAYMENT == null) { val.Add("Необходимо указать дату исполнения"); res = false; }
            if (DateFilling == null) { val.Add("Необходимо указать дату заполнения Реестра"); res = false; }
            // The duplicate check needs the payment date, so it runs only when every required
            // field is filled.
            if (res)
            {
                DateTime datePayment = ((DateTime)DATEPAYMENT).Date;
                // A duplicate is a register of the same insurer, year, number and payment date.
                // The register itself is skipped by ID, which matches no saved row in add mode. An
                // existing order 12 blocks another 12 with the same date, but 12 with a different
                // date passes.
                if (db.FormsDSW_3.Any(x => x.InsurerID == Options.InsID && x.ID != DSW3Data.ID && x.YEAR == (short)Year && x.NUMBERPAYMENT == numberPaymentNew && x.DATEPAYMENT == datePayment))
                {
                    val.Add("Платежное поручение с №" + numberPaymentNew + " от " + datePayment.ToShortDateString() + " уже существует!");
                    res = false;
                }
            }
            return res;
        }
    }
}
