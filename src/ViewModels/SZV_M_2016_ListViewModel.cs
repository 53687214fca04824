/*
 * Backs a two-table screen for SZV_M_2016 forms. The upper list holds the current insurer's forms
 * with their staff counts, and the lower list holds the staff rows of the selected form.
 * M_List_upd and UpdateTabel2 rebuild both collections from a new pu6Entities context, and
 * assigning SelectedM_List reloads the lower table and selects its first row. Commands open
 * dialogs through IDialogService, setting the shared Transport.ID and FormsOptions.Action first
 * and passing callbacks that reload the lists and restore the selection. Those callbacks capture
 * row indices before reloading, because rebuilt rows are new objects that the old selection
 * reference no longer matches, and they queue reselection and scrolling on the UI dispatcher.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Services;
using System.Collections.ObjectModel;
using Avalonia.Controls.Primitives;

namespace PU.ViewModels
{
    /// <summary>
    /// Properties raise change notification by passing their own name as a string to
    /// OnPropertyChanged, so renaming a property needs the matching string changed too, or bindings
    /// stop updating.
    /// </summary>
    public class SZV_M_2016_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Commands for the upper form table, each wired in the constructor to the method with the
        /// same stem and a _Click suffix.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }

        /// <summary>
        /// Commands with the _A suffix act on the lower staff table and need a form selected in the
        /// upper table.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Add_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn_A_Fill { get; }

        /// <summary>
        /// CreateXML, Print and Copy_Btn do nothing unless a form is selected; SplitInsur opens the
        /// insurer dialog regardless of selection.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> Print { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> Fill { get; }
        public ReactiveCommand<Unit, Unit> Copy_Btn { get; }
        /// <summary>
        /// Created here rather than passed in; every dialog call in this class goes through this
        /// instance and is given _mainWindow as its first argument.
        /// </summary>
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        /// <summary>
        /// Starts as a detached DataGrid so scroll calls have a target when no window is given; the
        /// constructor replaces it with the window's control named "Table1". SelectRow2 still tests
        /// it for null before scrolling.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        public SZV_M_2016_ListViewModel(Avalonia.Controls.Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // ReactiveCommand.Create with a parameterless Action yields a ReactiveCommand<Unit,
            // Unit> that runs the method synchronously when executed.
            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
            Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);

            Add_Btn_A = ReactiveCommand.Create(Add_Btn_A_Click);
            Del_Btn_A = ReactiveCommand.Create(Del_Btn_A_Click);
            Edit_Btn_A = ReactiveCommand.Create(Edit_Btn_A_Click);
            Add_Btn_A_Fill = ReactiveCommand.Create(Add_Btn_A_Fill_Click);

            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            Print = ReactiveCommand.Create(Print_Click);
            SplitInsur = ReactiveCommand.Create(SplitInsur_Click);
            Copy_Btn = ReactiveCommand.Create(Copy_Btn_Click);
            // Runs before the selection step below is queued, so InsurerText is set and M_List is
            // filled for the current insurer by the time that step runs.
            SZV_M_2016_List_Load();



            // FindControl searches the window by name and returns null when no control has that
            // name, so the grid fields hold whatever the lookup returns.
            if (_mainWindow != null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
            }
            if (_mainWindow != null)
            {
                grid2 = _mainWindow.FindControl<DataGrid>("Table2");
            }

            // Queued on the UI dispatcher and not awaited, so the first form is selected after the
            // constructor returns. Assigning SelectedM_List already loads its staff rows and
            // selects the first one; the inner block repeats that and also sets the index.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (M_List.Count() > 0)
                {
                    this.SelectedM_List = M_List.First();
                    SelectedFileIndex = M_List.IndexOf(this.SelectedM_List);
                    int temp;

                    temp = SelectedFileIndex;
                    if (M_List2.Count() > 0)
                    {
                        SelectedM_List2 = M_List2.First();
                        SelectedFileIndex2 = M_List2.IndexOf(this.SelectedM_List2);
                    }
                }
            },
                DispatcherPriority.Normal
            );

        }

        private int _SelectedFileIndex;
        /// <summary>
        /// Index of the selected row in the upper table. It is not derived from SelectedM_List, so
        /// each method that changes the selection sets both. The value is stored and announced on
        /// every assignment, even when it is unchanged.
        /// </summary>
        public int SelectedFileIndex
        {
            get { return _SelectedFileIndex; }
            set
            {
                _SelectedFileIndex = value;
                OnPropertyChanged("SelectedFileIndex");
            }
        }
        /// <summary>
        /// Besides the fields of the selected form, hands the dialog M_List_upd so the form list
        /// can be rebuilt with the new copy and its staff count.
        /// </summary>
        public void Copy_Btn_Click()
        {
            if (SelectedM_List != null)
            {
                // YEAR and MONTH were produced by int.ToString in M_List_upd, so parsing them back
                // yields the stored numbers. The copy is a new form, so its save adds every row.
                PU.Classes.FormsOptions.Action = "add";
                _dialogService.ShowDialog_SZV_M_2016_Copy(_mainWindow, M_List_upd, int.Parse(SelectedM_List.YEAR), int.Parse(SelectedM_List.MONTH), SelectedM_List.TypeInfo, SelectedM_List.ID);
            }
        }

        /// <summary>
        /// Sets the target form ID and "add" mode before opening the fill dialog. The dialog gets
        /// SelectRow_tab2 to reselect rows and M_List_upd to refresh the Count column.
        /// </summary>
        private void Add_Btn_A_Fill_Click()
        {
            if (SelectedM_List != null)
            {
                PU.Classes.FormsOptions.Action = "add";
                Transport.ID = SelectedM_List.ID;
                _dialogService.ShowDialog_SZV_M_2016_FillStaff(_mainWindow, () => SelectRow_tab2(0), M_List_upd);

            }
        }
        /// <summary>
        /// Called once from the constructor; loading is the same as an insurer change, namely
        /// header text plus form list.
        /// </summary>
        void SZV_M_2016_List_Load()
        {
            HeaderChange();
        }
        /// <summary>
        /// Deletes the selected staff row and keeps the user near it. The form stays selected, and
        /// the staff selection moves to the row before the deleted one.
        /// </summary>
        private void Del_Btn_A_Click()
        {
            if (SelectedM_List2 != null)
            {
                // Captured before any reload, because the SelectedM_List setter resets
                // SelectedFileIndex2 and the rebuilt rows no longer contain the selected
                // instances.
                int temporaryIndex = this.SelectedFileIndex;
                int temporaryIndex2 = this.SelectedFileIndex2;
                // The row is fetched again by ID in a new context because the grid holds Table2
                // display copies, not tracked entities.
                pu6Entities db = new pu6Entities();
                db.FormsSZV_M_2016_Staff.Remove(db.FormsSZV_M_2016_Staff.Where(x => x.ID == SelectedM_List2.ID).FirstOrDefault());
                db.SaveChanges();
                // Rebuilds the form list so the Count column of the affected form drops by one.
                // This leaves SelectedM_List pointing to an instance that is no longer in M_List.
                M_List_upd();

                // With id 0, UpdateTabel2 fills the staff table from the first form in M_List. The
                // queued step then reselects the saved form, and the SelectedM_List setter reloads
                // the staff table for that form.
                UpdateTabel2(0);
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (M_List.Count() > 0)
                    {
                        // Reuses the pre-delete index. Deleting a staff row does not change the
                        // number of forms, so the index still points at the same form.
                        this.SelectedM_List = M_List[temporaryIndex];
                        this.SelectedFileIndex = temporaryIndex;
                        grid.ScrollIntoView(this.SelectedM_List, null);
                    }

                    if (M_List2.Count() > 0)
                    {
                        // Deleting staff row 3 selects row 2. Deleting row 0 gives -1, which is
                        // clamped to 0. This step runs after the setter above has already loaded
                        // the remaining rows.
                        SelectedFileIndex2 = temporaryIndex2 - 1;
                        if (SelectedFileIndex2 < 0)
                            SelectedFileIndex2 = 0;

                        SelectedM_List2 = M_List2[SelectedFileIndex2];
                        grid2.ScrollIntoView(SelectedM_List2, null);
                    }
                },
                DispatcherPriority.Normal);
            }
        }
        /// <summary>
        /// Deletes the selected form and moves the selection to the form before it, clamping at the
        /// top. The staff table is then reloaded for the new selection.
        /// </summary>
        private void Del_Btn_Click()
        {
            if (SelectedM_List != null)
            {
                int temporaryIndex = this.SelectedFileIndex;
                pu6Entities db = new pu6Entities();
                db.FormsSZV_M_2016.Remove(db.FormsSZV_M_2016.Where(x => x.ID == SelectedM_List.ID).First());
                db.SaveChanges();
                this.M_List_upd();
                // Clears the staff rows of the deleted form at once. If no forms remain, the
                // queued step below does nothing and the lower table stays empty.
                this.M_List2.Clear();
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (M_List.Count() > 0)
                    {
                        // With three forms and index 0 deleted, 0 - 1 = -1 is clamped to 0, so the
                        // new first form is selected. Deleting index 2 selects index 1.
                        this.SelectedFileIndex = temporaryIndex - 1;
                        if (this.SelectedFileIndex < 0)
                            this.SelectedFileIndex = 0;

                        this.SelectedM_List = M_List[this.SelectedFileIndex];
                        grid.ScrollIntoView(this.SelectedM_List, null);
                        // The SelectedM_List setter on the line above has already loaded this
                        // form's staff rows; this reloads them, and the block below selects the
                        // first row and scrolls to it.
                        UpdateTabel2(SelectedM_List.ID);
                        if (M_List2.Count() > 0)
                        {
                            SelectedM_List2 = M_List2.First();
                            SelectedFileIndex2 = M_List2.IndexOf(this.SelectedM_List2);
                            grid2.ScrollIntoView(SelectedM_List2, null);
                        }
                    }
                },
    DispatcherPriority.Normal);
            }
        }
        /// <summary>
        /// The dialog receives no form argument, so the selected form's ID is placed in the shared
        /// Transport.ID just before it opens.
        /// </summary>
        private void CreateXML_Click()
        {
            if (SelectedM_List != null)
            {
                Transport.ID = SelectedM_List.ID;
                _dialogService.ShowDialog_SZV_M_CreateXmlPack(_mainWindow, null);

            }
        }
        /// <summary>
        /// Callback given to the add-staff and fill dialogs. It reloads the staff table of the
        /// current form, then keeps that form selected and selects the last staff row. The
        /// index_tab1 argument is not read.
        /// </summary>
        public void SelectRow_tab2(int index_tab1)
        {
            // Table1 compares by reference, so IndexOf finds the selection only while that same
            // instance is still in M_List. After M_List_upd rebuilds the rows it returns -1.
            int ind = this.M_List.IndexOf(this.SelectedM_List);
            UpdateTabel2(SelectedM_List.ID);
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (M_List.Count() > 0)
                {
                    // Reassigning the form runs the setter, which reloads the staff rows and
                    // selects the first one. The next block then moves the staff selection to the
                    // last row.
                    this.SelectedM_List = M_List[ind];
                    this.SelectedFileIndex2 = ind;
                    grid.ScrollIntoView(this.SelectedM_List, null);
                }

                if (M_List2.Count() > 0)
                {
                    // Picks the last row in the order the staff query returned them.
                    SelectedM_List2 = M_List2.Last();
                    SelectedFileIndex2 = M_List2.IndexOf(this.SelectedM_List2);
                    grid2.ScrollIntoView(SelectedM_List2, null);
                }
            },
    DispatcherPriority.Normal);


        }
        /// <summary>
        /// Opens the staff editor in "add" mode for the selected form, with Transport.ID holding
        /// the form ID and not a staff ID.
        /// </summary>
        public void Add_Btn_A_Click()
        {
            if (SelectedM_List != null)
            {
                pu6Entities entities = new pu6Entities();
                PU.Classes.FormsOptions.Action = "add";
                Transport.ID = SelectedM_List.ID;
                _dialogService.ShowDialog_SZV_M_2016_EditStaff(_mainWindow, () => SelectRow_tab2(0), M_List_upd);

            }
        }
        /// <summary>
        /// Callback for the staff editor in "edit" mode. It restores both the form selection and
        /// the staff row position held before the reload. The index argument is not read.
        /// </summary>
        public void SelectRow2_tab2(int index)
        {
            int ind = this.M_List.IndexOf(this.SelectedM_List);
            // Saved before the reload, because assigning SelectedM_List in the queued step resets
            // SelectedFileIndex2 to the first row.
            int ind2 = SelectedFileIndex2;
            UpdateTabel2(SelectedM_List.ID);
            Dispatcher.UIThread.InvokeAsync(() =>
            {

                if (M_List.Count() > 0)
                {
                    this.SelectedM_List = M_List[ind];
                    this.SelectedFileIndex = ind;
                    grid.ScrollIntoView(this.SelectedM_List, null);
                }

                if (M_List2.Count() > 0)
                {
                    // Editing a staff row does not change how many rows the form has, so the saved
                    // index stays within M_List2. For example, row 4 stays selected at index 4.
                    SelectedFileIndex2 = ind2;
                    this.SelectedM_List2 = M_List2[ind2];
                    grid2.ScrollIntoView(this.SelectedM_List2, null);
                }
            },
                                     DispatcherPriority.Normal);


        }
        /// <summary>
        /// Needs both a form and a staff row to be selected.
        /// </summary>
        public void Edit_Btn_A_Click()
        {
            if (SelectedM_List2 != null && SelectedM_List != null)
            {

                // In "edit" mode Transport.ID holds the staff row ID, unlike the add and fill
                // commands, which place the form ID there.
                Transport.ID = SelectedM_List2.ID;
                PU.Classes.FormsOptions.Action = "edit";
                _dialogService.ShowDialog_SZV_M_2016_EditStaff(_mainWindow, () => SelectRow2_tab2(SelectedFileIndex2), M_List_upd);
            }
        }
        /// <summary>
        /// Builds the report for the selected form right away, with no dialog. The print view model
        /// is given the form ID through Transport.ID.
        /// </summary>
        private void Print_Click()
        {
            if (this.SelectedM_List != null)
            {
                Transport.ID = this.SelectedM_List.ID;
                SZV_M_2016_PrintViewModel pc = new SZV_M_2016_PrintViewModel(_mainWindow);
                pc.createReport();
            }
        }

        /// <summary>
        /// Passed as the callback of the insurer dialog. It refreshes the header and rebuilds the
        /// form list for the insurer in Options.InsID.
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
            M_List_upd();
        }
        private void SplitInsur_Click()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);
        }

        /// <summary>
        /// Refreshes the insurer header text, then rebuilds M_List. The list is filtered by
        /// Options.InsID, so a changed insurer shows its own forms. The current selections are not
        /// updated here.
        /// </summary>
        public void HeaderChange()
        {
            this.InsurerText = PU.Models.Methods.HeaderChange();
            M_List_upd();
        }

        private int _SelectedFileIndex2;
        /// <summary>
        /// Index of the selected row in the lower table. Like SelectedFileIndex, it is set
        /// alongside SelectedM_List2 and not derived from it.
        /// </summary>
        public int SelectedFileIndex2
        {

            get { return _SelectedFileIndex2; }
            set
            {
                _SelectedFileIndex2 = value;
                OnPropertyChanged("SelectedFileIndex2");
            }
        }
        private ObservableCollection<Table2> _M_List2 = new ObservableCollection<Table2>();
        /// <summary>
        /// Replaces the contents of M_List2 with display rows for the staff entries of form id. The
        /// collection instance stays the same, so no change notification for M_List2 is raised.
        /// </summary>
        public void UpdateTabel2(long id)
        {
            // Zero means "first form in M_List". M_List must then be non-empty, because First()
            // throws InvalidOperationException on an empty collection.
            if (id == 0)
                id = this.M_List.First().ID;
            // Include loads each row's Staff in the same query, and the mapping below reads
            // item.Staff for every row.
            List<FormsSZV_M_2016_Staff> result = new pu6Entities().FormsSZV_M_2016_Staff.Include(x => x.Staff).Where(x => x.FormsSZV_M_2016_ID == id).ToList();
            // Cleared only after the query has returned, so a failing query leaves the previous
            // rows in place.
            M_List2.Clear();
            foreach (var item in result)
            {
                // SNILS is the insurance number with the control number appended as two digits, so
                // control number 7 adds "07". Sex 0 shows "М", another value "Ж", none "". Dismissed 0
                // shows nothing and any other value "У". A birth date of 5 March 1980 shows as
                // "05.03.1980" and a missing one as an empty string. A null name part adds nothing
                // but keeps its separating space.
                Table2 table = new Table2
                {
                    ID = item.ID,
                    FIO = item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                    INN = item.Staff.INN,
                    SNILS =
                        (item.Staff.ControlNumber == null) ? item.Staff.InsuranceNumber : item.Staff.InsuranceNumber + item.Staff.ControlNumber.Value.ToString().PadLeft(2, '0'),
                    TabelNum = (item.Staff.TabelNumber).ToString(),
                    Sex = item.Staff.Sex == null ? "" : item.Staff.Sex == 0 ? "М" : "Ж",
                    Fired = (item.Staff.Dismissed == 0) ? "" : "У",
                    DateBirth = item.Staff.DateBirth != null ? item.Staff.DateBirth.Value.ToString("dd.MM.yyyy") : ""

                };
                // Rows are added one at a time, so an observing grid receives one change
                // notification per row.
                M_List2.Add(table);

            }

        }

        /// <summary>
        /// Methods here clear and refill the existing collection. The setter, and its notification,
        /// applies only when a whole new collection is assigned.
        /// </summary>
        public ObservableCollection<Table2> M_List2
        {
            get
            {
                return _M_List2;
            }
            set
            {
                _M_List2 = value;
                OnPropertyChanged("M_List2");
            }
        }
        /// <summary>
        /// Display row for the lower table. ID is the FormsSZV_M_2016_Staff key used by the delete
        /// and edit commands, and every other shown field is preformatted text built by
        /// UpdateTabel2.
        /// </summary>
        public class Table2
        {
            public bool IsSelected { get; set; }
            public int RowNumber { get; set; }
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public string TabelNum { get; set; }
            public string Sex { get; set; }
            public string Fired { get; set; }
            public string DateBirth { get; set; }
        }
        private Table2 _SelectedM_List2;

        /// <summary>
        /// Plain notifying property with no side effects. Unlike SelectedM_List, setting it loads
        /// nothing.
        /// </summary>
        public Table2 SelectedM_List2
        {
            get { return _SelectedM_List2; }
            set
            {
                _SelectedM_List2 = value;
                OnPropertyChanged("SelectedM_List2");
            }
        }

        private ObservableCollection<Table1> _M_List = new ObservableCollection<Table1>();
        /// <summary>
        /// Rebuilt by M_List_upd through Clear and Add, so the instance normally stays the same for
        /// the whole life of the view model.
        /// </summary>
        public ObservableCollection<Table1> M_List
        {
            get
            {
                return _M_List;
            }
            set
            {
                _M_List = value;
                OnPropertyChanged("M_List");
            }
        }
        /// <summary>
        /// Display row for the upper table. It has no Equals override, so IndexOf and selection
        /// matching work by reference, and every rebuild creates new instances.
        /// </summary>
        public class Table1
        {
            public bool IsSelected { get; set; }
            public int RowNumber { get; set; }
            public long ID { get; set; }
            /// <summary>
            /// Stored as int.ToString output, for example 2016 becomes "2016", which lets
            /// Copy_Btn_Click parse the values back with int.Parse.
            /// </summary>
            public string YEAR { get; set; }
            public string MONTH { get; set; }
            public string TypeInfo { get; set; }
            /// <summary>
            /// Number of staff rows linked to the form, as text, computed by a count query when the
            /// list is built.
            /// </summary>
            public string Count { get; set; }

        }

        private Table1 _SelectedM_List;

        /// <summary>
        /// Setting a non-null row notifies the view, reloads the staff table for that form and
        /// selects its first staff row. Every assignment therefore runs a database query.
        /// </summary>
        public Table1 SelectedM_List
        {
            get { return _SelectedM_List; }
            set
            {
                _SelectedM_List = value;
                OnPropertyChanged("SelectedM_List");
                // Null clears the selection but leaves the staff table showing the previous form's
                // rows.
                if (SelectedM_List != null)
                {
                    UpdateTabel2(SelectedM_List.ID);
                    if (M_List2.Count() > 0)
                    {
                        SelectedM_List2 = M_List2.First();
                        SelectedFileIndex2 = M_List2.IndexOf(this.SelectedM_List2);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds M_List from the database for the insurer in Options.InsID. SelectedM_List is
        /// not reset, so callers reselect by index afterwards.
        /// </summary>
        public void M_List_upd()
        {
            // Cleared before the query, so the upper table stays empty if the query throws.
            M_List.Clear();
            pu6Entities entities = new pu6Entities();
            List<FormsSZV_M_2016> formsSZV_M_2016s = entities.FormsSZV_M_2016.Where(x => x.InsurerID == PU.Classes.Options.InsID).ToList();
            List<string> errors = new List<string>();

            if (formsSZV_M_2016s.Any())
            {

                foreach (FormsSZV_M_2016 item in formsSZV_M_2016s)
                {

                    string tinfo = "";
                    // TypeInfoID 1, 2 and 3 map to the three short codes. Any other value leaves
                    // TypeInfo as an empty string.
                    switch (item.TypeInfoID)
                    {
                        case 1:
                            tinfo = "ИСХД";
                            break;
                        case 2:
                            tinfo = "ДОП";

                            break;
                        case 3:
                            tinfo = "ОТМН";
                            break;
                    }
                  

                    // Count runs its own count query on the same context, so a list of N forms
                    // costs one list query plus N count queries.
                    Table1 table = new Table1
                    {
                        ID = item.ID,
                        
                        YEAR = item.YEAR.ToString(),
                        MONTH = item.MONTH.ToString(),
                        TypeInfo = tinfo,
                        Count = entities.FormsSZV_M_2016_Staff.Where(x => x.FormsSZV_M_2016_ID == item.ID).Count().ToString()
                    };

                    M_List.Add(table);

                }
            }
        }

        private string _InsurerText;
        /// <summary>
        /// Header text taken from PU.Models.Methods.HeaderChange each time HeaderChange runs.
        /// </summary>
        public string InsurerText
        {
            get { return _InsurerText; }
            set
            {
                _InsurerText = value;
                OnPropertyChanged("InsurerText");

            }
        }

        /// <summary>
        /// Callback for the form editor in "add" mode. It rebuilds the list, then selects the last
        /// form and the first of its staff rows.
        /// </summary>
        public void SelectRow()
        {
            M_List_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (M_List.Count() > 0)
                {
                    // Assigning the form loads its staff rows through the setter, which also
                    // selects the first one. The block below repeats that selection and scrolls
                    // the lower grid.
                    SelectedM_List = M_List.Last();
                    SelectedFileIndex = M_List.IndexOf(this.SelectedM_List);
                    grid.ScrollIntoView(SelectedM_List, null);

                    int ind = SelectedFileIndex;
                    if (M_List2.Count() > 0)
                    {
                        SelectedM_List2 = M_List2.First();
                        SelectedFileIndex2 = M_List2.IndexOf(this.SelectedM_List2);
                        grid2.ScrollIntoView(SelectedM_List2, null);
                    }
                }
            },
                DispatcherPriority.Normal
             );
        }
        /// <summary>
        /// Callback for the form editor in "edit" mode. It rebuilds the list and restores the form
        /// and staff rows at the given indices.
        /// </summary>
        public void SelectRow2(int index_tab1, int index_tab2)
        {
            M_List_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (M_List.Count() > 0)
                {
                    // Editing a form does not change how many forms exist, so index_tab1 is
                    // expected to be within the rebuilt list. An index past the end makes the
                    // indexer throw.
                    SelectedM_List = M_List[index_tab1];
                    SelectedFileIndex = index_tab1;
                    if (M_List != null)
                        if (grid != null)
                            grid.ScrollIntoView(SelectedM_List, null);

                    if (SelectedM_List != null && M_List2.Count() > 0)
                    {
                        // Overrides the first-row selection made by the setter above. For example,
                        // index_tab2 = 3 reselects the fourth staff row.
                        SelectedM_List2 = M_List2[index_tab2];
                        SelectedFileIndex2 = index_tab2;
                        if (M_List2 != null)
                            if (grid2 != null)
                                grid2.ScrollIntoView(SelectedM_List2, null);


                    }
                }
            },
                DispatcherPriority.Normal
            );
        }
        /// <summary>
        /// Opens the form editor in "add" mode only when an insurer is chosen. With Options.InsID
        /// equal to 0 nothing happens and no message is shown.
        /// </summary>
        public void Add_Btn_Click()
        {
            if (PU.Classes.Options.InsID != 0)
            {
                PU.Classes.FormsOptions.Action = "add";
                _dialogService.ShowDialog_SZV_M_2016_Edit(_mainWindow, SelectRow);
            }
        }
        /// <summary>
        /// Opens the form editor in "edit" mode for the selected form. Without a selection it shows
        /// a warning instead.
        /// </summary>
        public void Edit_Btn_Click()
        {

            if (SelectedM_List != null)
            {
                pu6Entities entities = new pu6Entities();
                PU.Classes.FormsOptions.Action = "edit";
                Transport.ID = SelectedM_List.ID;
                // The lambda reads SelectedFileIndex and SelectedFileIndex2 when the dialog calls
                // it, not when the dialog opens, so it picks up any selection change made in
                // between.
                _dialogService.ShowDialog_SZV_M_2016_Edit(_mainWindow, () => SelectRow2(this.SelectedFileIndex, this.SelectedFileIndex2));
            }
            else
            {
                // Arguments are the title, the message text and the button caption.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Выберите запись!", "Ok", null);
            }

        }
        /// <summary>
        /// Not wired to any command in this class; it opens the address editor with no callback.
        /// </summary>
        public void AddressEditor_Btn_Click()
        {
            _dialogService.ShowDialog_AddressEditor(_mainWindow, null);
        }
        private string _Faq;
        /// <summary>
        /// Plain notifying text property; the setter stores the value and raises change
        /// notification.
        /// </summary>
        public string Faq
        {
            get { return _Faq; }
            set
            {
                _Faq = value;
                OnPropertyChanged("Faq");
            }
        }

        private bool _isVisTabelNumber = true;
        /// <summary>
        /// The visibility flags start true, so the bound elements show until something sets them
        /// false. The underscore and non-underscore pairs are separate, independent properties.
        /// </summary>
        public bool isVisTabelNumber
        {
            get { return _isVisTabelNumber; }
            set
            {
                _isVisTabelNumber = value;
                OnPropertyChanged("isVisTabelNumber");
            }
        }
        private bool _IsVisTabelNumber_ = true;
        public bool IsVisTabelNumber_
        {
            get { return _IsVisTabelNumber_; }
            set
            {
                _IsVisTabelNumber_ = value;
                OnPropertyChanged("IsVisTabelNumber_");
            }
        }
        private bool _isVisINN = true;
        public bool isVisINN
        {
            get { return _isVisINN; }
            set
            {
                _isVisINN = value;
                OnPropertyChanged("isVisINN");
            }
        }
        private bool _isVisINN_ = true;
        public bool isVisINN_
        {
            get { return _isVisINN_; }
            set
            {
                _isVisINN_ = value;
                OnPropertyChanged("isVisINN_");
            }
        }
        private bool _isVisDismissed_ = true;
        public bool isVisDismissed_
        {
            get { return _isVisDismissed_; }
            set
            {
                _isVisDismissed_ = value;
                OnPropertyChanged("isVisDismissed_");
            }
        }
        private string _TabelNumber_;
        /// <summary>
        /// Text fields bound by name. Each setter only stores the value and raises change
        /// notification, with no validation or trimming.
        /// </summary>
        public string TabelNumber_
        {
            get { return _TabelNumber_; }
            set
            {
                _TabelNumber_ = value;
                OnPropertyChanged("TabelNumber_");
            }
        }
        private string _INN_;
        public string INN_
        {
            get { return _INN_; }
            set
            {
                _INN_ = value;
                OnPropertyChanged("INN_");
            }
        }
        private string _Dismissed_;
        public string Dismissed_
        {
            get { return _Dismissed_; }
            set
            {
                _Dismissed_ = value;
                OnPropertyChanged("Dismissed_");
            }
        }
        private string _LastName_;
        public string LastName_
        {
            get { return _LastName_; }
            set
            {
                _LastName_ = value;
                OnPropertyChanged("LastName_");


            }
        }
        private string _FirstName_;
        public string FirstName_
        {
            get { return _FirstName_; }
            set
            {
                _FirstName_ = value;
                OnPropertyChanged("FirstName_");


            }
        }
        private string _MiddleName_;
        public string MiddleName_
        {
            get { return _MiddleName_; }
            set
            {
                _MiddleName_ = value;
                OnPropertyChanged("MiddleName_");


            }
        }
        private bool _SexMRadioButton;
        /// <summary>
        /// Two independent booleans. Nothing here clears one when the other is set, so keeping them
        /// exclusive is left to the bound controls.
        /// </summary>
        public bool SexMRadioButton
        {
            get { return _SexMRadioButton; }
            set
            {
                _SexMRadioButton = value;
                OnPropertyChanged("SexMRadioButton");
            }
        }
        private bool _SexFRadioButton;
        public bool SexFRadioButton
        {
            get { return _SexFRadioButton; }
            set
            {
                _SexFRadioButton = value;
                OnPropertyChanged("SexFRadioButton");
            }
        }
        private bool _DateOs_CheckBox;
        /// <summary>
        /// Checkbox state stored as given. Nothing in this class links it to the day, month and
        /// year fields below.
        /// </summary>
        public bool DateOs_CheckBox
        {
            get { return _DateOs_CheckBox; }
            set
            {
                _DateOs_CheckBox = value;
                OnPropertyChanged("DateOs_CheckBox");
            }
        }        

        private DateTime? _DateBirth_MaskedEditBox;
        /// <summary>
        /// Null means no date has been entered.
        /// </summary>
        public DateTime? DateBirth_MaskedEditBox
        {
            get { return _DateBirth_MaskedEditBox; }
            set
            {
                _DateBirth_MaskedEditBox = value;
                OnPropertyChanged("DateBirth_MaskedEditBox");
            }
        }
        private int _DayOs_TextBox;
        /// <summary>
        /// Day, month and year are kept as separate ints, all 0 until set.
        /// </summary>
        public int DayOs_TextBox
        {
            get { return _DayOs_TextBox; }
            set
            {
                _DayOs_TextBox = value;
                OnPropertyChanged("DayOs_TextBox");
            }
        }
        private int _MonthOs_TextBox;
        public int MonthOs_TextBox
        {
            get { return _MonthOs_TextBox; }
            set
            {
                _MonthOs_TextBox = value;
                OnPropertyChanged("MonthOs_TextBox");
            }
        }
        private int _YearOs_TextBox;
        public int YearOs_TextBox
        {
            get { return _YearOs_TextBox; }
            set
            {
                _YearOs_TextBox = value;
                OnPropertyChanged("YearOs_TextBox");
            }
        }
        private string _DepCode_;
        public string DepCode_
        {
            get { return _DepCode_; }
            set
            {
                _DepCode_ = value;
                OnPropertyChanged("DepCode_");


            }
        }
        private string _DepName_;
        public string DepName_
        {
            get { return _DepName_; }
            set
            {
                _DepName_ = value;
                OnPropertyChanged("DepName_");
            }
        }
        private string _Phone;
        public string Phone
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                OnPropertyChanged("Phone");
            }
        }
        private bool _isAnnulFam = true;
        /// <summary>
        /// The isAnnul flags start true, while the matching Annul values start false.
        /// </summary>
        public bool isAnnulFam
        {
            get { return _isAnnulFam; }
            set
            {
                _isAnnulFam = value;
                OnPropertyChanged("isAnnulFam");
            }
        }
        private bool _isAnnulIm = true;
        public bool isAnnulIm
        {
            get { return _isAnnulIm; }
            set
            {
                _isAnnulIm = value;
                OnPropertyChanged("isAnnulIm");
            }
        }
        private bool _isAnnulOt = true;
        public bool isAnnulOt
        {
            get { return _isAnnulOt; }
            set
            {
                _isAnnulOt = value;
                OnPropertyChanged("isAnnulOt");
            }
        }
        private bool _isAnnulINN = true;
        public bool isAnnulINN
        {
            get { return _isAnnulINN; }
            set
            {
                _isAnnulINN = value;
                OnPropertyChanged("isAnnulINN");
            }
        }
        private bool _AnnulFam;
        public bool AnnulFam
        {
            get { return _AnnulFam; }
            set
            {
                _AnnulFam = value;
                OnPropertyChanged("AnnulFam");
            }
        }
        private bool _AnnulIm;
        public bool AnnulIm
        {
            get { return _AnnulIm; }
            set
            {
                _AnnulIm = value;
                OnPropertyChanged("AnnulIm");
            }
        }
        private bool _AnnulOt;
        public bool AnnulOt
        {
            get { return _AnnulOt; }
            set
            {
                _AnnulOt = value;
                OnPropertyChanged("AnnulOt");
            }
        }
        private bool _AnnulINN;
        public bool AnnulINN
        {
            get { return _AnnulINN; }
            set
            {
                _AnnulINN = value;
                OnPropertyChanged("AnnulINN");
            }
        }

        private bool _isInnText;
        /// <summary>
        /// Flags for the INN text and the day, month and year inputs start false.
        /// </summary>
        public bool isInnText
        {
            get { return _isInnText; }
            set
            {
                _isInnText = value;
                OnPropertyChanged("isInnText");
            }
        }
        private bool _isDayOs_TextBox;
        public bool isDayOs_TextBox
        {
            get { return _isDayOs_TextBox; }
            set
            {
                _isDayOs_TextBox = value;
                OnPropertyChanged("isDayOs_TextBox");
            }
        }
        private bool _isMonthOs_TextBox;
        public bool isMonthOs_TextBox
        {
            get { return _isMonthOs_TextBox; }
            set
            {
                _isMonthOs_TextBox = value;
                OnPropertyChanged("isMonthOs_TextBox");
            }
        }
        private bool _isYearOs_TextBox;
        public bool isYearOs_TextBox
        {
            get { return _isYearOs_TextBox; }
            set
            {
                _isYearOs_TextBox = value;
                OnPropertyChanged("isYearOs_TextBox");
            }
        }
        private bool _isVisDay;
        /// <summary>
        /// The day, month and year visibility flags start false, unlike the isVis flags above,
        /// which start true.
        /// </summary>
        public bool isVisDay
        {
            get { return _isVisDay; }
            set
            {
                _isVisDay = value;
                OnPropertyChanged("isVisDay");
            }
        }
        private bool _isVisMonth;
        public bool isVisMonth
        {
            get { return _isVisMonth; }
            set
            {
                _isVisMonth = value;
                OnPropertyChanged("isVisMonth");
            }
        }
        private bool _isVisYear;
        public bool isVisYear
        {
            get { return _isVisYear; }
            set
            {
                _isVisYear = value;
                OnPropertyChanged("isVisYear");
            }
        }

        private int _selType_PlaceBirth;
        /// <summary>
        /// Selection index stored as given, 0 by default.
        /// </summary>
        public int selType_PlaceBirth
        {
            get { return _selType_PlaceBirth; }
            set
            {
                _selType_PlaceBirth = value;
                OnPropertyChanged("selType_PlaceBirth");
            }
        }
        private string _innText;
        public string innText
        {
            get { return _innText; }
            set
            {
                _innText = value;
                OnPropertyChanged("innText");
            }
        }
        private string _Punkt;
        public string Punkt
        {
            get { return _Punkt; }
            set
            {
                _Punkt = value;
                OnPropertyChanged("Punkt");
            }
        }
        private string _Distr;
        public string Distr
        {
            get { return _Distr; }
            set
            {
                _Distr = value;
                OnPropertyChanged("Distr");
            }
        }
        private string _Region;
        public string Region
        {
            get { return _Region; }
            set
            {
                _Region = value;
                OnPropertyChanged("Region");
            }
        }

        private string _Country;
        /// <summary>
        /// Plain text fields that store their value and raise change notification, with no
        /// validation.
        /// </summary>
        public string Country
        {
            get { return _Country; }
            set
            {
                _Country = value;
                OnPropertyChanged("Country");
            }
        }
        private string _Citizenship;
        public string Citizenship
        {
            get { return _Citizenship; }
            set
            {
                _Citizenship = value;
                OnPropertyChanged("Citizenship");
            }
        }
        private string _Reg_Index;
        public string Reg_Index
        {
            get { return _Reg_Index; }
            set
            {
                _Reg_Index = value;
                OnPropertyChanged("Reg_Index");
            }
        }
        private string _Reg_Addr;
        public string Reg_Addr
        {
            get { return _Reg_Addr; }
            set
            {
                _Reg_Addr = value;
                OnPropertyChanged("Reg_Addr");
            }
        }
        private string _Fakt_Index;
        public string Fakt_Index
        {
            get { return _Fakt_Index; }
            set
            {
                _Fakt_Index = value;
                OnPropertyChanged("Fakt_Index");
            }
        }
        private string _ConfirmDocType;
        public string ConfirmDocType
        {
            get { return _ConfirmDocType; }
            set
            {
                _ConfirmDocType = value;
                OnPropertyChanged("ConfirmDocType");
            }
        }
        private string _ConfirmDocName;
        public string ConfirmDocName
        {
            get { return _ConfirmDocName; }
            set
            {
                _ConfirmDocName = value;
                OnPropertyChanged("ConfirmDocName");
            }
        }
        private string _ConfirmDocSerLat;
        public string ConfirmDocSerLat
        {
            get { return _ConfirmDocSerLat; }
            set
            {
                _ConfirmDocSerLat = value;
                OnPropertyChanged("ConfirmDocSerLat");
            }
        }
        private string _ConfirmDocSerRus;
        public string ConfirmDocSerRus
        {
            get { return _ConfirmDocSerRus; }
            set
            {
                _ConfirmDocSerRus = value;
                OnPropertyChanged("ConfirmDocSerRus");
            }
        }
        private string _ConfirmDocNum;
        public string ConfirmDocNum
        {
            get { return _ConfirmDocNum; }
            set
            {
                _ConfirmDocNum = value;
                OnPropertyChanged("ConfirmDocNum");
            }
        }
        private DateTime? _ConfirmDocDateMaskedEditBox;
        /// <summary>
        /// Null means no document date has been entered.
        /// </summary>
        public DateTime? ConfirmDocDateMaskedEditBox
        {
            get { return _ConfirmDocDateMaskedEditBox; }
            set
            {
                _ConfirmDocDateMaskedEditBox = value;
                OnPropertyChanged("ConfirmDocDateMaskedEditBox");
            }
        }
        private string _ConfirmDocKemVydPodr;
        public string ConfirmDocKemVydPodr
        {
            get { return _ConfirmDocKemVydPodr; }
            set
            {
                _ConfirmDocKemVydPodr = value;
                OnPropertyChanged("ConfirmDocKemVydPodr");
            }
        }
        private string _ConfirmDocKemVyd;
        public string ConfirmDocKemVyd
        {
            get { return _ConfirmDocKemVyd; }
            set
            {
                _ConfirmDocKemVyd = value;
                OnPropertyChanged("ConfirmDocKemVyd");
            }
        }
        private string _AktNum;
        public string AktNum
        {
            get { return _AktNum; }
            set
            {
                _AktNum = value;
                OnPropertyChanged("AktNum");
            }
        }
        private DateTime? _AktDateMaskedEditBox;
        /// <summary>
        /// Null means no act date has been entered.
        /// </summary>
        public DateTime? AktDateMaskedEditBox
        {
            get { return _AktDateMaskedEditBox; }
            set
            {
                _AktDateMaskedEditBox = value;
                OnPropertyChanged("AktDateMaskedEditBox");
            }
        }
        private string _AktOrg;
        public string AktOrg
        {
            get { return _AktOrg; }
            set
            {
                _AktOrg = value;
                OnPropertyChanged("AktOrg");
            }
        }
        private DateTime? _selDate;
        /// <summary>
        /// Nullable date stored as given, null until set.
        /// </summary>
        public DateTime? selDate
        {
            get { return _selDate; }
            set
            {
                _selDate = value;
                OnPropertyChanged("selDate");
            }
        }
    }
}
