/*
 * Shows every employee in the database as a checkable row and, on save, links each checked
 * employee to the current SZV-M 2016 form with one SaveChanges. LoadForms rebuilds the Grid rows
 * from db.Staff and formats the display columns. The constructor calls it, and so does the
 * callback of the staff dialog opened by Add_Btn. SelectAll pushes its value into every row's
 * CheckIT, and SaveBtn_Click reads CheckIT to decide which rows to insert. Only the "add" action
 * writes anything.
 */
using Avalonia.Collections;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;


namespace PU.ViewModels
{
    public class SZV_M_2016_FillStaffViewModel : ViewModelBase, INotifyPropertyChanged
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
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        private bool _BtnEnabled = true;
        private bool _SumSotrRead = true;
        private bool _SumStraxRead = true;
        /// <summary>
        /// One grid row: display strings built in LoadForms plus ID, the Staff key used when
        /// saving. Only CheckIT raises PropertyChanged, because it is the one value this code
        /// changes after the row is built.
        /// </summary>
        public class Table2 : INotifyPropertyChanged
        {
            private bool _CheckIT;
            public bool CheckIT
            {
                get { return _CheckIT; }
                set
                {
                    _CheckIT = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CheckIT"));
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public string TabelNumber { get; set; }
            public string Sex { get; set; }
            public string Dismissed { get; set; }

        }

        public SZV_M_2016_FillStaffViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {                
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                this.SaveBtn = ReactiveCommand.Create(this.SaveBtn_Click);

                action = FormsOptions.Action;
                LoadForms();
                // The first row is selected in a call queued on the UI thread rather than
                // immediately, and Index then mirrors its position, which is 0 here.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Grid.Count() > 0)
                    {
                        SelectedItems = Grid.First();
                        Index = Grid.IndexOf(SelectedItems);
                    }
                });
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        private int _Index;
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


        private bool _selectAll;
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                // The guard keeps repeated sets of the same value from touching every row again.
                // The queued loop reads SelectAll when it runs, so the rows take whatever value
                // the property holds at that moment.
                if (_selectAll != value)
                {
                    _selectAll = value;
                    OnPropertyChanged("SelectAll");
                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                       foreach (var item in _Grid)
                       {
                           // Each row raises its own PropertyChanged, so its checkbox updates
                           // without the collection being replaced.
                           item.CheckIT = SelectAll;
                       }
                    });
                }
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
                if (validation())
                {
                    if (action == "add")
                    {
                        var added = new List<FormsSZV_M_2016_Staff>();
                        // Only rows with CheckIT set become link rows, all tied to the form in
                        // Transport.ID. If nothing is checked, no row is added, SaveChanges still
                        // runs and the window closes.
                        foreach (var q in _Grid.Where(x => x.CheckIT == true))
                        {
                            var Insert = new FormsSZV_M_2016_Staff()
                            {
                                StaffID = q.ID,                                
                                FormsSZV_M_2016_ID = Transport.ID,
                            };
                            db.FormsSZV_M_2016_Staff.Add(Insert);
                            // added holds exactly the entities queued by this click so the catch
                            // can take them back out.
                            added.Add(Insert);
                        }
                        try
                        {
                            db.SaveChanges();
                            _mainWindow.Close();
                        }
                        catch (Exception ex)
                        {
                            // Removing the still-pending inserts drops them from the context, so a
                            // retry does not save them twice; the error is only logged and the
                            // window stays open.
                            db.FormsSZV_M_2016_Staff.RemoveRange(added);
                            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        private bool validation()
        {
            // Always accepts; what gets saved depends only on which rows are checked.
            return true;
        }

        /// <summary>
        /// Callback for the staff dialog: reloads the full list so the grid reflects staff changes
        /// made in the dialog.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            try
            {
                LoadForms();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public long ID { get; set; }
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
        private ObservableCollection<Table2> _Grid = new ObservableCollection<Table2>();
        public ObservableCollection<Table2> Grid
        {
            get
            {
                return _Grid;
            }
            set
            {
                _Grid = value;
                OnPropertyChanged("Grid");
            }
        }
        private Table2 _SelectedItems;
        public Table2 SelectedItems
        {
            get
            {
                return _SelectedItems;
            }
            set
            {
                _SelectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        /// <summary>
        /// Clears and refills the existing _Grid instance instead of assigning Grid, so bindings
        /// keep the same collection and receive its change notifications. Check marks are lost on
        /// each reload. staffALLcnt is set to the new row count.
        /// </summary>
        public void LoadForms()
        {
            try
            {
                this._Grid.Clear();
               
                foreach (var s in db.Staff.ToList())
                {
                    // FIO joins the three name parts with spaces, and a null part becomes empty
                    // text. INN is zero-padded to 12 characters, so "123" becomes "000000000123",
                    // and an empty INN shows a single space. Sex maps 0 to "М" and any other
                    // non-null value to "Ж". Dismissed shows "У" only for 1.
                    this._Grid.Add(new Table2 {
                        ID = s.ID,
                        FIO = s.LastName + " " + s.FirstName + " " + s.MiddleName,
                        SNILS = Utils.ParseSNILS(s.InsuranceNumber, s.ControlNumber),
                        INN = !string.IsNullOrEmpty(s.INN) ? s.INN.PadLeft(12, '0') : " ",
                        TabelNumber = s.TabelNumber.ToString(),
                        Sex = s.Sex == null ? "" : s.Sex == 0 ? "М" : "Ж",
                        Dismissed = s.Dismissed == null ? " " : s.Dismissed == 1 ? "У" : " ",
                    });                   
                    
                }
                staffALLcnt = Grid.Count();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        private int _staffALLcnt;
        public int staffALLcnt
        {
            get
            {
                return _staffALLcnt;
            }
            set
            {
                _staffALLcnt = value;
                OnPropertyChanged("staffALLcnt");
            }
        }
        private int _staffSELECTEDcnt;
        public int staffSELECTEDcnt
        {
            get
            {
                return _staffSELECTEDcnt;
            }
            set
            {
                _staffSELECTEDcnt = value;
                OnPropertyChanged("staffSELECTEDcnt");
            }
        }

    }
}
