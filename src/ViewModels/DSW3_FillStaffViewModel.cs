/*
 * A dialog view model that lists the current insurer's staff in a grid, lets the user tick rows,
 * and links the ticked staff to the DSW-3 form handed over through Global_Class.DSW3Data, using
 * the two sums entered in the dialog. The constructor takes that shared form, builds the caption
 * and the grid, and then clears the shared fields. Add_Btn runs Add_Btn_Click, which skips staff
 * already on the form, saves in batches of 200 and closes the window. The constructor, the load
 * methods and the add method catch exceptions and log them instead of rethrowing.
 */
using System;
using System.ComponentModel;
using PU.Models;
using Avalonia.Controls;
using PU.Classes;
using PU.Services;
using ReactiveUI;
using System.Reactive.Subjects;
using Avalonia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using System.Linq;
using System.Reflection;
using System.Reactive;
using Avalonia.Interactivity;

namespace PU.ViewModels
{
    public class DSW3_FillStaffViewModel: ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// One context per dialog; it reads Staff for the grid and saves the new FormsDSW_3_Staff
        /// rows.
        /// </summary>
        private pu6Entities db;
        public long InsID;
        public string action { get; set; }

        private IDialogService _dialogService;
        private Window _mainWindow;
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        private Logging log;

        public List<Staff> staff { get; set; }
        int _Index;
		public DSW3_FillStaffViewModel(Window mainWindow)
        {
            db = new pu6Entities();
            log = new Logging();
            
            try
			{
				_mainWindow = mainWindow;
				_dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                DSW3Data = Global_Class.DSW3Data;
				DSW_FillViewModel_Load();
				LoadForms();

                Global_Class.info?.Clear();
				// Because the shared field is cleared here, a second dialog opened without setting
				// it again gets null, and Add_Btn_Click then saves nothing.
				Global_Class.DSW3Data = null;

				// SystemIdle priority defers the first-row selection until the dispatcher has
				// handled the queued work, including the grid binding.
				Dispatcher.UIThread.InvokeAsync(() => 
				{
                    if (Grid.Count() > 0)
                    {
                        SelectedItems = Grid.First();
                        Index = Grid.IndexOf(SelectedItems);
                    }
                }, DispatcherPriority.SystemIdle);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
		}

        public int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        public FormsDSW_3 DSW3Data{ get; set;}

        public void DSW_FillViewModel_Load()
        {
            try
            {
                action = "add";
				if (DSW3Data != null)
				{
                    // The caption is built from the form's payment number and its date in the
                    // short date format.
                    NumberOFPor = "№ " + DSW3Data.NUMBERPAYMENT + "  от " + DSW3Data.DATEPAYMENT.ToShortDateString();
				}
			}
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public bool showAllStaff { get; set; }
        public void Add_Btn_Click()
        {
			try
			{
                // Without a form there is no ID to link rows to, so the click does nothing and the
                // window stays open.
                if (DSW3Data == null)
                {
                    return;
                }

                if (!Grid.Any(x => x.CheckIT == true))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для начала копирования необходимо выделить хотя бы одного сотрудника!", "warning");
                    return;
                }
				
                // Rows whose ID is null become 0 and are then dropped, so only rows with a real ID
                // can be added.
                List<long> StaffList = Grid.Where(x => x.CheckIT == true).Select(x => x.ID ?? 0).Where(x => x != 0).ToList();

                var dsw3StaffList = db.FormsDSW_3_Staff.Where(x => x.FormsDSW_3_ID == DSW3Data.ID).Select(x => x.StaffID).ToList();

                // Except removes staff already linked to this form and also any repeated IDs. For
                // example, ticked {5, 7, 9} with {7} already on the form adds only 5 and 9.
                var AddInDsw3StaffList = StaffList.Except(dsw3StaffList).ToList();

                var addFillSotr = 0;

                foreach (var item in AddInDsw3StaffList)
				{
                    addFillSotr++;
                    var tmp = new FormsDSW_3_Staff()
                    {
                        FormsDSW_3_ID = DSW3Data.ID,
                        StaffID = item,
                        SUMFEEPFR_EMPLOYERS = sumEmp.GetValueOrDefault(),
                        SUMFEEPFR_PAYER = sumPayer.GetValueOrDefault()
                    };
                    db.FormsDSW_3_Staff.Add(tmp);

                    // Saves in batches of 200: with 450 new rows, saves run after rows 200 and
                    // 400, and the final save commits the last 50.
                    if (addFillSotr % 200 == 0)
                    {
                        db.SaveChanges();
                    }
                }
                
                db.SaveChanges();

				// The window closes only after the final save; if an exception occurs, it stays
				// open, and batches already saved remain in the database.
				_mainWindow.Close();
			}
			catch (Exception ex)
			{
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}

        public void LoadForms()
        {
			try
			{
                InsID = Options.InsID;

                var tmp = db.Staff.Where(x => x.InsurerID == InsID).OrderBy(x => x.LastName).ToList();
                staff = tmp;

                // Clearing first means that calling the load again refills the grid without
                // duplicating rows.
                Grid.Clear();

                if (tmp.Count() != 0)
                {
                    foreach (var item in tmp)
                    {
                        var controlnumber = "";
                        if (item.ControlNumber != null)
                        {
                            // The control number is padded to two digits, so 5 becomes "05".
                            controlnumber = item.ControlNumber == null ? "" : item.ControlNumber.Value.ToString().PadLeft(2, '0');
                        }

                        var addobj = new DSWEditFrmViewClass()
                        {
                            ID = item.ID,

                            FIO = item.LastName + " " + item.FirstName + " " + item.MiddleName,
                            Snils = !string.IsNullOrEmpty(item.InsuranceNumber) ? item.InsuranceNumber.Substring(0, 3) + "-" + item.InsuranceNumber.Substring(3, 3) + "-" + item.InsuranceNumber.Substring(6, 3) + " " + controlnumber : "",
                            INN = (!string.IsNullOrEmpty(item.INN)) ? item.INN.PadLeft(12, '0') : " ",
                            TabelNumber = item.TabelNumber,
                            Sex = item.Sex == null ? "" : (item.Sex == 0 ? "М" : "Ж"),
                            Dismissed = item.Dismissed,
                            DismissedText = item.Dismissed == null ? " " : (item.Dismissed == 1 ? "У" : " ")
                        };

                        Grid.Add(addobj);
                    }
                }

            }
			catch (Exception ex)
			{
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}

        ObservableCollection<DSWEditFrmViewClass> _Grid = new ObservableCollection<DSWEditFrmViewClass>();
        public ObservableCollection<DSWEditFrmViewClass> Grid { get => _Grid; set { _Grid = value; OnPropertyChanged("Grid"); } }

        DSWEditFrmViewClass _SelectedItems;
        public DSWEditFrmViewClass SelectedItems { get => _SelectedItems; set { _SelectedItems = value; OnPropertyChanged("SelectedItems"); } }

        string _NumberOFPor;
        public string NumberOFPor { get => _NumberOFPor; set { _NumberOFPor = value; OnPropertyChanged("NumberOFPor"); } }

        bool _SumSotrRead = true;
        public bool SumSotrRead { get => _SumSotrRead; set { _SumSotrRead = value; OnPropertyChanged("SumSotrRead"); } }

        bool _SumStraxRead = true;
        public bool SumStraxRead { get => _SumStraxRead; set { _SumStraxRead = value; OnPropertyChanged("SumStraxRead"); } }

        /// <summary>
        /// Both sums start at zero and are copied into every row that Add_Btn_Click creates.
        /// </summary>
        decimal? _sumEmp = 0.00m;
        public decimal? sumEmp { get => _sumEmp; set { _sumEmp = value; OnPropertyChanged("sumEmp"); } }

        decimal? _sumPayer = 0.00m;
        public decimal? sumPayer { get => _sumPayer; set { _sumPayer = value; OnPropertyChanged("sumPayer"); } }

        string _sumEmpColor = "Gray";
        public string sumEmpColor { get => _sumEmpColor; set { _sumEmpColor = value; OnPropertyChanged("sumEmpColor"); } }

        /// <summary>
        /// Selects the first grid row and sets Index to its position (0). This is the same step
        /// that the constructor defers to idle priority.
        /// </summary>
        private void cvk()
        {
            if (Grid.Count() > 0)
            {
                SelectedItems = Grid.First();
                Index = Grid.IndexOf(SelectedItems);
            }
        }
    }
}
