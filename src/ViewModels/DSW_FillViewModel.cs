/*
 * Lets the user tick staff members of the current insurer and enter one of two amounts, sumEmp or
 * sumPayer, then appends the ticked staff to the shared FormsDNP_DSW_STAT.DSW_Staff list. The
 * constructor wires the Add command, reads the caller's info list to set a caption and a read
 * flag, loads staff rows from the database into Grid, and queues selection of the first row on the
 * UI thread. The Add command validates first. On success it copies the ticked staff with the
 * entered amount, sets FormsOptions.isSaveBtn and calls CloseAction. The two amount setters change
 * each other's read flag, and validation rejects both amounts being positive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PU.Services;
using Avalonia.Controls;
using PU.Models;
using PU.Classes;
using Avalonia.Media;
using ReactiveUI;
using System.Reactive;
using System.Reflection;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class DSW_FillViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /* Переменные */
        #region *** Variables ***
        public long InsID;
        int _Index;
        
        #endregion
        /* Переменные */

        /* public переменные */
        #region *** public Variables ***
        public string action { get; set; }
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        /// <summary>
        /// Filled by LoadForms with every Staff entity of the insurer. Add_Btn_Click picks the
        /// ticked ones from here by ID, so it must be loaded before the command runs.
        /// </summary>
        public List<Staff> staff {  get; set; } 
        public Action CloseAction { get; set; } 

        private IDialogService _dialogService;

        /// <summary>
        /// Database context created with this view model; LoadForms reads Staff through it.
        /// </summary>
        private PU.Models.pu6Entities db = new pu6Entities();

        PU.Services.Logging log = new Services.Logging();          
        /// <summary>
        /// Starts as a detached DataGrid and is replaced by the window's "Table1" control when a
        /// window is passed in.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private Window _mainWindow;
        public PU.Services.ValidationService val = new Services.ValidationService();

        public bool showAllStaff { get; set; }
        #endregion
        /* public переменные */

        /* конструктор */
        #region *** Constructor ***
        public DSW_FillViewModel(Window mainWindow, List<string> info)
        {
            try
            {
                _mainWindow = mainWindow;                
                _dialogService = new DialogService();                
                // The button's command runs Add_Btn_Click directly, with no can-execute condition.
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                                
                // Runs before LoadForms so the caption and read flags are set first. LoadForms
                // then fills Grid, which the queued selection below depends on.
                DSW_FillViewModel_Load(info);
                LoadForms();
                if (_mainWindow != null)
                {                    
                    grid = _mainWindow.FindControl<DataGrid>("Table1");                    
                }

                // Posted to the dispatcher instead of run inline, so the selection happens after
                // construction. If Grid is empty nothing is selected and Index keeps 0.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Grid.Count() > 0)
                    {
                        SelectedItems = Grid.First();
                        Index = Grid.IndexOf(SelectedItems);
                    }
                }, Avalonia.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }       
        #endregion
        /* конструктор */

        /* Свойства */
        #region *** Properties ***
        public int Index
        {
            get => _Index;
            set { _Index = value; OnPropertyChanged("Index"); }
        }
        
        public void DSW_FillViewModel_Load(List<string> info)
        {
            try
            {
                // action is set to "add" just before the switch, so the switch takes the "add"
                // case.
                action = "add";

                switch (action)
                {
                    case "add":
                        // A non-empty info is read at indices 0 to 2 and must hold at least three
                        // entries. With fewer, the index error is caught and logged below, and no
                        // flag is changed.
                        if ((info != null) && (info.Count > 0))
                        {
                            NumberOFPor = "Номер поручения № " + info[1] + " от " + info[2];
                            // "Сотрудник" clears SumStraxRead and "НЕСотрудник" clears
                            // SumSotrRead. Any other value leaves both flags at their default
                            // true.
                            if (info[0] == "Сотрудник")
                            {
                                SumStraxRead = false;
                            }
                            else if (info[0] == "НЕСотрудник")
                            {
                                SumSotrRead = false;
                            }                                
                        }                        
                        break;
                    case "edit":
                        break;
                }
                    
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public bool SumSotrRead
        {
            get => _SumSotrRead;
            set
            {
                _SumSotrRead = value;
                OnPropertyChanged("SumSotrRead");
            }
        }
        
        public bool SumStraxRead
        {
            get => _SumStraxRead;
            set
            {
                _SumStraxRead = value;
                OnPropertyChanged("SumStraxRead");
            }
        }

        /// <summary>
        /// Add_Btn_Click declares a local list also named ID, which hides this property inside that
        /// method.
        /// </summary>
        public long ID { get; set; }
       
        /// <summary>
        /// On failed validation the collected messages are shown over the main window and the
        /// window stays open. On success, staff are appended and CloseAction is invoked.
        /// </summary>
        public void Add_Btn_Click()
        {
            try
            {
                if (validation())
                {                  

                   // Selection comes from the CheckIT flags on the grid rows, not from
                   // SelectedItems.
                   List<DSWEditFrmViewClass> List = Grid.Where(x => x.CheckIT == true).ToList();                   
                   
                   List<int> ID = new List<int>();
                   foreach (DSWEditFrmViewClass item  in List)
                   {
                        ID.Add((int)item.ID.Value);
                   }                   
                    List<Staff> stList = new List<Staff>();
                    // Row IDs are matched back to the loaded Staff entities, so only staff present
                    // in staff are added.
                    stList = staff.Where(s => ID.Contains((int)s.ID)).ToList();

                    // Skips staff already in the shared list. For example, if IDs 5 and 7 are
                    // ticked and DSW_Staff already holds StaffID 5, only staff 7 is appended.
                    var existingIds = FormsDNP_DSW_STAT.DSW_Staff?.Select(x => x.StaffID).ToList() ?? new List<long>();
                    var listsStaff = stList.Where(s => !existingIds.Contains(s.ID)).ToList();
                    // Creates the shared list on first use so the Add below has a target.
                    if (FormsDNP_DSW_STAT.DSW_Staff == null)
                        FormsDNP_DSW_STAT.DSW_Staff = new List<FormsDSW_2023_Staff>();

                    foreach (Staff item in listsStaff)
                    {                        
                        // Each new entry stores only the positive amount; a zero, negative or null
                        // amount is stored as null. For example, sumEmp 1500 and sumPayer null
                        // give SUMFEEPFR_EMPLOYERS 1500 and SUMFEEPFR_PAYER null.
                        var staffNew = new FormsDSW_2023_Staff
                        {
                            Staff = item,
                            StaffID = item.ID,
                            SUMFEEPFR_EMPLOYERS = (sumEmp > 0 )? sumEmp : null,
                            SUMFEEPFR_PAYER = (sumPayer > 0) ? sumPayer : null,
                        };

                        FormsDNP_DSW_STAT.DSW_Staff.Add(staffNew);
                    } 
                    ID.Clear();
                    // Set before closing so the caller can see that rows were added.
                    FormsOptions.isSaveBtn= true;
                    CloseAction();                    
                }
                else
                    val.Show(_mainWindow);
                
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        /// <summary>
        /// Clears earlier messages and collects every failing rule rather than stopping at the
        /// first. For example, sumEmp 0 with sumPayer 200 and one ticked row passes. Both amounts
        /// at 300 fail with the "only one of the sums" message.
        /// </summary>
        bool validation()
        {
            val.Clear();
            bool success = true;
            // This check catches neither amount being positive, and the next one catches both
            // being null. Each case adds the message once.
            if (!(sumEmp > 0) && !(sumPayer > 0))
            {
                val.Add("\"Сумма доп.взносов, перечисленных\" не заполнена");
                success = false;
            }
            else if (sumEmp == null && sumPayer == null)
            {
                val.Add("\"Сумма доп.взносов, перечисленных\" не заполнена");
                success = false;
            }

            if (sumEmp > 0 && sumPayer > 0)
            {
                success = false;
                val.Add("Допустимо заполнить только одну из сумм: перечисленных сотрудником либо страхователем!");
            }

            // At least one row must be ticked, whatever the amounts.
            if (Grid.Where(x=>x.CheckIT==true).Count() == 0)
            {
                success = false;
                val.Add("Не выбраны сотрудники");
            }
            return success;
        }

        /// <summary>
        /// Rebuilds Grid and staff from the database for the insurer in Options.InsID.
        /// </summary>
        public void LoadForms()
        {
            try
            {
                InsID = PU.Classes.Options.InsID;
                var list = db.Staff.Where(x => x.InsurerID == InsID).ToList();
                staff= list;               
                // On an empty result Grid is not cleared, so any rows already there stay.
                if (list.Count() != 0)
                {
                    Grid.Clear();
                    foreach (Staff item in list)
                    {
                        string birth = "";
                        if (item.DateBirth != null)
                        {
                            if (item.DateBirth != null)
                            {
                                if (item.DateBirth != null)
                                {
                                    DateTime dt = (DateTime)item.DateBirth;
                                    birth = dt.ToShortDateString();
                                }
                            }
                        }
                        string insurerName = "";                        
                        // Insurer details are read only when showAllStaff is true. During the
                        // constructor's call it still has its default false.
                        if (showAllStaff)
                        {                            
                            if (item.Insurer.TypePayer == 0)
                            {
                                insurerName = (item.Insurer.NameShort != null) ? item.Insurer.NameShort : (item.Insurer.Name != null) ? item.Insurer.Name : "";
                            }
                            else
                            {
                                insurerName = item.Insurer.LastName + " " +
                                        item.Insurer.FirstName + " " +
                                        ((item.Insurer.MiddleName != null) ? item.Insurer.MiddleName : "");
                            }
                        }
                        string regnum = "";

                        if (showAllStaff)
                        {
                            if ((!string.IsNullOrEmpty(item.Insurer.RegNum)))
                            {
                                regnum = PU.Classes.Utils.ParseRegNum(item.Insurer.RegNum);
                            }
                            else
                            {
                                regnum = "";
                            }
                        }

                        var GT = new DSWEditFrmViewClass
                        {
                            ID = item.ID,
                            FIO =  item.LastName + " " + item.FirstName + " " + item.MiddleName,

                            Snils= string.IsNullOrEmpty(item.InsuranceNumber)?"": PU.Classes.Utils.ParseSNILS(item.InsuranceNumber, (short)item.ControlNumber),
                            INN = !string.IsNullOrEmpty(item.INN)? item.INN.PadLeft(12,'0'): " ",
                            TabelNumber = (item.TabelNumber == 0) ? null : item.TabelNumber,                          
                            Sex = (item.Sex == null) ? "" : (item.Sex == 0) ? "М" : "Ж",
                        };
                        Grid.Add(GT);
                    }                    
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Row holder with a CheckIT flag and staff columns; Grid itself is filled with
        /// DSWEditFrmViewClass rows.
        /// </summary>
        public class GirdTable
        {
            public bool CheckIT { get; set; }        
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public long? TabelNumber { get; set; }            
            public string Sex { get; set; }
            public string Dismissed { get; set; }

        }

        private ObservableCollection<DSWEditFrmViewClass> _Grid = new ObservableCollection<DSWEditFrmViewClass>();
        /// <summary>
        /// LoadForms changes this collection in place with Clear and Add, so replacing it through
        /// the setter is needed only to swap in a new collection.
        /// </summary>
        public ObservableCollection<DSWEditFrmViewClass> Grid
        {
            get => _Grid;
            set { _Grid = value; OnPropertyChanged("Grid"); }
        }

    #region properties
        DSWEditFrmViewClass _SelectedItems;
        /// <summary>
        /// Set to the first row by the constructor's queued callback, which also sets Index to that
        /// row's position.
        /// </summary>
        public DSWEditFrmViewClass SelectedItems
        {
            get => _SelectedItems;
            set { _SelectedItems = value; OnPropertyChanged("SelectedItems"); }          
        }

        string _NumberOFPor;
        public string NumberOFPor
        {
            get => _NumberOFPor;
            set { _NumberOFPor = value; OnPropertyChanged("NumberOFPor"); }
        }

        decimal? _SumSotr;
        public decimal? SumSotr
        {
            get => _SumSotr;
            set { _SumSotr = value; OnPropertyChanged("SumSotr"); }
        }

        bool _SumSotrRead = true;
        

        decimal? _SumStrax;
        public decimal? SumStrax
        {
            get => _SumStrax;
            set { _SumStrax = value; OnPropertyChanged("SumStrax"); }
        }

        bool _SumStraxRead = true;

        decimal? _sumEmp;
        /// <summary>
        /// A positive value sets SumStraxRead to false, and exactly 0 sets it back to true. Null or
        /// negative values leave the flag as it was. For example, 100 then 0 then null ends with
        /// SumStraxRead true.
        /// </summary>
        public decimal? sumEmp
        {
            get => _sumEmp;
            set
            {
                _sumEmp = value;
                OnPropertyChanged("sumEmp");

                if (sumEmp > 0)
                {
                    SumStraxRead = false;
                }
                if (sumEmp == 0)
                    SumStraxRead = true;
                
            }
        } 
        decimal? _sumPayer;
        /// <summary>
        /// Mirrors sumEmp: a positive value sets SumSotrRead to false, exactly 0 restores it to
        /// true, and null or negative values change nothing.
        /// </summary>
        public decimal? sumPayer
        {
            get => _sumPayer;
            set
            {
                _sumPayer = value;
                OnPropertyChanged("sumPayer");
                if (sumPayer > 0)
                {
                    SumSotrRead = false;
                }

                if (sumPayer == 0)
                    SumSotrRead = true;
            }
        }

        /// <summary>
        /// Starts as "Gray" and is changed only through this setter.
        /// </summary>
        private string _sumEmpColor = "Gray";
        public string sumEmpColor
        {
            get => _sumEmpColor;
            set { _sumEmpColor = value; OnPropertyChanged("sumEmpColor"); }
        }
    #endregion
        #endregion

    }
}
