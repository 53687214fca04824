/*
 * Edits one FormsZP_Razd_1 record in an Avalonia window, together with its staff rows, the
 * FormsZP_Razd_1_ZP rows under each staff row, and the four detail sets under each ZP row. PreLoad
 * reads FormsOptions.Action and, for "edit", loads the whole tree through EF Core into SZV_ZP and
 * STAFF. STAFF is the working list that every staff and ZP command changes, and the two grids show
 * projections of it that gridUpdate_zP_Staff_Edit and gridUpdate_zP_Edit rebuild. Child dialogs
 * pass results back through the static holders FormsZP_Razd_1_Staff_Stat.FormsStaff and
 * FormsZP_Razd_1_ZP_Stat.ZP and the FormsOptions.isSaveBtn flag, which the callbacks read.
 * SaveBtn_Click inserts the whole graph for "add", and for "edit" matches database rows to STAFF
 * level by level by id. Row positions in ZP_Staff and SalaryInfo are used as indexes into STAFF
 * and into a staff row's ZP collection, so each projection must keep the order of its source.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Transactions;
using System.Reflection;
using System.ComponentModel;
using ReactiveUI;
using System.Reactive;
using PU.Services;
using System.Collections.ObjectModel;
using PU.Classes;
using PU.Models;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class EFS_ZP_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Working list of staff rows. Its order matches ZP_Staff, so SelectedZP_Staff indexes both
        /// lists, and at save time in "edit" mode its ids decide which database staff rows are
        /// kept.
        /// </summary>
        public List<FormsZP_Razd_1_Staff> STAFF = new List<FormsZP_Razd_1_Staff>();
        /// <summary>
        /// Context created with the view model. In "edit" mode it loads SZV_ZP and answers the
        /// Staff lookups in gridUpdate_zP_Staff_Edit, and SaveBtn_Click replaces it with a fresh
        /// context before writing.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        public List<FormsZP_Razd_1_ZP> ZP_List = new List<FormsZP_Razd_1_ZP>();
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        /// <summary>
        /// Header entity. In "add" mode it is a new object that SaveBtn_Click fills and inserts; in
        /// "edit" mode it is the entity loaded in PreLoad, whose ID selects the database row to
        /// update.
        /// </summary>
        public FormsZP_Razd_1 SZV_ZP = new FormsZP_Razd_1();
        private Logging log = new Logging();

        /// <summary>
        /// Replaced in the constructor by the window's Table1 and Table2 controls when a window is
        /// passed; the selection callbacks call ScrollIntoView on these two.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();

        private ObservableCollection<Staff_EditModel> _ZP_Staff = new ObservableCollection<Staff_EditModel>();
        private ObservableCollection<SalaryInfo_Class> _SalaryInfo = new ObservableCollection<SalaryInfo_Class>();
        private SalaryInfo_Class _SelectedSalaryInfo = new SalaryInfo_Class();
        private int _Table2_Index = 2023;
        private int _Month;
        private int _typeDDL;
        private int _yearKO;
        private int _monthKODDL;
        private int _Year = 2023;
        private int _SelectedZP_Staff;
        private Staff_EditModel _SelectedZP_Staff_Item;
        private bool _YearKorrVis = false;
        private bool _MonthKorrVis = false;

        public ReactiveCommand<Unit, Unit> staffAdd { get; }
        public ReactiveCommand<Unit, Unit> zpAdd { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> staffEdit { get; }
        public ReactiveCommand<Unit, Unit> staffDel { get; }
        public ReactiveCommand<Unit, Unit> staffCopy { get; }
        public ReactiveCommand<Unit, Unit> zpEdit { get; }
        public ReactiveCommand<Unit, Unit> zpDel { get; }
        public ReactiveCommand<Unit, Unit> zpCopy { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        public string Action { get; set; }
        /// <summary>
        /// Parent id taken from FormsOptions.efsID in "add" mode and written to FormsEFS_2023_ID
        /// when the new record is saved.
        /// </summary>
        public long EFS_ID { get; set; }
        public ObservableCollection<Staff_EditModel> ZP_Staff
        {
            get => _ZP_Staff;
            set
            {
                _ZP_Staff = value;
                OnPropertyChanged(nameof(ZP_Staff));
            }
        }

        public ObservableCollection<SalaryInfo_Class> SalaryInfo
        {
            get => _SalaryInfo;
            set
            {
                _SalaryInfo = value;
                OnPropertyChanged(nameof(SalaryInfo));
            }
        }

        public SalaryInfo_Class SelectedSalaryInfo
        {
            get => _SelectedSalaryInfo;
            set
            {
                _SelectedSalaryInfo = value;
                OnPropertyChanged(nameof(SelectedSalaryInfo));
            }
        }
        /// <summary>
        /// Index of the selected row in SalaryInfo. Copy, edit and delete use it as a position in
        /// the selected staff row's FormsZP_Razd_1_ZP collection, which is valid because
        /// gridUpdate_zP_Edit builds SalaryInfo by iterating that same collection.
        /// </summary>
        public int Table2_Index
        {
            get => _Table2_Index;
            set
            {
                _Table2_Index = value;
                OnPropertyChanged(nameof(Table2_Index));
            }
        }

        /// <summary>
        /// Starts at 2023 and is overwritten by PreLoad in both "add" and "edit" modes;
        /// SaveBtn_Click parses it into a short.
        /// </summary>
        public int Year
        {
            get => _Year;
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        public int Month
        {
            get => _Month;
            set
            {
                _Month = value;
                OnPropertyChanged(nameof(Month));
            }
        }
        /// <summary>
        /// Types 2 and 3 switch the correction year and month fields on, and any other value
        /// switches them off. SaveBtn_Click writes Year_KO and Month_KO only for the same two
        /// types, so hidden fields are saved as null.
        /// </summary>
        public int typeDDL
        {
            get => _typeDDL;
            set
            {
                _typeDDL = value;
                OnPropertyChanged(nameof(typeDDL));

                if (typeDDL == 2 || typeDDL == 3)
                {
                    MonthKorrVis = true;
                    YearKorrVis = true;
                }
                else
                {
                    MonthKorrVis = false;
                    YearKorrVis = false;
                }

            }
        }

        public int yearKO
        {
            get => _yearKO;
            set
            {
                _yearKO = value;
                OnPropertyChanged(nameof(yearKO));
            }
        }

        public int monthKODDL
        {
            get => _monthKODDL;
            set
            {
                _monthKODDL = value;
                OnPropertyChanged(nameof(monthKODDL));
            }
        }

        /// <summary>
        /// Index of the selected row in ZP_Staff, also used directly as an index into STAFF.
        /// Several commands treat -1 as no selection.
        /// </summary>
        public int SelectedZP_Staff
        {
            get => _SelectedZP_Staff;
            set
            {
                _SelectedZP_Staff = value;
                OnPropertyChanged(nameof(SelectedZP_Staff));
            }

        }
        /// <summary>
        /// Setting a non-null item rebuilds SalaryInfo for that staff row and selects its first ZP
        /// row, so Table2_Index becomes 0 whenever the row list is not empty. Setting null leaves
        /// SalaryInfo as it is.
        /// </summary>
        public Staff_EditModel SelectedZP_Staff_Item
        {
            get => _SelectedZP_Staff_Item;
            set
            {
                _SelectedZP_Staff_Item = value;
                OnPropertyChanged(nameof(SelectedZP_Staff_Item));

                if (SelectedZP_Staff_Item != null)
                {
                    gridUpdate_zP_Edit();

                    if (SalaryInfo.Count() > 0)
                    {
                        SelectedSalaryInfo = SalaryInfo.First();
                        Table2_Index = SalaryInfo.IndexOf(SelectedSalaryInfo);
                    }
                }
            }

        }

        public bool YearKorrVis
        {
            get => _YearKorrVis;
            set
            {
                _YearKorrVis = value;
                OnPropertyChanged(nameof(YearKorrVis));
            }
        }

        public bool MonthKorrVis
        {
            get => _MonthKorrVis;
            set
            {
                _MonthKorrVis = value;
                OnPropertyChanged(nameof(MonthKorrVis));
            }

        }
        /// <summary>
        /// Assigned by whoever opens the window. It is invoked after a successful save and by the
        /// close command.
        /// </summary>
        public Action CloseAction { get; set; }
        /// <summary>
        /// PreLoad runs before the commands are created, so for "edit" STAFF and ZP_Staff are
        /// already filled when the first-row selection below runs. Any exception is logged and not
        /// rethrown, which leaves the view model with the values set up to that point.
        /// </summary>
        public EFS_ZP_EditViewModel(Avalonia.Controls.Window mainWindow, string action = "", ZPObject item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                PreLoad();

                staffAdd = ReactiveCommand.Create(staffAdd_Click);
                staffEdit = ReactiveCommand.Create(staffEdit_Click);
                staffDel = ReactiveCommand.Create(staffDel_Click);
                staffCopy = ReactiveCommand.Create(staffCopy_Click);

                zpAdd = ReactiveCommand.Create(zpAdd_Click);
                zpEdit = ReactiveCommand.Create(zpEdit_Click);
                zpDel = ReactiveCommand.Create(zpDel_Click);
                zpCopy = ReactiveCommand.Create(zpCopy_Click);

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                // Queued on the UI thread at the highest priority rather than run inline. It
                // selects the first staff row, which through the SelectedZP_Staff_Item setter
                // fills SalaryInfo, and then selects the first salary row.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ZP_Staff.Count() > 0)
                    {
                        SelectedZP_Staff_Item = ZP_Staff.First();
                        SelectedZP_Staff = ZP_Staff.IndexOf(SelectedZP_Staff_Item);

                        if (SalaryInfo.Count() > 0)
                        {
                            SelectedSalaryInfo = SalaryInfo.First();
                            Table2_Index = SalaryInfo.IndexOf(SelectedSalaryInfo);
                        }
                    }
                }, DispatcherPriority.MaxValue);


                // FindControl searches by name in the window. Without a window the two grids stay
                // the empty DataGrid instances created with the fields.
                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                    grid2 = _mainWindow.FindControl<DataGrid>("Table2");
                }

            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }

        }
        /// <summary>
        /// Chooses setup by FormsOptions.Action. "add" sets defaults, "edit" loads the stored
        /// record, and any other value leaves all fields at their initial values.
        /// </summary>
        private void PreLoad()
        {
            try
            {
                Action = FormsOptions.Action;

                switch (Action)
                {
                    case "add":
                        EFS_ID = FormsOptions.efsID;
                        // Uses the date 30 days back, so during the first 30 days of a year the
                        // previous year is chosen. Any result below 2023 is raised to 2023.
                        Year = DateTime.Now.AddDays(-30).Year < 2023 ? 2023 : DateTime.Now.AddDays(-30).Year;
                        Month = 1;
                        // Setting typeDDL through its property also hides the correction fields,
                        // because 1 is neither 2 nor 3.
                        typeDDL = 1;
                        monthKODDL = 1;
                        break;

                    case "edit":
                        // Each Include branch reaches FormsZP_Razd_1_ZP and one of its four detail
                        // sets, and EF Core merges the branches into one loaded tree. The
                        // dictionary navigations on these rows are not in the Include list.
                        SZV_ZP = db.FormsZP_Razd_1.Where(x => x.ID == FormsOptions.ID)
                     .Include(x => x.FormsZP_Razd_1_Staff)
                            .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                .ThenInclude(x => x.FormsZP_Razd_1_ZP_schr)
                     .Include(x => x.FormsZP_Razd_1_Staff)
                            .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                .ThenInclude(x => x.FormsZP_Razd_1_ZP_souz)
                     .Include(x => x.FormsZP_Razd_1_Staff)
                            .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                .ThenInclude(x => x.FormsZP_Razd_1_ZP_vipl)
                     .Include(x => x.FormsZP_Razd_1_Staff)
                             .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                 .ThenInclude(x => x.FormsZP_Razd_1_ZP_zvan).FirstOrDefault();
                        // STAFF receives the same entity objects that this context tracks, so
                        // commands that change STAFF items change these loaded objects directly.
                        foreach (FormsZP_Razd_1_Staff item2 in SZV_ZP.FormsZP_Razd_1_Staff)
                        {
                            STAFF.Add(item2);
                        }

                        Year = SZV_ZP.Year;
                        Month = SZV_ZP.Month;
                        typeDDL = SZV_ZP.Type;
                        // Year_KO and Month_KO are read only for types other than 0 and 1; for
                        // types 0 and 1 yearKO and monthKODDL keep their initial values.
                        if (typeDDL != 1 && typeDDL != 0)
                        {
                            yearKO = (int)SZV_ZP.Year_KO;
                            monthKODDL = (int)SZV_ZP.Month_KO;
                        }


                        // The staff grid is built first. SelectedZP_Staff_Item is still null at
                        // this point, so the next call only clears SalaryInfo; the salary rows are
                        // filled later, when the queued selection in the constructor sets an item.
                        gridUpdate_zP_Staff_Edit();
                        gridUpdate_zP_Edit();
                        break;


                    default:
                        break;
                }
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        /// <summary>
        /// Only checks that a document type was chosen (typeDDL not 0). If none was chosen it shows
        /// a message box and returns false, and SaveBtn_Click then writes nothing.
        /// </summary>
        private bool validation()
        {
            bool valid = true;
            if (typeDDL == 0)
            {
                valid = false;
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать тип документа!", "Ok");
            }

            return valid;
        }


        /// <summary>Полная синхронизация для вложенных ZP и детей.</summary>
        private static void SyncZpDetailSet<T>(
            pu6Entities db,
            IQueryable<T> fromDbQuery,
            IEnumerable<T> fromMem,
            string[] names,
            long zpId)
            where T : class, new()
        {
            // Matches rows by the id that EntityReflectionSync.IdOf returns. Database rows whose
            // id is missing from memory are removed, rows on both sides go to MarkIfEdited, and
            // memory rows missing from the database are added as copies. Example: database ids 5,
            // 6, 7 and memory ids 5, 7, 9 remove 6, compare 5 and 7, and add a copy of 9. The
            // method never saves; the caller's next SaveChanges writes these changes.
            List<T> dbList = fromDbQuery.ToList();
            // A null memory collection is treated as empty, so every database row of the set is
            // removed.
            List<T> memList = fromMem?.ToList() ?? new List<T>();

            List<long> keep = memList.Select(EntityReflectionSync.IdOf).ToList();

            // Удаление лишних
            foreach (T delItem in dbList.Where(x => !keep.Contains(EntityReflectionSync.IdOf(x))).ToList())
                db.Set<T>().Remove(delItem);

            // Narrows dbList to the kept rows, so the matching loop below only sees rows that were
            // not just marked for removal.
            if (dbList.Any(x => !keep.Contains(EntityReflectionSync.IdOf(x))))
                dbList = dbList.Where(x => keep.Contains(EntityReflectionSync.IdOf(x))).ToList();

            foreach (T memItem in memList)
            {
                // Any is checked before Single; Single would throw if two database rows returned
                // the same id.
                if (dbList.Any(x => EntityReflectionSync.IdOf(x) == EntityReflectionSync.IdOf(memItem)))
                {
                    T dbItem = dbList.Single(x => EntityReflectionSync.IdOf(x) == EntityReflectionSync.IdOf(memItem));
                    // The foreign key name is passed along with the property names, and dbItem and
                    // memItem are handed over together.
                    EntityReflectionSync.MarkIfEdited(db, dbItem, memItem, names, "FormsZP_Razd_1_ZP_ID");
                }
                else
                {
                    // Set by reflection, so T must have a FormsZP_Razd_1_ZP_ID property. Otherwise
                    // GetProperty returns null and the SetValue call throws
                    // NullReferenceException.
                    memItem.GetType().GetProperty("FormsZP_Razd_1_ZP_ID").SetValue(memItem, zpId);
                    // The copy built by CloneScalars from the listed names is what gets added, not
                    // memItem itself, so memItem is never attached to this context.
                    T clone = EntityReflectionSync.CloneScalars<T>(memItem, names);
                    db.Set<T>().Add(clone);
                }
            }
        }

        /// <summary>
        /// Validates, copies the header fields from the bound properties into SZV_ZP, then writes
        /// by Action. Exceptions from EF during the write are shown in a message box and keep the
        /// window open; other exceptions, such as a failed parse, are only logged.
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                if (validation())
                {
                    // Converted through a string, so short.Parse throws OverflowException for
                    // values outside the short range. For example, Year 2024 becomes "2024" and
                    // then 2024, while 40000 would throw and be logged by the outer catch.
                    SZV_ZP.Year = short.Parse(Year.ToString());
                    SZV_ZP.Month = byte.Parse(Month.ToString());
                    SZV_ZP.Type = byte.Parse(typeDDL.ToString());
                    // Only types 2 and 3 keep the correction year and month; every other type
                    // stores null. This matches when the typeDDL setter shows those fields.
                    SZV_ZP.Year_KO = SZV_ZP.Type != 3 && SZV_ZP.Type != 2 ? null : (short?)yearKO;
                    SZV_ZP.Month_KO = SZV_ZP.Type != 3 && SZV_ZP.Type != 2 ? null : (byte?)byte.Parse(monthKODDL.ToString());

                    if (Action == "add")
                    {
                        SZV_ZP.FormsEFS_2023_ID = EFS_ID;
                    }
                    switch (Action)
                    {
                        case "add":

                            // Each staff row loses its Staff navigation and is attached to SZV_ZP.
                            // The nested pass then nulls the dictionary and reference navigations
                            // on the ZP rows and on their zvan and vipl rows, so Add does not pull
                            // those referenced objects into the insert graph. The id properties
                            // are not touched by this code.
                            foreach (FormsZP_Razd_1_Staff item in STAFF)
                            {

                                item.Staff = null;
                                SZV_ZP.FormsZP_Razd_1_Staff.Add(item);

                                foreach (FormsZP_Razd_1_Staff staff_item in SZV_ZP.FormsZP_Razd_1_Staff)
                                {
                                    foreach (FormsZP_Razd_1_ZP zp in staff_item.FormsZP_Razd_1_ZP)
                                    {
                                        if (zp.Department != null)
                                            zp.Department = null;
                                        if (zp.DictionaryPost != null)
                                            zp.DictionaryPost = null;
                                        if (zp.DictionaryCategory != null)
                                            zp.DictionaryCategory = null;
                                        if (zp.DictionaryKY != null)
                                            zp.DictionaryKY = null;
                                        if (zp.SpecOcenkaUslTruda != null)
                                            zp.SpecOcenkaUslTruda = null;

                                        foreach (FormsZP_Razd_1_ZP_zvan zvan in zp.FormsZP_Razd_1_ZP_zvan)
                                        {
                                            if (zvan.DictionaryZvUch != null)
                                                zvan.DictionaryZvUch = null;
                                            if (zvan.DictionaryZvPoch != null)
                                                zvan.DictionaryZvPoch = null;
                                        }

                                        foreach (FormsZP_Razd_1_ZP_vipl item_vipl in zp.FormsZP_Razd_1_ZP_vipl)
                                        {
                                            if (item_vipl.DictionaryViplati != null)
                                                item_vipl.DictionaryViplati = null;
                                        }
                                    }
                                }
                            }
                            try
                            {
                                // Add walks SZV_ZP, its staff rows, their ZP rows and the detail
                                // sets, and one SaveChanges inserts all of them.
                                db.FormsZP_Razd_1.Add(SZV_ZP);
                                db.SaveChanges();
                                // The form closes only after a successful insert. An exception
                                // from SaveChanges is shown to the user and the form stays open.
                                CloseAction();
                            }
                            catch (Exception e)
                            {
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Произошла ошибка \n " + e.Message, "");
                            }
                            break;

                        case "edit":

                            try
                            {
                                // A fresh context is used, so the objects loaded in PreLoad are
                                // not tracked here. From this point every match between memory and
                                // database goes by id against rows read through this context.
                                db = new pu6Entities();
                                // The header is updated and saved on its own before any staff
                                // changes. Each SaveChanges commits separately, so a later
                                // exception in this block does not undo the header update.
                                FormsZP_Razd_1 szv_zp_new = db.FormsZP_Razd_1.FirstOrDefault(x => x.ID == SZV_ZP.ID);
                                szv_zp_new.Year = SZV_ZP.Year;
                                szv_zp_new.Month = SZV_ZP.Month;
                                szv_zp_new.Type = SZV_ZP.Type;
                                szv_zp_new.Year_KO = SZV_ZP.Year_KO;
                                szv_zp_new.Month_KO = SZV_ZP.Month_KO;
                                db.Entry(szv_zp_new).State = EntityState.Modified;
                                db.SaveChanges();

                                // Property name lists are computed once per entity type and reused
                                // by every MarkIfEdited, CloneScalars and SyncZpDetailSet call
                                // below.
                                string[] FormsZP_Razd_1_Staff_Names = EntityReflectionSync.Names(typeof(FormsZP_Razd_1_Staff));
                                string[] FormsZP_Razd_1_ZP_Names = EntityReflectionSync.Names(typeof(FormsZP_Razd_1_ZP));
                                string[] FormsZP_Razd_1_ZP_souz_Names = EntityReflectionSync.Names(typeof(FormsZP_Razd_1_ZP_souz));
                                string[] FormsZP_Razd_1_ZP_zvan_Names = EntityReflectionSync.Names(typeof(FormsZP_Razd_1_ZP_zvan));
                                string[] FormsZP_Razd_1_ZP_schr_Names = EntityReflectionSync.Names(typeof(FormsZP_Razd_1_ZP_schr));
                                string[] FormsZP_Razd_1_ZP_vipl_Names = EntityReflectionSync.Names(typeof(FormsZP_Razd_1_ZP_vipl));

                                // Loads the stored staff rows of this record with their ZP rows
                                // and all four detail sets, so the delete loop below can reach
                                // every child without further queries.
                                List<FormsZP_Razd_1_Staff> staff_new = db.FormsZP_Razd_1_Staff.Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_souz).Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_zvan).Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_schr).Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_vipl).Where(x => x.FormsZP_Razd_1_ID == szv_zp_new.ID).ToList();


                                // Database staff rows whose id is missing from STAFF are deleted.
                                // For example, stored ids 10, 11, 12 against STAFF ids 10, 12
                                // delete 11. The detail rows, then the ZP rows, then the staff row
                                // are marked for removal, and the next SaveChanges in this block
                                // writes the removals.
                                IEnumerable<long> keepStaff = STAFF.Select(x => x.ID);
                                List<FormsZP_Razd_1_Staff> list_for_del = staff_new.Where(x => !keepStaff.Contains(x.ID)).ToList();

                                foreach (FormsZP_Razd_1_Staff del_staff in list_for_del)
                                {

                                    foreach (FormsZP_Razd_1_ZP item_zp in del_staff.FormsZP_Razd_1_ZP.ToList())
                                    {
                                        foreach (FormsZP_Razd_1_ZP_schr del_schr in item_zp.FormsZP_Razd_1_ZP_schr.ToList())
                                            db.FormsZP_Razd_1_ZP_schr.Remove(del_schr);

                                        foreach (FormsZP_Razd_1_ZP_souz del_souz in item_zp.FormsZP_Razd_1_ZP_souz.ToList())
                                            db.FormsZP_Razd_1_ZP_souz.Remove(del_souz);

                                        foreach (FormsZP_Razd_1_ZP_vipl del_vipl in item_zp.FormsZP_Razd_1_ZP_vipl.ToList())
                                            db.FormsZP_Razd_1_ZP_vipl.Remove(del_vipl);

                                        foreach (FormsZP_Razd_1_ZP_zvan del_zvan in item_zp.FormsZP_Razd_1_ZP_zvan.ToList())
                                            db.FormsZP_Razd_1_ZP_zvan.Remove(del_zvan);

                                        db.FormsZP_Razd_1_ZP.Remove(item_zp);
                                    }

                                    db.FormsZP_Razd_1_Staff.Remove(del_staff);
                                }

                                if (list_for_del.Count > 0)
                                {
                                    // Removals are still unsaved at this point, so a plain reload
                                    // would return the deleted rows again. The id filter keeps
                                    // them out of staff_new.
                                    staff_new = db.FormsZP_Razd_1_Staff.Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_souz).Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_zvan).Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_schr).Include(x => x.FormsZP_Razd_1_ZP).ThenInclude(z => z.FormsZP_Razd_1_ZP_vipl).Where(x => x.FormsZP_Razd_1_ID == szv_zp_new.ID && !list_for_del.Select(y => y.ID).Contains(x.ID)).ToList();
                                }



                                // ex stays true when no stored staff row has this id; such items
                                // are then inserted as new rows with all their children.
                                foreach (FormsZP_Razd_1_Staff item in STAFF)
                                {
                                    bool ex = true;
                                    if (staff_new.Any(x => x.ID == item.ID))
                                    {
                                        ex = false;
                                        // Same reconciliation one level down: stored ZP rows of
                                        // this staff row that are missing from its in-memory ZP
                                        // collection are removed, and the list is then reloaded
                                        // without them.
                                        List<FormsZP_Razd_1_ZP> zp_new_list = db.FormsZP_Razd_1_ZP.Where(x => x.FormsZP_Razd_1_Staff_ID == item.ID).ToList();
                                        ICollection<FormsZP_Razd_1_ZP> zp_list = item.FormsZP_Razd_1_ZP;
                                        IEnumerable<long> t_zp = zp_list.Select(x => x.ID);
                                        List<FormsZP_Razd_1_ZP> list_for_del_zp = zp_new_list.Where(x => !t_zp.Contains(x.ID)).ToList();

                                        foreach (FormsZP_Razd_1_ZP item_zp in list_for_del_zp)
                                        {
                                            db.FormsZP_Razd_1_ZP.Remove(item_zp);
                                        }

                                        if (list_for_del_zp.Count > 0)
                                        {
                                            zp_new_list = db.FormsZP_Razd_1_ZP.Where(x => x.FormsZP_Razd_1_Staff_ID == item.ID && !list_for_del_zp.Select(y => y.ID).Contains(x.ID)).ToList();
                                        }

                                        // A stored ZP row has its four detail sets synchronized
                                        // and is then compared field by field. A ZP row that
                                        // exists only in memory is inserted along with its detail
                                        // rows.
                                        foreach (FormsZP_Razd_1_ZP item_zp in zp_list)
                                        {
                                            if (zp_new_list.Any(x => x.ID == item_zp.ID))
                                            {
                                                SyncZpDetailSet(
                                                    db,
                                                    db.FormsZP_Razd_1_ZP_souz.Where(x => x.FormsZP_Razd_1_ZP_ID == item_zp.ID),
                                                    item_zp.FormsZP_Razd_1_ZP_souz,
                                                    FormsZP_Razd_1_ZP_souz_Names,
                                                    item_zp.ID);

                                                SyncZpDetailSet(
                                                    db,
                                                    db.FormsZP_Razd_1_ZP_zvan.Where(x => x.FormsZP_Razd_1_ZP_ID == item_zp.ID),
                                                    item_zp.FormsZP_Razd_1_ZP_zvan,
                                                    FormsZP_Razd_1_ZP_zvan_Names,
                                                    item_zp.ID);

                                                SyncZpDetailSet(
                                                    db,
                                                    db.FormsZP_Razd_1_ZP_schr.Where(x => x.FormsZP_Razd_1_ZP_ID == item_zp.ID),
                                                    item_zp.FormsZP_Razd_1_ZP_schr,
                                                    FormsZP_Razd_1_ZP_schr_Names,
                                                    item_zp.ID);

                                                SyncZpDetailSet(
                                                    db,
                                                    db.FormsZP_Razd_1_ZP_vipl.Where(x => x.FormsZP_Razd_1_ZP_ID == item_zp.ID),
                                                    item_zp.FormsZP_Razd_1_ZP_vipl,
                                                    FormsZP_Razd_1_ZP_vipl_Names,
                                                    item_zp.ID);


                                                // Single here relies on the ids in zp_new_list being
                                                // unique.
                                                FormsZP_Razd_1_ZP current = zp_new_list.Single(x => x.ID == item_zp.ID);
                                                EntityReflectionSync.MarkIfEdited(db, current, item_zp, FormsZP_Razd_1_ZP_Names, "FormsZP_Razd_1_Staff_ID");

                                            }
                                            else
                                            {
                                                // The foreign key is set on the memory object before
                                                // cloning, so the copy that gets added carries this
                                                // staff row's id.
                                                item_zp.FormsZP_Razd_1_Staff_ID = item.ID;
                                                FormsZP_Razd_1_ZP new_ZP = EntityReflectionSync.CloneScalars<FormsZP_Razd_1_ZP>(item_zp, FormsZP_Razd_1_ZP_Names);
                                                db.FormsZP_Razd_1_ZP.Add(new_ZP);
                                                // Saved at once so that the database-generated
                                                // new_ZP.ID is available for the detail rows added
                                                // next.
                                                db.SaveChanges();

                                                // Detail rows are rebuilt from a fixed set of fields
                                                // per type, so any other properties of the source
                                                // rows are not copied.
                                                foreach (FormsZP_Razd_1_ZP_souz souz in item_zp.FormsZP_Razd_1_ZP_souz)
                                                    db.FormsZP_Razd_1_ZP_souz.Add(new FormsZP_Razd_1_ZP_souz { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Code = souz.Code, Num = souz.Num });

                                                foreach (FormsZP_Razd_1_ZP_zvan zvan in item_zp.FormsZP_Razd_1_ZP_zvan)
                                                    db.FormsZP_Razd_1_ZP_zvan.Add(new FormsZP_Razd_1_ZP_zvan { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Zvan = zvan.Zvan, UchID = zvan.UchID, PochID = zvan.PochID });

                                                foreach (FormsZP_Razd_1_ZP_schr schr in item_zp.FormsZP_Razd_1_ZP_schr)
                                                    db.FormsZP_Razd_1_ZP_schr.Add(new FormsZP_Razd_1_ZP_schr { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Code = schr.Code, Count = schr.Count });

                                                foreach (FormsZP_Razd_1_ZP_vipl vipl in item_zp.FormsZP_Razd_1_ZP_vipl)
                                                    db.FormsZP_Razd_1_ZP_vipl.Add(new FormsZP_Razd_1_ZP_vipl { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Fixed = vipl.Fixed, ViplataID = vipl.ViplataID, Sum = vipl.Sum });


                                            }
                                        }

                                        // The staff row itself is compared last, after its ZP
                                        // rows, with the record's foreign key name passed to
                                        // MarkIfEdited.
                                        FormsZP_Razd_1_Staff current_staff = staff_new.Single(x => x.ID == item.ID);
                                        EntityReflectionSync.MarkIfEdited(db, current_staff, item, FormsZP_Razd_1_Staff_Names, "FormsZP_Razd_1_ID");
                                    }

                                    if (ex)
                                    {
                                        // New staff rows point to the record's ID. The Staff
                                        // navigation is cleared so that only the form row is
                                        // inserted.
                                        item.FormsZP_Razd_1_ID = SZV_ZP.ID;
                                        item.Staff = null;

                                        FormsZP_Razd_1_Staff staff_new_new = EntityReflectionSync.CloneScalars<FormsZP_Razd_1_Staff>(item, FormsZP_Razd_1_Staff_Names);

                                        db.FormsZP_Razd_1_Staff.Add(staff_new_new);
                                        // Saved right away so that staff_new_new.ID exists before
                                        // ZP rows reference it. In the same way, each ZP row is
                                        // saved before its detail rows.
                                        db.SaveChanges();

                                        foreach (FormsZP_Razd_1_ZP item_zp in item.FormsZP_Razd_1_ZP)
                                        {
                                            item_zp.FormsZP_Razd_1_Staff_ID = staff_new_new.ID;
                                            FormsZP_Razd_1_ZP new_ZP = EntityReflectionSync.CloneScalars<FormsZP_Razd_1_ZP>(item_zp, FormsZP_Razd_1_ZP_Names);
                                            db.FormsZP_Razd_1_ZP.Add(new_ZP);
                                            db.SaveChanges();

                                            foreach (FormsZP_Razd_1_ZP_souz souz in item_zp.FormsZP_Razd_1_ZP_souz)
                                                db.FormsZP_Razd_1_ZP_souz.Add(new FormsZP_Razd_1_ZP_souz { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Code = souz.Code, Num = souz.Num });

                                            foreach (FormsZP_Razd_1_ZP_zvan zvan in item_zp.FormsZP_Razd_1_ZP_zvan)
                                                db.FormsZP_Razd_1_ZP_zvan.Add(new FormsZP_Razd_1_ZP_zvan { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Zvan = zvan.Zvan, UchID = zvan.UchID, PochID = zvan.PochID });

                                            foreach (FormsZP_Razd_1_ZP_schr schr in item_zp.FormsZP_Razd_1_ZP_schr)
                                                db.FormsZP_Razd_1_ZP_schr.Add(new FormsZP_Razd_1_ZP_schr { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Code = schr.Code, Count = schr.Count });

                                            foreach (FormsZP_Razd_1_ZP_vipl vipl in item_zp.FormsZP_Razd_1_ZP_vipl)
                                                db.FormsZP_Razd_1_ZP_vipl.Add(new FormsZP_Razd_1_ZP_vipl { FormsZP_Razd_1_ZP_ID = new_ZP.ID, Fixed = vipl.Fixed, ViplataID = vipl.ViplataID, Sum = vipl.Sum });


                                        }
                                    }

                                }

                                // Writes whatever is still pending: removals, rows marked by
                                // MarkIfEdited and detail inserts. The window closes only after
                                // this succeeds; on an exception the message box shows the error,
                                // while the SaveChanges calls made earlier stay committed.
                                db.SaveChanges();
                                CloseAction();
                            }
                            catch (Exception e)
                            {
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Произошла ошибка \n " + e.Message, "");

                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }

        /// <summary>
        /// Closes without saving, so changes in STAFF are not written.
        /// </summary>
        private void closeBtn_Click()
        {
            CloseAction();
        }

        // Добавить сотрудника
        public void staffAdd_Click()
        {

            // The staff dialog reads the period through FormsOptions. For correction types 2 and 3
            // the month is monthKODDL; for example, typeDDL 2, Month 5 and monthKODDL 3 pass month
            // 3.
            FormsOptions.ZpYear = (short)Year;
            FormsOptions.ZpMonth = (typeDDL == 2 || typeDDL == 3) ? (byte)monthKODDL : (byte)Month;
            _dialogService.ShowDialog_ZP_Staff_Edit(_mainWindow, After_staffAdd_Click, "add");


        }

        // Добавить сотрудника
        private void After_staffAdd_Click()
        {
            // Runs when the staff dialog returns. Only when isSaveBtn is set does it take
            // FormsStaff[0]; in every case the flag is reset to false afterwards.
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    STAFF.Add(FormsZP_Razd_1_Staff_Stat.FormsStaff[0]);

                    // In "edit" mode the new row is also attached to SZV_ZP's collection. The edit
                    // save itself works from STAFF, where a row whose id has no stored match is
                    // inserted.
                    if (this.Action == "edit")
                    {
                        SZV_ZP.FormsZP_Razd_1_Staff.Add(FormsZP_Razd_1_Staff_Stat.FormsStaff[0]);
                    }


                    gridUpdate_zP_Staff_Edit();
                    // The holder is cleared after use, so a later callback cannot pick up this row
                    // again.
                    FormsZP_Razd_1_Staff_Stat.FormsStaff = null;

                    // Selects and scrolls to the last row, which is the one just appended to
                    // STAFF, once the rebuilt grid has been processed.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ZP_Staff.Count() > 0)
                        {
                            SelectedZP_Staff_Item = ZP_Staff.Last();
                            SelectedZP_Staff = ZP_Staff.IndexOf(SelectedZP_Staff_Item);
                            grid.ScrollIntoView(SelectedZP_Staff_Item, null);
                        }
                    }, DispatcherPriority.MaxValue);
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }

        // Скопировать сотрудника
        public void staffCopy_Click()
        {
            // Rejects an empty list or a negative selection with a message box. Otherwise it
            // clones the selected row and opens the staff dialog in "copy" mode; a saved copy
            // comes back through After_staffAdd_Click and is appended like a new row.
            try
            {
                if (SelectedZP_Staff < 0 || STAFF.Count == 0)
                {

                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для копирования!", "Ok");

                    return;
                }
                FormsOptions.ZpYear = (short)Year;
                FormsOptions.ZpMonth = (typeDDL == 2 || typeDDL == 3) ? (byte)monthKODDL : (byte)Month;
                FormsZP_Razd_1_Staff item = STAFF[SelectedZP_Staff].Clone();
                _dialogService.ShowDialog_ZP_Staff_Edit(_mainWindow, After_staffAdd_Click, "copy", item);
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }

        // Скопировать период заработной платы
        public void zpCopy_Click()
        {
            // Clones the selected ZP row of the selected staff row and appends the clone to the
            // same collection. The position is taken from ToList, which follows the order
            // gridUpdate_zP_Edit used for SalaryInfo. The salary grid is rebuilt, and the
            // selection is not moved.
            try
            {
                if (SelectedZP_Staff < 0 || Table2_Index < 0 || SalaryInfo.Count() == 0)
                {

                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для копирования!", "Ok");

                    return;
                }
                FormsZP_Razd_1_Staff item = STAFF[SelectedZP_Staff];
                FormsZP_Razd_1_ZP z
                    = item.FormsZP_Razd_1_ZP.ToList()[Table2_Index].Clone();
                item.FormsZP_Razd_1_ZP.Add(z
                );

                gridUpdate_zP_Edit();
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        /// <summary>
        /// Called after the staff dialog closes in "edit" mode. Only Period_S, Period_PO and
        /// Exclude are copied from FormsStaff[0] into STAFF[index]; the staff grid is then rebuilt
        /// and the previous row index is selected again.
        /// </summary>
        public void Staff_Edit_Event(int index)
        {

            try
            {
                int currentIndex = SelectedZP_Staff;
                FormsZP_Razd_1_Staff staff = STAFF[index];
                FormsZP_Razd_1_Staff item = FormsZP_Razd_1_Staff_Stat.FormsStaff[0];

                if (staff != null)
                {
                    staff.Period_S = item.Period_S;
                    staff.Period_PO = item.Period_PO;
                    staff.Exclude = item.Exclude;
                }



                gridUpdate_zP_Staff_Edit();
                FormsZP_Razd_1_Staff_Stat.FormsStaff = null;
                // ZP_Staff[currentIndex] works because the rebuild keeps the row count and order
                // of STAFF, since the edit does not add or remove rows.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ZP_Staff.Count() > 0)
                    {
                        SelectedZP_Staff = currentIndex;
                        SelectedZP_Staff_Item = ZP_Staff[SelectedZP_Staff];
                        grid2.ScrollIntoView(SelectedZP_Staff_Item, null);
                    }
                }, DispatcherPriority.MaxValue);
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        /// <summary>
        /// With no selection (-1) an empty new staff object is passed to the dialog. The callback
        /// lambda reads SelectedZP_Staff when it runs, not when it is created.
        /// </summary>
        public void staffEdit_Click()
        {
            try
            {
                FormsOptions.ZpYear = (short)Year;
                FormsOptions.ZpMonth = (typeDDL == 2 || typeDDL == 3) ? (byte)monthKODDL : (byte)Month;
                FormsZP_Razd_1_Staff item = new FormsZP_Razd_1_Staff();
                if (SelectedZP_Staff != -1)
                {
                    item = STAFF[SelectedZP_Staff];

                }
                _dialogService.ShowDialog_ZP_Staff_Edit(_mainWindow, () => Staff_Edit_Event(SelectedZP_Staff), "edit", item);
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        /// <summary>
        /// Removes the selected row from STAFF only. In "edit" mode the stored row is deleted at
        /// save time, because its id is then missing from STAFF.
        /// </summary>
        private void staffDel_Click()
        {

            int currentIndex = SelectedZP_Staff;

            if (SelectedZP_Staff != -1)
            {
                STAFF.Remove(STAFF[SelectedZP_Staff]);
            }
            gridUpdate_zP_Staff_Edit();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ZP_Staff.Count() > 0)
                {
                    // The previous row is selected, clamped at 0. Deleting row 3 selects row 2,
                    // and deleting row 0 selects row 0.
                    SelectedZP_Staff = currentIndex - 1;
                    if (SelectedZP_Staff < 0)
                    {
                        SelectedZP_Staff = 0;
                    }
                    SelectedZP_Staff_Item = ZP_Staff[SelectedZP_Staff];

                    grid2.ScrollIntoView(SelectedZP_Staff_Item, null);
                }
            }, DispatcherPriority.MaxValue);
        }

        /// <summary>
        /// Runs when the ZP dialog returns. If isSaveBtn is set and a staff row is selected, ZP[0]
        /// is appended to STAFF at SelectedZP_Staff (Skip plus Take(1) plus First reaches that
        /// element). The holder is cleared and the flag reset.
        /// </summary>
        public void ZP_Add_Event(int index)
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    if (SelectedZP_Staff != -1)
                    {
                        STAFF.Skip(SelectedZP_Staff).Take(1).First().FormsZP_Razd_1_ZP.Add(FormsZP_Razd_1_ZP_Stat.ZP[0]);

                        gridUpdate_zP_Edit();
                        FormsZP_Razd_1_ZP_Stat.ZP = null;

                        // Selects and scrolls to the last salary row, which corresponds to the ZP
                        // row just appended.
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (SalaryInfo.Count() > 0)
                            {
                                SelectedSalaryInfo = SalaryInfo.Last();
                                Table2_Index = SalaryInfo.IndexOf(SelectedSalaryInfo);
                                grid2.ScrollIntoView(SelectedSalaryInfo, null);
                            }
                        }, DispatcherPriority.MaxValue);
                    }
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        // Добавить период заработной платы
        public void zpAdd_Click()
        {
            // Requires a selected staff row; without one it shows a message box and opens no
            // dialog. The callback reads SelectedZP_Staff when the dialog returns.
            if (SelectedZP_Staff_Item == null)
            {

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Выберите период", "");

                return;
            }
            _dialogService.ShowDialog_ZP_Edit(_mainWindow, () => ZP_Add_Event(SelectedZP_Staff), "add");
        }
        /// <summary>
        /// Rebuilds SalaryInfo from the selected staff row's ZP objects as they are now, then
        /// reselects the row index that was selected before the rebuild.
        /// </summary>
        public void ZP_Edit_Event()
        {
            int currentIndex = Table2_Index;
            List<FormsZP_Razd_1_ZP> list = STAFF[SelectedZP_Staff].FormsZP_Razd_1_ZP.ToList();

            gridUpdate_zP_Edit();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (SalaryInfo.Count() > 0)
                {
                    Table2_Index = currentIndex;
                    SelectedSalaryInfo = SalaryInfo[Table2_Index];

                    grid2.ScrollIntoView(SelectedSalaryInfo, null);
                }
            }, DispatcherPriority.MaxValue);
        }

        /// <summary>
        /// Picks the ZP row by Table2_Index from the selected staff row and passes that object to
        /// the ZP dialog in "edit" mode. An index out of range throws here and is logged, and no
        /// dialog opens.
        /// </summary>
        public void zpEdit_Click()
        {
            try
            {
                FormsZP_Razd_1_ZP item = STAFF[SelectedZP_Staff].FormsZP_Razd_1_ZP.ToList()[Table2_Index];
                _dialogService.ShowDialog_ZP_Edit(_mainWindow, () => ZP_Edit_Event(), "edit", item);
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }

        /// <summary>
        /// Removes the ZP row at Table2_Index from the in-memory collection and selects the
        /// previous row, clamped at 0. For example, deleting row 2 selects row 1. With no salary
        /// rows it shows a message box instead.
        /// </summary>
        private void zpDel_Click()
        {
            try
            {
                int currentIndex = Table2_Index;

                if (SalaryInfo.Count() > 0)
                {


                    List<FormsZP_Razd_1_ZP> list = STAFF[SelectedZP_Staff].FormsZP_Razd_1_ZP.ToList();
                    STAFF[SelectedZP_Staff].FormsZP_Razd_1_ZP.Remove(list[Table2_Index]);
                    gridUpdate_zP_Edit();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (SalaryInfo.Count() > 0)
                        {
                            Table2_Index = currentIndex - 1;
                            if (Table2_Index < 0)
                            {
                                Table2_Index = 0;
                            }
                            SelectedSalaryInfo = SalaryInfo[Table2_Index];

                            grid2.ScrollIntoView(SelectedSalaryInfo, null);
                        }
                    }, DispatcherPriority.MaxValue);
                }
                else
                {

                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для удаления!", "Ok");
                }
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        /// <summary>
        /// Rebuilds ZP_Staff from STAFF in the same order, so list positions stay aligned. The try
        /// wraps the whole loop, so an exception in one row stops the rebuild and leaves only the
        /// rows built before it.
        /// </summary>
        public void gridUpdate_zP_Staff_Edit()
        {
            try
            {
                ZP_Staff.Clear();
                foreach (var item in STAFF)
                {
                    Staff_EditModel item_add;
                    // In "add" mode the name comes from each row's Staff navigation, so every row
                    // added here must carry one. Exclude == 1 shows a fixed text, and any other
                    // value shows an empty string.
                    if (Action == "add")
                    {
                        item_add = new Staff_EditModel
                        {
                            Date1 = item.Period_S.ToString("dd.MM.yyyy"),
                            Date2 = item.Period_PO.ToString("dd.MM.yyyy"),
                            FIO = item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                            Exclude = item.Exclude == 1 ? "да" : ""
                        };
                        ZP_Staff.Add(item_add);
                    }
                    // In "edit" mode the name is looked up in the database by StaffID, and the row
                    // id is stored on the display row. An Action other than "add" or "edit" adds
                    // no rows.
                    if (Action == "edit")
                    {
                        Staff item_db = db.Staff.Where(x => x.ID == item.StaffID).FirstOrDefault();
                        item_add = new Staff_EditModel
                        {
                            ID = (long)item.ID,
                            Date1 = item.Period_S.ToString("dd.MM.yyyy"),
                            Date2 = item.Period_PO.ToString("dd.MM.yyyy"),
                            FIO = item_db.LastName + " " + item_db.FirstName + " " + item_db.MiddleName,
                            Exclude = item.Exclude == 1 ? "да" : ""
                        };
                        ZP_Staff.Add(item_add);
                    }
                }
            }
            catch (Exception error)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
            }
        }
        /// <summary>
        /// Rebuilds SalaryInfo for the selected staff row, using a local context for the dictionary
        /// lookups. The staff row's position in ZP_Staff is used as its index into STAFF.
        /// </summary>
        public void gridUpdate_zP_Edit()
        {

            SalaryInfo.Clear();
            pu6Entities db = new pu6Entities();
            if (SelectedZP_Staff_Item != null)
            {
                if (ZP_Staff.Count() > 0)
                {
                    int index = ZP_Staff.IndexOf(SelectedZP_Staff_Item);

                    foreach (FormsZP_Razd_1_ZP item in STAFF[index].FormsZP_Razd_1_ZP)
                    {
                        // Each row has its own try, so a failed lookup, for example Single finding
                        // no match, skips only that row and the loop continues.
                        try
                        {
                            // A null or zero id gives an empty string, or null for Department,
                            // with no query. Deal joins its two parts with a space, so with both
                            // empty it is a single space. ZP sums the Sum of all vipl rows, for
                            // example 1000.50 plus 200 gives 1200.50, which goes to
                            // Utils.decToStr. Without vipl rows ZP is "0".
                            SalaryInfo_Class item_add = new SalaryInfo_Class
                            {
                                Department = item.DepartmentID == null || item.DepartmentID == 0
                            ? null
                            : db.Department.First(x => x.ID == item.DepartmentID).Name,
                                Post = item.PostID == null || item.PostID == 0 ? "" : db.DictionaryPost.Single(x => x.ID == item.PostID).Code,
                                Category = item.CategoryID == null || item.CategoryID == 0 ? "" : db.DictionaryCategory.Single(x => x.ID == item.CategoryID).Code,
                                ZVAN = string.Join(";",
                            item.FormsZP_Razd_1_ZP_zvan.Select(x => x.Zvan +
                             (x.DictionaryZvUch != null ? " " + x.DictionaryZvUch.Code : "") +
                             (x.DictionaryZvPoch != null ? " " + x.DictionaryZvPoch.Code : ""))),
                                SOUZ = string.Join(";", item.FormsZP_Razd_1_ZP_souz.Select(x => x.Code + " " + x.Num)),
                                Deal = (item.Deal_Type == null || item.Deal_Type == 0 ? "" : db.DictionaryDealType.Single(x => x.Code == item.Deal_Type).Name) + " " + (item.Deal_Time == null || item.Deal_Time == 0 ? "" : db.DictionaryDealTime.Single(x => x.Code == item.Deal_Time).Name),
                                KY = item.KY == null || item.KY == 0 ? "" : db.DictionaryKY.Single(x => x.ID == item.KY).Code + " " + (item.Level == null ? "" : item.Level.ToString()),
                                Vred = item.VredID == null || item.VredID == 0 ? "" : db.KodVred_2.Single(x => x.ID == item.VredID).Code,
                                Attestat = item.Attestat == null ? "" : db.DictionaryAttestat.Single(x => x.Code == item.Attestat).Name,
                                StatEd = Utils.decToStr3(item.StatEd),
                                SysOplat = item.SysOplat == null || item.SysOplat == 0 ? "" : db.DictionarySysOpl.Single(x => x.Code == item.SysOplat).Name,
                                RabNorm = Utils.decToStr(item.RabNorm),
                                RabFakt = Utils.decToStr(item.RabFakt),
                                SCHR = string.Join(";",
                            item.FormsZP_Razd_1_ZP_schr.Select(x => x.Code + " " + Utils.decToStr(x.Count))),
                                ZP = item.FormsZP_Razd_1_ZP_vipl.Any()
                            ? Utils.decToStr(item.FormsZP_Razd_1_ZP_vipl.Select(x => x.Sum).Sum())
                            : "0"

                            };
                            SalaryInfo.Add(item_add);
                        }
                        catch (Exception error)
                        {
                            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + error.Message);
                        }
                    }
                }
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// Display row for the staff grid. The dates are preformatted as dd.MM.yyyy, and ID is
        /// filled only in "edit" mode.
        /// </summary>
        public class Staff_EditModel
        {
            public long ID { get; set; }
            public string FIO { get; set; }
            public int Number { get; set; }
            public string Date1 { get; set; }
            public string Date2 { get; set; }
            public string Exclude { get; set; }
        }
        /// <summary>
        /// Display row for the salary grid, built by gridUpdate_zP_Edit. Lists such as ZVAN, SOUZ
        /// and SCHR are joined with ";".
        /// </summary>
        public class SalaryInfo_Class
        {
            public long ID { get; set; }
            public string Department { get; set; }
            public string Post { get; set; }
            public string Category { get; set; }
            public string ZVAN { get; set; }
            public string SOUZ { get; set; }
            public string Deal { get; set; }
            public string KY { get; set; }
            public string Vred { get; set; }

            public string Attestat { get; set; }
            public string StatEd { get; set; }
            public string SysOplat { get; set; }
            public string RabNorm { get; set; }
            public string RabFakt { get; set; }
            public string Fixed { get; set; }
            public string SCHR { get; set; }
            public string ZP { get; set; }
        }


    }
}
