/*
 * Two view models back an add/edit dialog for entries in collections held by
 * DSO_Stat.Static_FormsSZV_DSO_Staff: FormsSZV_DSO_Dsol entries with hours and minutes, and
 * FormsSZV_DSO_Dsoy entries with dates only. Each constructor calls Load, which reads
 * FormsOptions.Action and, for "edit", FormsOptions.RowIndex, so those static values must be set
 * before the view model is built. Load fills the bound properties from the chosen entry or sets
 * defaults. SaveToDB_Click requires both dates, then appends a new entry or writes into the loaded
 * one and closes the window. Exceptions are caught and logged, not rethrown.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    /// <summary>
    /// Edits one FormsSZV_DSO_Dsol entry. Its PP value is shown as two flags: ISCHECKED1 stands for
    /// 1 and ISCHECKED2 stands for 2.
    /// </summary>
    public class DSOLFrmViewModel : ViewModelBase
    {
        #region Services

        private IDialogService _dialogService;
        /// <summary>
        /// The window passed to the constructor. It owns the missing-date message box and is closed
        /// after a save.
        /// </summary>
        private Window _mainWindow;

        /// <summary>
        /// Bound to SaveToDB_Click; created in the constructor before Load runs.
        /// </summary>
        public ReactiveCommand<Unit, Unit> SaveToDB { get; }

        #endregion

        #region Models
        /// <summary>
        /// Set only by Load on "edit". On "add" it stays null, and the "add" branch of
        /// SaveToDB_Click never reads it.
        /// </summary>
        public FormsSZV_DSO_Dsol Dsol { get; set; }
        /// <summary>
        /// Copied once from FormsOptions.Action in Load. With any value other than "add" or "edit",
        /// Load keeps the defaults and a save writes nothing but still closes the window.
        /// </summary>
        private string action { get; set; }

        #endregion
        PU.Models.pu6Entities db = new pu6Entities();
        Services.Logging log = new Services.Logging();

        public DSOLFrmViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                //Команды подключения выполняемых методов
                SaveToDB = ReactiveCommand.Create(SaveToDB_Click);

                Load();
            }
            catch (Exception ex)
            {
                // Inside a constructor, GetCurrentMethod().Name is ".ctor", so the logged text
                // reads "DSOLFrmViewModel_.ctor_" followed by the exception message.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Both dates start at the current date and time. A new entry therefore opens with both
        /// filled, and the missing-date check only fires if the user clears a field.
        /// </summary>
        private DateTime? _datefrom = DateTime.Now;
        private DateTime? _dateto = DateTime.Now;

        private void Load()
        {
            this.action = FormsOptions.Action;
            try
            {
                switch (this.action)
                {
                    case "add":
                        {
                            this.ISCHECKED1 = true;
                            this.ISCHECKED2 = false;
                            break;
                        }
                    case "edit":
                        {
                            // RowIndex must lie between 0 and Count-1 of the collection. Otherwise
                            // the exception is logged, Dsol stays null, and the fields keep their
                            // defaults.
                            Dsol = DSO_Stat.Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.ToList()[FormsOptions.RowIndex];

                            if (Dsol.PP == 1)
                            {
                                this.ISCHECKED1 = true;
                                this.ISCHECKED2 = false;
                            }
                            else if (Dsol.PP == 2)
                            {
                                this.ISCHECKED1 = false;
                                this.ISCHECKED2 = true;
                            }
                            this.datefrom = Dsol.DateFrom;
                            this.dateto = Dsol.DateTo;
                            // Hours and Minutes are nullable. A null shows as an empty field and
                            // saves back as null.
                            this.hours = Dsol.Hours;
                            this.minutes= Dsol.Minutes;
                            // These two lines set the final flag state, whatever the if above did.
                            // PP 1 gives (true, false), and any other value, such as 0 or 3, gives
                            // (false, true).
                            this.ISCHECKED1 = Dsol.PP == 1 ? true : false;
                            this.ISCHECKED2 = this.ISCHECKED1 == !true ? true : false;
                            break;

                        }

                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

            }
        }
        /// <summary>
        /// Runs through the SaveToDB command. On "edit" it relies on Load having set Dsol. If Dsol
        /// is null, the exception is logged and the window stays open.
        /// </summary>
        public void SaveToDB_Click()
        {
            try
            {
                // A missing date shows a warning and returns before anything is written, so the
                // dialog stays open for correction.
                if (!this.datefrom.HasValue || !this.dateto.HasValue)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо заполнить даты начала и окончания периода", "Ok");
                    return;
                }
                switch (this.action)
                {
                    case "add":
                        {
                            // PP comes only from ISCHECKED1: true gives 1, and anything else gives
                            // 2, even when neither flag is set. A null hours or minutes value is
                            // stored as null.
                            var dsol = new FormsSZV_DSO_Dsol
                            {
                                DateFrom = this.datefrom.Value,
                                DateTo = this.dateto.Value,
                                Hours = (short?)this.hours,
                                Minutes = (byte?)this.minutes,
                                PP = (byte)(this.ISCHECKED1 ? 1 : 2)
                            };
                            // The new entry goes to the end of the shared collection, so a later
                            // "edit" reaches it with the last RowIndex.
                            DSO_Stat.Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.Add(dsol);
                            break;
                        }
                    case "edit":
                        {
                            // Fields are written one at a time. Both dates were checked above, so
                            // the entry is not left half updated.
                            this.Dsol.DateFrom = this.datefrom.Value;
                            this.Dsol.DateTo = this.dateto.Value;
                            this.Dsol.Hours = (short?)this.hours;
                            this.Dsol.Minutes = (byte?)this.minutes;
                            this.Dsol.PP = (byte)(this.ISCHECKED1 ? 1 : 2);
                            break;
                        }
                }
                // Reached only when no exception occurred. A failed write leaves the window open,
                // and only the log records the failure.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

            }
        }
        /// <summary>
        /// Starts at 0, so a new entry saves 0 minutes unless the user changes it.
        /// </summary>
        private int? _minutes = 0;
        public int? minutes
        {
            get { return _minutes; }
            set { _minutes = value; OnPropertyChanged(nameof(minutes)); }

        }
        /// <summary>
        /// Starts at 0, like minutes, so a new entry saves 0 hours by default.
        /// </summary>
        private int? _hours = 0;
        public int? hours
        {
            get { return _hours; }
            set { _hours = value; OnPropertyChanged(nameof(hours)); }
        }
        public DateTime? datefrom
        {
            get { return _datefrom; }
            set
            {
                _datefrom = value;
                OnPropertyChanged(nameof(datefrom));
            }
        }
        public DateTime? dateto
        {
            get { return _dateto; }
            set
            {
                _dateto = value;
                OnPropertyChanged(nameof(dateto));
            }
        }
        /// <summary>
        /// The setter does not clear ISCHECKED1. Saving reads only ISCHECKED1, so this flag affects
        /// the stored PP only through its partner.
        /// </summary>
        private bool _ISCHECKED2;

        public bool ISCHECKED2
        {
            get { return _ISCHECKED2; }
            set { _ISCHECKED2 = value; OnPropertyChanged(nameof(ISCHECKED2)); }
        }
        private bool _ISCHECKED1;

        public bool ISCHECKED1
        {
            get { return _ISCHECKED1; }
            set { _ISCHECKED1 = value; OnPropertyChanged(nameof(ISCHECKED1)); }
        }
        private string _MiddleName;

        public string MiddleName
        {
            get { return _MiddleName; }
            set { _MiddleName = value; OnPropertyChanged(nameof(MiddleName)); }
        }

    }
    /// <summary>
    /// Same add/edit flow for FormsSZV_DSO_Dsoy entries, but with no hours or minutes. PP is shown
    /// as three flags: ISCHECKED1, ISCHECKED2 and ISCHECKED3 stand for 1, 2 and 3.
    /// </summary>
    public class DSOYFrmViewModel : ViewModelBase
    {

        #region Services

        private IDialogService _dialogService;
        private Window _mainWindow;


        public ReactiveCommand<Unit, Unit> SaveToDB { get; }

        #endregion

        #region Models
        private string action { get; set; }
        /// <summary>
        /// Set only on "edit". "add" builds its own object instead.
        /// </summary>
        public FormsSZV_DSO_Dsoy Dsoy { get; set; }
        #endregion
        PU.Models.pu6Entities db = new pu6Entities();
        Services.Logging log = new Services.Logging();

        public DSOYFrmViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                //Команды подключения выполняемых методов
                SaveToDB = ReactiveCommand.Create(SaveToDB_Click);

                Load();
            }
            catch (Exception ex)
            {
                // A failure here is logged as "DSOYFrmViewModel_.ctor_" plus the exception
                // message.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        private void Load()
        {
            action = FormsOptions.Action;

            try
            {
                switch (action)
                {
                    case "add":
                        {
                            ISCHECKED1 = true;
                            ISCHECKED2 = false;
                            ISCHECKED3 = false;
                            break;
                        }
                    case "edit":
                        {
                            // RowIndex must be a valid position in the Dsoy collection. An
                            // out-of-range value is logged and leaves Dsoy null.
                            Dsoy = DSO_Stat.Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.ToList()[FormsOptions.RowIndex];

                            if (Dsoy.PP == 1)
                            {
                                ISCHECKED1 = true;
                                ISCHECKED2 = false;
                            }
                            else if (Dsoy.PP == 2)
                            {
                                ISCHECKED1 = false;
                                ISCHECKED2 = true;
                                ISCHECKED3 = false;
                            }

                            datefrom = Dsoy.DateFrom;
                            dateto = Dsoy.DateTo;
                            // These three lines settle the flags whatever the if above did. Each
                            // flag is true only when PP equals its number, so a PP of 0 or above 3
                            // leaves all three false.
                            ISCHECKED1 = Dsoy.PP == 1 ? true : false;
                            ISCHECKED2 = Dsoy.PP == 2 ? true : false;
                            ISCHECKED3 = Dsoy.PP == 3 ? true : false;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

            }
        }

        public void SaveToDB_Click()
        {
            try
            {
                if (!this.datefrom.HasValue || !this.dateto.HasValue)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо заполнить даты начала и окончания периода", "Ok");
                    return;
                }
                switch (this.action)
                {
                    case "add":
                        {
                            // The flags are tested in order 1, 2, 3, and the first set one wins.
                            // If both ISCHECKED2 and ISCHECKED3 are true, pp is 2. If none is set,
                            // pp stays 0.
                            byte pp = 0;
                            if (ISCHECKED1) { pp = 1; }
                            else if (ISCHECKED2) { pp = 2; }
                            else if (ISCHECKED3) { pp = 3; }

                            FormsSZV_DSO_Dsoy dsoy = new FormsSZV_DSO_Dsoy()
                            {
                                DateFrom = datefrom.Value,
                                DateTo = dateto.Value,
                                PP = pp,
                            };
                            // The new entry is appended to the shared collection, so a later
                            // "edit" reaches it with the last RowIndex.
                            DSO_Stat.Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.Add(dsoy);

                            break;
                        }

                    case "edit":
                        {
                            // The dates are written before PP. Both were checked above, so the
                            // entry is not left half updated.
                            this.Dsoy.DateFrom = this.datefrom.Value;
                            this.Dsoy.DateTo = this.dateto.Value;

                            // Uses the same priority as the "add" branch, so the same flags give
                            // the same PP in both.
                            byte pp = 0;
                            if (ISCHECKED1) { pp = 1; }
                            else if (ISCHECKED2) { pp = 2; }
                            else if (ISCHECKED3) { pp = 3; }

                            this.Dsoy.PP = pp;

                            break;
                        }
                }
                // Skipped when an exception is thrown above, so a failed save leaves the dialog
                // open.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

            }
        }
        /// <summary>
        /// Both dates default to the current date and time, so a new entry starts with both filled.
        /// </summary>
        private DateTime? _datefrom = DateTime.Now;
        private DateTime? _dateto = DateTime.Now;
        public DateTime? datefrom
        {
            get { return _datefrom; }
            set
            {
                _datefrom = value;
                OnPropertyChanged(nameof(datefrom));
            }
        }
        public DateTime? dateto
        {
            get { return _dateto; }
            set
            {
                _dateto = value;
                OnPropertyChanged(nameof(dateto));
            }
        }
        /// <summary>
        /// The setters do not clear the other flags. The stored PP comes only from the first-set
        /// rule in SaveToDB_Click.
        /// </summary>
        private bool _ISCHECKED1;

        public bool ISCHECKED1
        {
            get { return _ISCHECKED1; }
            set { _ISCHECKED1 = value; OnPropertyChanged(nameof(ISCHECKED1)); }
        }
        private bool _ISCHECKED2;

        public bool ISCHECKED2
        {
            get { return _ISCHECKED2; }
            set { _ISCHECKED2 = value; OnPropertyChanged(nameof(ISCHECKED2)); }
        }
        private bool _ISCHECKED3;

        public bool ISCHECKED3
        {
            get { return _ISCHECKED3; }
            set { _ISCHECKED3 = value; OnPropertyChanged(nameof(ISCHECKED3)); }
        }

    }
}
