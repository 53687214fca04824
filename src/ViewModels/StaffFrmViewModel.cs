/*
 * Backs a staff list window. It loads the staff records of the insurer in Options.InsID into a
 * master list of display rows, and copies the rows that match the search text into the bound
 * StaffGrid. Changing SearchText reruns that filter and tries to keep the same row selected. Add,
 * edit and delete reload the grid and then choose a row in a callback posted to the UI dispatcher.
 * SelectBtn stores the chosen staff ID in selectedStaff and FormsOptions and then calls
 * CloseAction, so that action must be assigned before the command runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using Avalonia.Controls;
using Avalonia.Threading;

namespace PU.ViewModels
{
    public class StaffFrmViewModel : ViewModelBase
    {
        List<StaffObject> staffList = new List<StaffObject>();
        public long StaffID { get; set; }

        /// <summary>
        /// Copied from Options.InsID by previewInit during construction; dataGrid_upd reads
        /// Options.InsID directly, not this field.
        /// </summary>
        public long InsID;
        public string action {get;set;}
        /// <summary>
        /// Invoked by SelectBtn with no null check, so it must be set before that command runs.
        /// </summary>
        public Action CloseAction {get;set;}

        /// <summary>
        /// Replaced by a new list on each SelectBtn call, so it holds at most one ID.
        /// </summary>
        public System.Collections.Generic.List<long> selectedStaff = new System.Collections.Generic.List<long>();
        public bool showAllStaff {get;set;}
        
        List<PU.Models.Staff> ins = new List<PU.Models.Staff>();
        /// <summary>
        /// Unfiltered rows rebuilt by dataGrid_upd; StaffGrid holds references to a filtered subset
        /// of these same objects.
        /// </summary>
        private readonly List<StaffGridClass> _allStaff = new List<StaffGridClass>();
        Logging log = new Logging();
        private string _searchText = string.Empty;
        private readonly IDialogService _dialogService;
        private readonly Window _mainWindow;

        /// <summary>
        /// Creates the commands, then loads the grid; ApplyFilter already selects the first row,
        /// and the posted callback selects it again once queued UI work has run. Any exception is
        /// only logged, so members assigned after the failing step keep their defaults.
        /// </summary>
        public StaffFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                this._dialogService = new DialogService();
                previewInit();

                SelectBtnClick = ReactiveCommand.Create(SelectBtn);
                StaffEdit_Add = ReactiveCommand.Create(StaffEdit_Add_Click);
                StaffEdit_Edit = ReactiveCommand.Create(StaffEdit_Edit_Click);
                StaffEdit_Del = ReactiveCommand.Create(StaffEdit_Del_Click);
                ClearSearch = ReactiveCommand.Create(() => { SearchText = string.Empty; });

                this.dataGrid_upd();

                // Дополнительная инициализация после загрузки данных
                Dispatcher.UIThread.InvokeAsync(() => {
                    if (StaffGrid.Count() > 0)
                    {
                        SelectedFile = StaffGrid.First();
                        Index = StaffGrid.IndexOf(SelectedFile);
                    }
                }, DispatcherPriority.Normal);
                
            }
            catch (Exception e)
            {
                // Joins type name, method name and message with underscores; inside a constructor
                // the method name is ".ctor", giving "StaffFrmViewModel_.ctor_" followed by the
                // message.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Null is stored as empty, so setting null while the text is already empty raises
                // no change and does not refilter.
                var v = value ?? string.Empty;
                if (_searchText != v)
                {
                    _searchText = v;
                    OnPropertyChanged("SearchText");
                    // HasSearchText is computed from _searchText and has no setter, so its change
                    // is raised here by hand.
                    OnPropertyChanged("HasSearchText");
                    ApplyFilter();
                }
            }
        }

        public bool HasSearchText => !string.IsNullOrWhiteSpace(_searchText);

        /// <summary>
        /// A whitespace-only query matches every row. Otherwise the query is split on spaces and
        /// each term must occur somewhere in FIO, ignoring case and order, so "ив пет" matches
        /// "Петров Иван". Failing that, the whole trimmed query is searched in the SNILS text.
        /// </summary>
        public static bool MatchesStaffSearch(string fio, string snils, string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
                return true;
            var rawQuery = searchText.Trim();
            if (!string.IsNullOrEmpty(fio))
            {
                var terms = rawQuery.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (terms.Length > 0
                    && terms.All(t => fio.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0))
                    return true;
            }

            if (!string.IsNullOrEmpty(snils))
            {
                if (snils.IndexOf(rawQuery, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;

                // Only a query with no letters is reduced to its digits. For example, "123 456"
                // becomes "123456" and is compared with the SNILS digits alone, so separators on
                // either side do not matter.
                bool queryHasLetters = rawQuery.Any(char.IsLetter);
                if (!queryHasLetters)
                {
                    var digitsOnly = new string(rawQuery.Where(char.IsDigit).ToArray());
                    if (digitsOnly.Length > 0)
                    {
                        var snilsDigits = new string(snils.Where(char.IsDigit).ToArray());
                        if (snilsDigits.IndexOf(digitsOnly, StringComparison.Ordinal) >= 0)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds StaffGrid in place with Clear and Add, so the collection instance bound to the
        /// grid stays the same. The previous selection is restored by ID if that row is still
        /// visible, otherwise the first row is selected. An empty result sets the selection to null
        /// and Index to -1.
        /// </summary>
        private void ApplyFilter()
        {
            var prevId = SelectedFile?.ID;
            StaffGrid.Clear();
            foreach (var row in _allStaff)
            {
                if (MatchesStaffSearch(row.FIO, row.SNILS, SearchText))
                    StaffGrid.Add(row);
            }

            if (StaffGrid.Count > 0)
            {
                var restored = prevId.HasValue
                    ? StaffGrid.FirstOrDefault(x => x.ID == prevId.Value)
                    : null;
                SelectedFile = restored ?? StaffGrid.First();
                Index = StaffGrid.IndexOf(SelectedFile);
            }
            else
            {
                SelectedFile = null;
                Index = -1;
            }
        }

        int _Index;
        public int Index
        {
            get { return _Index; }
            // No equality check, so every assignment raises a change notification.
            set { _Index = value; OnPropertyChanged("Index"); }
        }

        /// <summary>
        /// Deletes only a selected row with a nonzero ID. After the reload it selects the row
        /// before the removed one, clamped to the grid: removing index 0 keeps 0, and removing
        /// index 4 of five rows selects 3.
        /// </summary>
        public void StaffEdit_Del_Click()
        {
            try
            {
                if (this.SelectedFile != null)
                {
                    // Captured before dataGrid_upd, because ApplyFilter inside it overwrites
                    // Index.
                    int removedIndex = this.Index;
                    System.Collections.Generic.List<long> lstForm = new System.Collections.Generic.List<long>();
                    if (this.SelectedFile.ID != 0)
                    {
                        lstForm.Add(this.SelectedFile.ID);
                        PU.Models.Methods.DeleteStaff(lstForm);
                        this.dataGrid_upd();
                        Dispatcher.UIThread.InvokeAsync(() => {
                            if (StaffGrid.Count() > 0)
                            {
                                int i = removedIndex - 1;
                                if (i < 0) i = 0;
                                if (i >= StaffGrid.Count) i = StaffGrid.Count - 1;
                                Index = i;
                                SelectedFile = StaffGrid[i];
                            }
                        }, DispatcherPriority.Normal);
                    }
                }
            }
            catch (Exception e)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        /// <summary>
        /// Reloads and selects the last row of the filtered grid, whatever the argument.
        /// </summary>
        public void SelectRow(int index)
        {
            this.dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() => {
                if (StaffGrid.Count() > 0) {
                    SelectedFile = StaffGrid.Last();
                    Index = StaffGrid.IndexOf(SelectedFile);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Reloads and selects the given position, clamped to the grid; with five rows an index of
        /// 7 becomes 4, and -2 becomes 0.
        /// </summary>
        public void SelectRow2(int index)
        {
            this.dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() => {
                if (StaffGrid.Count() > 0) {
                    int i = index;
                    if (i < 0) i = 0;
                    if (i >= StaffGrid.Count) i = StaffGrid.Count - 1;
                    Index = i;
                    SelectedFile = StaffGrid[i];
                }
            }, DispatcherPriority.Normal);
        }

        public void StaffEdit_Add_Click()
        {
            // FormsOptions is static shared state and is set before the dialog opens.
            Classes.FormsOptions.Action = ("add");
            this._dialogService.ShowDialog_StaffEdit(_mainWindow, () => {
                this.SelectRow(this.Index);
            });
        }

        public void StaffEdit_Edit_Click()
        {
            if (this.SelectedFile != null)
            {
                // The staff row ID is passed through FormsInsID.
                Classes.FormsOptions.FormsInsID = this.SelectedFile.ID;
                Classes.FormsOptions.Action = ("edit");
                this._dialogService.ShowDialog_StaffEdit(_mainWindow, () => {
                    // Reselects by the current position rather than by ID, clamped in SelectRow2.
                    this.SelectRow2(this.Index);
                });
            }
        }

        public void previewInit()
        {
            _ = StaffID;
            InsID = PU.Classes.Options.InsID;
        }

        private ObservableCollection<StaffGridClass> _StaffGrid = new ObservableCollection<StaffGridClass>();
        public ObservableCollection<StaffGridClass> StaffGrid
        {
            get => _StaffGrid;
            set
            {
                _StaffGrid = value;
                // Replacing the instance raises a notification; ApplyFilter mutates the existing
                // instance instead.
                OnPropertyChanged(nameof(StaffGrid));
            }
        }

        /// <summary>
        /// Opens a new pu6Entities context on each call and queries staff whose InsurerID equals
        /// Options.InsID, building one display row per record. Errors are logged, and the previous
        /// rows stay in place if the query fails.
        /// </summary>
        public void dataGrid_upd()
        {
            try
            {
                pu6Entities dataBase = new pu6Entities();

                this.ins.Clear();
                this.ins = dataBase.Staff.Where(x => x.InsurerID == PU.Classes.Options.InsID).ToList();
                _allStaff.Clear();
                foreach(var t in ins)
                {
                    string date = "";
                    if (t.DateBirth != null)
                    {
                        // Formatted with the current culture's short date pattern; a null date
                        // stays "".
                        date = t.DateBirth == null ? "" : t.DateBirth?.ToShortDateString();
                    }

                    if (showAllStaff)
                    {
                        if (t.Insurer.TypePayer != 0)
                        {
                            string fio = t.Insurer.LastName +" "+t.Insurer.FirstName+" "+ (t.Insurer.MiddleName??"");
                        }
                        else
                        {
                            string name = t.Insurer.NameShort ?? t.Insurer.Name ?? "";
                        }
                    }

                    if (showAllStaff)
                    {
                        if (!string.IsNullOrEmpty(t.Insurer.RegNum))
                        {
                           string reg = PU.Classes.Utils.ParseRegNum(t.Insurer.RegNum);
                        }
                    }

                    // FIO joins the name parts with spaces. INN is left-padded with zeros to 12
                    // characters, so "7701234" becomes "000007701234", and an empty INN shows as a
                    // single space. Sex 0 shows "М" and any other non-null value "Ж". Dismissed 1
                    // shows "У", otherwise a space.
                    StaffGridClass staffGrid = new StaffGridClass()
                    {
                        ID = t.ID,
                        FIO = t.LastName + " " + t.FirstName + " " + t.MiddleName,
                        SNILS = PU.Classes.Utils.ParseSNILS(t.InsuranceNumber, t.ControlNumber ?? null),
                        INN = !string.IsNullOrEmpty(t.INN) ? t.INN.PadLeft(12, '0') : " ",
                        TabelNumber = t.TabelNumber.ToString(),
                        Sex = t.Sex == null ? "" : t.Sex == 0 ? "М" : "Ж",
                        Dismissed = t.Dismissed == null ? " " : t.Dismissed == 1 ? "У" : " ",
                        DateBirth = date                    
                    };

                    this._allStaff.Add(staffGrid);
                }

                // Refilters with the current SearchText, so a reload keeps the active search and
                // the selection by ID.
                ApplyFilter();
            }
            catch (Exception e)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        StaffGridClass _selectedFile;
        public StaffGridClass SelectedFile
        {
            get { return _selectedFile; }
            // RaiseAndSetIfChanged notifies only when the reference actually changes.
            set { this.RaiseAndSetIfChanged(ref _selectedFile, value); }
        }

        public ReactiveCommand<Unit, Unit> SelectBtnClick {get;}

        /// <summary>
        /// With rows present, it takes the selected row or, if none, the first row. The ID is cast
        /// to int before being stored in StaffID, selectedStaff and FormsOptions.StaffID. On an
        /// empty grid StaffID becomes 0 and FormsOptions.StaffID is left unchanged. The window is
        /// closed in both cases.
        /// </summary>
        public void SelectBtn()
        {
            this.selectedStaff = new List<long>();
            if (StaffGrid.Count() > 0)
            {
                if (SelectedFile == null) StaffID = (int)StaffGrid.First().ID;
                else StaffID = (int)SelectedFile.ID;
                this.selectedStaff.Add(StaffID);
                PU.Classes.FormsOptions.StaffID = (int)StaffID;
            }
            else
            { 
                StaffID = 0;
            }
            CloseAction();
        }

     public ReactiveCommand <Unit, Unit> StaffEdit_Add {get;}
     public ReactiveCommand <Unit, Unit> StaffEdit_Edit {get;}
     public ReactiveCommand <Unit, Unit> StaffEdit_Del {get;}
     public ReactiveCommand <Unit, Unit> ClearSearch {get;}

     /// <summary>
     /// Display row with every column preformatted as a string except ID, which holds the record
     /// key used for deletion, editing and restoring the selection.
     /// </summary>
     public class StaffGridClass
        {
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public string TabelNumber { get; set; }
            public string Sex { get; set; }
            public string Dismissed { get; set; }
            public string DateBirth { get; set; }
        }
    }
}
