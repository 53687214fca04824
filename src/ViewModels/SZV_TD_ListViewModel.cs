/*
 * Backs a two-table window for the forms of the current insurer (Options.InsID). The upper table
 * (List1) holds the forms with their staff-row counts. The lower table (List2) holds the staff
 * rows of whichever form is selected. Setting SelectedFile reloads List2 from the database and
 * selects its first row, so form selection drives the lower table. Commands open dialogs through
 * IDialogService and hand over their target through shared static fields (Classes.Transport,
 * FormsOptions), which must be set before the dialog opens. The refresh callbacks reload both
 * tables and then queue selection restoring on the UI dispatcher.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class SZV_TD_ListViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor; every command that opens a window goes through it, passing
        /// either a refresh callback or null.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// SplitInsur and the first Add/Edit/Del group act on forms in List1; the "2" group acts on
        /// staff rows in List2.
        /// </summary>
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn2 { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn2 { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn2 { get; }

        public ReactiveCommand<Unit, Unit> SZV_TD_XML { get; }
        public ReactiveCommand<Unit, Unit> Print { get; }
        public ReactiveCommand<Unit, Unit> PrintOne { get; }
        public ReactiveCommand<Unit, Unit> Copy_Btn { get; }
        /// <summary>
        /// Copied once from FormsOptions.Action at construction; the handlers below overwrite
        /// FormsOptions.Action without updating this property.
        /// </summary>
        public string action { get; set; }

        /// <summary>
        /// Used as the owner of every dialog and as the source of the named grids; when it is null
        /// the grid fields keep their unattached DataGrid instances.
        /// </summary>
        private Avalonia.Controls.Window _mainWindow;
        Logging log = new Logging();
        /// <summary>
        /// Placeholder grids, replaced in the constructor by the window's "Table1" and "Table2"
        /// controls; used only for ScrollIntoView after reloads.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();

        public SZV_TD_ListViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                // Runs first so InsurerText replaces its placeholder before any binding reads it.
                HeaderChange();
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                action = FormsOptions.Action;

                SplitInsur = ReactiveCommand.Create(SplitInsur_Click);
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);

                Add_Btn2 = ReactiveCommand.Create(OpenSZV_TD_EditStaffFrm);
                Edit_Btn2 = ReactiveCommand.Create(OpenSZV_TD_EditStaffFrmEdit);
                Del_Btn2 = ReactiveCommand.Create(Del_TD);
                Print = ReactiveCommand.Create(Print_Click);
                PrintOne = ReactiveCommand.Create(PrintOne_Click);
                SZV_TD_XML = ReactiveCommand.Create(SZV_TD_XML_Click);
                Copy_Btn = ReactiveCommand.Create(Copy_Btn_Click);

                // List1 is filled synchronously here, while picking the initial rows is queued on
                // the dispatcher below.
                UpdateTable1();

                Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    // Assigning SelectedFile already reloads List2 and selects its
                                    // first row through the setter; the inner block repeats that
                                    // selection and sets the index.
                                    if (List1.Count() > 0)
                                    {
                                        SelectedFile = List1.First();
                                        SelectedFileIndex = List1.IndexOf(SelectedFile);
                                        if (List2.Count() > 0)
                                        {
                                            SelectedFile2 = List2.First();
                                            SelectedFileIndex2 = List2.IndexOf(SelectedFile2);
                                        }
                                    }
                                }, DispatcherPriority.Normal);

                // The lookups by name tie this model to a window whose DataGrids are called
                // "Table1" and "Table2".
                if (_mainWindow != null)
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                if (_mainWindow != null)
                    grid2 = _mainWindow.FindControl<DataGrid>("Table2");
            }
            catch (Exception e) { log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message); }
        }

        /// <summary>
        /// Does nothing without a selected form; Transport.ID tells the copy dialog which form to
        /// copy, and the callback only reloads List1 without restoring a selection.
        /// </summary>
        public void Copy_Btn_Click()
        {
            if (SelectedFile == null)
                return;
            Classes.Transport.ID = SelectedFile.ID;
            _dialogService.ShowDialog_SZV_TD_Copy(_mainWindow, () => UpdateTable1());
        }
        /// <summary>
        /// Prints the whole selected form: the form ID goes through Transport.ID before the print
        /// view model is created and asked for the report.
        /// </summary>
        public void Print_Click()
        {
            if (SelectedFile != null)
            {
                Classes.Transport.ID = SelectedFile.ID;
                SZV_TD_PrintViewModel print = new SZV_TD_PrintViewModel(_mainWindow);
                print.createReport();
            }
        }
        /// <summary>
        /// Prints for one staff row: the form ID goes in Transport.ID, the staff row ID (cast to
        /// int) in Transport.TrasnportID, and the report is flagged with one = true.
        /// </summary>
        public void PrintOne_Click()
        {
            if (SelectedFile2 != null)
            {
                Classes.Transport.ID = SelectedFile.ID;
                Classes.Transport.TrasnportID = (int)SelectedFile2.ID;
                SZV_TD_PrintViewModel print = new SZV_TD_PrintViewModel(_mainWindow);
                print.one = true;
                print.createReport();
            }
        }
        public void SZV_TD_XML_Click()
        {
            if (SelectedFile != null)
            {
                Classes.Transport.ID = SelectedFile.ID;
                _dialogService.ShowDialog_SZV_TD_CreateXmlPack(_mainWindow, null);
            }
        }
        /// <summary>
        /// Callback after the insurer dialog: the header and the form list are rebuilt for the new
        /// Options.InsID, and List2 is emptied because its rows belonged to the previous insurer's
        /// form.
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
            UpdateTable1();
            List2.Clear();
        }
        /// <summary>
        /// Callback after adding a form: reloads List1, then selects its last row and scrolls both
        /// grids to the chosen rows.
        /// </summary>
        public void SelectRow()
        {
            UpdateTable1();
            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (List1.Count() > 0)
                                {
                                    SelectedFile = List1.Last();
                                    SelectedFileIndex = List1.IndexOf(SelectedFile);
                                    if (List1 != null && grid != null)
                                    {
                                        grid.ScrollIntoView(SelectedFile, null);
                                    }
                                    if (SelectedFile != null && List2.Count() > 0)
                                    {
                                        SelectedFile2 = List2.First();
                                        SelectedFileIndex2 = List2.IndexOf(SelectedFile2);
                                        grid2.ScrollIntoView(SelectedFile2, null);
                                    }
                                }
                            }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// Row indices bound alongside the selected objects; handlers read them before a reload so
        /// the same positions can be restored afterwards.
        /// </summary>
        private int _SelectedFileIndex;
        public int SelectedFileIndex
        {
            get { return _SelectedFileIndex; }
            set
            {
                _SelectedFileIndex = value;
                OnPropertyChanged("SelectedFileIndex");
            }
        }

        private int _SelectedFileIndex2;
        public int SelectedFileIndex2
        {
            get { return _SelectedFileIndex2; }
            set
            {
                _SelectedFileIndex2 = value;
                OnPropertyChanged("SelectedFileIndex2");
            }
        }

        /// <summary>
        /// Callback after editing a form; the lambda in Edit_Btn_Click reads SelectedFileIndex and
        /// SelectedFileIndex2 when it runs, so the positions at that moment are restored.
        /// </summary>
        public void SelectRow2(int index_tab1, int index_tab2)
        {
            UpdateTable1();
            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (List1.Count() > 0)
                                {
                                    // index_tab1 must still lie within List1 (and index_tab2
                                    // within List2); only emptiness is checked here.
                                    SelectedFile = List1[index_tab1];
                                    SelectedFileIndex = index_tab1;
                                    if (List1 != null && grid != null)
                                    {
                                        grid.ScrollIntoView(SelectedFile, null);
                                    }
                                    if (SelectedFile != null && List2.Count() > 0)
                                    {
                                        SelectedFile2 = List2[index_tab2];
                                        SelectedFileIndex2 = index_tab2;
                                        if (List2 != null && grid2 != null)
                                        {
                                            grid2.ScrollIntoView(SelectedFile2, null);
                                        }
                                    }
                                }
                            }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// Adding needs a chosen insurer (InsID 0 means none); FormsOptions.Action tells the shared
        /// edit dialog which mode to open in.
        /// </summary>
        public void Add_Btn_Click()
        {
            if (Options.InsID != 0)
            {
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_SZV_TD_Edit(_mainWindow, () => SelectRow());
            }
        }

        /// <summary>
        /// efsID carries the form ID to the edit dialog in "edit" mode.
        /// </summary>
        public void Edit_Btn_Click()
        {
            if (SelectedFile != null)
            {
                FormsOptions.Action = "edit";
                FormsOptions.efsID = SelectedFile.ID;
                _dialogService.ShowDialog_SZV_TD_Edit(_mainWindow, () => { SelectRow2(SelectedFileIndex, SelectedFileIndex2); });
            }
        }
        /// <summary>
        /// Deletes the selected form with a fresh context, reloads List1 and empties List2 because
        /// the deleted form's staff rows no longer apply. The index is captured before the reload
        /// so the previous row can be selected afterwards.
        /// </summary>
        public void Del_Btn_Click()
        {
            if (SelectedFile != null)
            {
                int index = SelectedFileIndex;

                pu6Entities db7 = new pu6Entities();
                // The row is looked up again by ID in the new context because Table1 rows are
                // display copies, not tracked entities.
                db7.FormsSZV_TD_2020.Remove(db7.FormsSZV_TD_2020.Where(x => x.ID == SelectedFile.ID).FirstOrDefault());
                db7.SaveChanges();

                UpdateTable1();
                List2.Clear();

                Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (List1.Count() > 0)
                                    {
                                        // Moves selection one row up: deleting index 3 selects
                                        // index 2; deleting index 0 gives -1, which is clamped to
                                        // 0, the row that moved up into that position.
                                        SelectedFileIndex = index - 1;
                                        if (SelectedFileIndex < 0)
                                            SelectedFileIndex = 0;
                                        SelectedFile = List1[SelectedFileIndex];
                                        grid.ScrollIntoView(SelectedFile, null);
                                        if (List2.Count() > 0)
                                        {
                                            SelectedFile2 = List2.First();
                                            SelectedFileIndex2 = List2.IndexOf(SelectedFile2);
                                            grid2.ScrollIntoView(SelectedFile2, null);
                                        }
                                    }
                                }, DispatcherPriority.Normal);
            }
        }
        public void SplitInsur_Click()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, () => After_SplitInsur_Click());
        }

        /// <summary>
        /// Placeholder until HeaderChange, which the constructor calls first, replaces it.
        /// </summary>
        private string _insurerText = "Страхователь не выбран";
        public string InsurerText
        {
            get { return _insurerText; }
            set
            {
                _insurerText = value;
                OnPropertyChanged("InsurerText");
            }
        }
        /// <summary>
        /// The header text comes entirely from Methods.HeaderChange.
        /// </summary>
        public void HeaderChange() { InsurerText = Methods.HeaderChange(); }

        #region Table1
        /// <summary>
        /// Rebuilds List1 from the database with a new context on each call: one row per form of
        /// the current insurer. Each row carries the form ID, its filling date as dd.MM.yyyy and
        /// its staff-row count as a string. The count comes from a separate query per form, which
        /// loads the matching staff rows and counts them in memory.
        /// </summary>
        public void UpdateTable1()
        {
            var _pfr_db = new pu6Entities();
            var Table1 = _pfr_db.FormsSZV_TD_2020.Where(x => x.InsurerID == Options.InsID);
            // Cleared rather than replaced, so the grid stays bound to the same collection
            // instance.
            List1.Clear();

            foreach (FormsSZV_TD_2020 item in Table1)
            {
                int countcnt = _pfr_db.FormsSZV_TD_2020_Staff.Where(x => x.FormsSZV_TD_2020_ID == item.ID).ToList().Count;
                Table1 table1 = new Table1 { ID = item.ID, countcnt = countcnt.ToString(), date = item.DateFilling.ToString("dd.MM.yyyy") };
                List1.Add(table1);
            }
        }
        /// <summary>
        /// Rebuilds List2 for the selected form and does nothing when no form is selected. Include
        /// loads each row's Staff record so the display fields below can be read from it.
        /// </summary>
        public void UpdateTable2()
        {
            var _pfr_db = new pu6Entities();

            if (SelectedFile != null)
            {
                List<FormsSZV_TD_2020_Staff> Table2 = _pfr_db.FormsSZV_TD_2020_Staff.Include(x => x.Staff).Where(x => x.FormsSZV_TD_2020_ID == SelectedFile.ID).ToList();
                List2.Clear();
                if (Table2 != null)
                {
                    List2.Clear();
                    foreach (FormsSZV_TD_2020_Staff item in Table2)
                    {
                        // Stays empty when the staff record or its birth date is missing;
                        // otherwise the date uses the current culture's short format.
                        string DateBirth = "";
                        if (item.Staff != null)
                        {
                            if (item.Staff.DateBirth != null)
                            {
                                DateBirth = item.Staff.DateBirth == null ? "" : item.Staff.DateBirth.Value.ToShortDateString();
                            }
                        }
                        // Display mapping: an empty INN becomes a single space, and any other
                        // value is left-padded with zeros to 12 characters ("123456789" gives
                        // "000123456789"). Sex 0 maps to "М" and any other value to "Ж". Dismissed
                        // 1 maps to "У". The department shows as code plus name when both the ID
                        // and the record are present.
                        StaffObject so = new StaffObject()
                        {
                            ID = item.ID,
                            FIO = item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                            SNILS = PU.Classes.Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber == null ? null : (short)item.Staff.ControlNumber),
                            INN = string.IsNullOrEmpty(item.Staff.INN) ? " " : item.Staff.INN.PadLeft(12, '0'),
                            TabelNumber = item.Staff.TabelNumber,
                            Sex = item.Staff.Sex == null ? "" : item.Staff.Sex == 0 ? "М" : "Ж",
                            Dismissed = item.Staff.Dismissed == null ? " " : item.Staff.Dismissed == 1 ? "У" : " ",
                            DateBirth = DateBirth,
                            DepName = item.Staff.DepartmentID == null ? " " : item.Staff.Department == null ? " " : item.Staff.Department.Code + " " + item.Staff.Department.Name
                        };
                        List2.Add(so);
                    }
                }
            }
        }
        #endregion Table1

        /// <summary>
        /// Rows of the upper table; replacing the whole collection raises the change notification,
        /// while UpdateTable1 clears and refills it in place.
        /// </summary>
        private ObservableCollection<Table1> _List1 = new ObservableCollection<Table1>();
        public ObservableCollection<Table1> List1
        {
            get { return _List1; }
            set
            {
                _List1 = value;
                OnPropertyChanged("List1");
            }
        }

        /// <summary>
        /// Every assignment queries the database: UpdateTable2 refills List2 for the new form, then
        /// the first staff row is selected. When the value is null, UpdateTable2 does nothing, and
        /// List2 keeps its previous rows.
        /// </summary>
        private Table1 _SelectedFile;
        public Table1 SelectedFile
        {
            get { return _SelectedFile; }
            set
            {
                _SelectedFile = value;
                OnPropertyChanged("SelectedFile");
                UpdateTable2();
                if (List2.Count() > 0)
                {
                    SelectedFile2 = List2.First();
                    SelectedFileIndex2 = List2.IndexOf(SelectedFile2);
                }
            }
        }

        /// <summary>
        /// Rows of the lower table; filled only by UpdateTable2 and cleared by the form-level reset
        /// paths.
        /// </summary>
        private ObservableCollection<StaffObject> _List2 = new ObservableCollection<StaffObject>();
        public ObservableCollection<StaffObject> List2
        {
            get { return _List2; }
            set
            {
                _List2 = value;
                OnPropertyChanged("List2");
            }
        }

        private StaffObject _SelectedFile2;
        public StaffObject SelectedFile2
        {
            get { return _SelectedFile2; }
            set
            {
                _SelectedFile2 = value;
                OnPropertyChanged("SelectedFile2");
            }
        }
        /// <summary>
        /// Callback after adding a staff row. The form is located by ID before the reload because
        /// List1 is rebuilt with new objects. For example, a selected form with ID 57 at position 2
        /// gives index1 = 2, and -1 when nothing is selected. The last staff row is then selected.
        /// </summary>
        public void SelectRow_tab2()
        {
            int index1 = SelectedFile == null ? -1 : List1.ToList().FindIndex(x => x.ID == SelectedFile.ID);
            UpdateTable1();
            // Runs while SelectedFile still holds the old Table1 object, whose ID is still enough
            // to query its staff rows.
            UpdateTable2();
            Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (List1.Count() > 0 && index1 >= 0)
                                    {
                                        // This assignment reloads List2 again and selects its
                                        // first row; the block below then overrides that with the
                                        // last row.
                                        SelectedFile = List1[index1];
                                        SelectedFileIndex = index1;
                                        grid.ScrollIntoView(SelectedFile, null);
                                    }
                                    if (List2.Count() > 0)
                                    {
                                        SelectedFile2 = List2.Last();
                                        SelectedFileIndex2 = List2.IndexOf(SelectedFile2);
                                        grid2.ScrollIntoView(SelectedFile2, null);
                                    }
                                }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// Opens the staff editor in "add" mode. efsID is the selected form's ID, or 0 when List1
        /// is empty or nothing is selected. TypeTD "Old" is set on every staff-editor call in this
        /// class.
        /// </summary>
        public void OpenSZV_TD_EditStaffFrm()
        {
            try
            {
                if (Options.InsID != 0)
                {
                    long efsID = 0;
                    if (List1.Count > 0)
                    {
                        efsID = (SelectedFile == null) ? 0 : (int)SelectedFile.ID;
                    }
                    FormsOptions.efsID = efsID;
                    FormsOptions.TypeTD = "Old";
                    FormsOptions.Action = "add";
                    _dialogService.ShowDialog_SZV_TD_EditStaff(_mainWindow, () => SelectRow_tab2());
                }
            }
            catch (Exception e) { log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message); }
        }
        /// <summary>
        /// Callback after editing a staff row: keeps the form found by ID and the staff row at its
        /// previous index, captured before the reload.
        /// </summary>
        public void SelectRow2_tab2()
        {
            int index1 = SelectedFile == null ? -1 : List1.ToList().FindIndex(x => x.ID == SelectedFile.ID);
            int index2 = SelectedFileIndex2;
            UpdateTable1();
            UpdateTable2();
            Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (List1.Count() > 0 && index1 >= 0)
                                    {
                                        SelectedFile = List1[index1];
                                        SelectedFileIndex = index1;
                                        grid.ScrollIntoView(SelectedFile, null);
                                    }
                                    if (List2.Count() > 0)
                                    {
                                        SelectedFileIndex2 = index2;
                                        SelectedFile2 = List2[index2];
                                        grid2.ScrollIntoView(SelectedFile2, null);
                                    }
                                }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// Only acts when the lower table has rows. Here efsID carries the staff row's ID rather
        /// than the form's, and a message box stops the call when no row is selected.
        /// </summary>
        public void OpenSZV_TD_EditStaffFrmEdit()
        {
            try
            {
                if (List2.Count() > 0)
                {
                    if (SelectedFile2 == null)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "Необходимо выбрать сотрудника!", "Ok", null);
                        return;
                    }
                    int efsID = (int)SelectedFile2.ID;
                    FormsOptions.TypeTD = "Old";
                    FormsOptions.efsID = efsID;
                    FormsOptions.Action = "edit";
                    _dialogService.ShowDialog_SZV_TD_EditStaff(_mainWindow, () => SelectRow2_tab2());
                }
            }
            catch (Exception e) { log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message); }
        }
        /// <summary>
        /// Deletes the selected staff row with a fresh context, reloads both tables and keeps the
        /// form at its previous index. The staff selection then moves up by one: deleting index 2
        /// selects 1, and deleting index 0 is clamped to 0.
        /// </summary>
        public void Del_TD()
        {
            if (SelectedFile2 != null)
            {
                int index = SelectedFileIndex;
                int index2 = SelectedFileIndex2;

                pu6Entities db7 = new pu6Entities();
                db7.FormsSZV_TD_2020_Staff.Remove(db7.FormsSZV_TD_2020_Staff.Where(x => x.ID == SelectedFile2.ID).FirstOrDefault());
                db7.SaveChanges();

                UpdateTable1();
                UpdateTable2();
                Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (List1.Count() > 0)
                                    {
                                        SelectedFile = List1[index];
                                        SelectedFileIndex = index;
                                        grid.ScrollIntoView(SelectedFile, null);
                                    }
                                    if (List2.Count() > 0)
                                    {
                                        SelectedFileIndex2 = index2 - 1;
                                        if (SelectedFileIndex2 < 0)
                                            SelectedFileIndex2 = 0;
                                        SelectedFile2 = List2[SelectedFileIndex2];
                                        grid2.ScrollIntoView(SelectedFile2, null);
                                    }
                                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Display row for the upper table; UpdateTable1 sets only ID, date and countcnt, and year
        /// and month are not assigned anywhere in this class.
        /// </summary>
        public class Table1
        {
            public long ID { get; set; }
            public string date { get; set; }
            public string year { get; set; }
            public string month { get; set; }
            public string countcnt { get; set; }
        }
    }
}
