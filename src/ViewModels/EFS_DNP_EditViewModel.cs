/*
 * Backs an Avalonia window that edits one FormsDNP_2023 header record and its list of
 * FormsDNP_2023_OSN rows, each of which carries its own FormsDNP_2023_OUT rows. At construction
 * the mode and keys come from the static FormsOptions and Transport. Load then either sets a
 * default year or reads the stored record and its children into Osn_List, which is the working
 * copy. grid_upd rebuilds the displayed EFS_DNP collection from that list and recomputes the
 * totals. Rows move to and from the row dialog through the static
 * FormsDNP_2023_OSN_StatFrmView.FormsDNP list. SaveBtn_Click validates, then inserts a new record
 * or reconciles the database with the working list.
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
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;


namespace PU.ViewModels
{

    public class EFS_DNP_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Working list of rows and the source for both the grid and the save; EFS_DNP holds only
        /// display copies built from it, in the same order.
        /// </summary>
        public List<FormsDNP_2023_OSN> Osn_List = new List<FormsDNP_2023_OSN>();
        /// <summary>
        /// Context used to load the record and to save in add mode; the edit save replaces it with
        /// a fresh instance.
        /// </summary>
        public pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        /// <summary>
        /// Set to true only just before the window closes after a successful add save.
        /// </summary>
        bool allowClose = false;

        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }

        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }

        public ReactiveCommand<Unit, Unit> ZP_EditFrm { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        /// <summary>
        /// Replaced in the constructor by the window's "Table1" control when a window is given;
        /// used only to scroll the selected row into view.
        /// </summary>
        public DataGrid grid = new DataGrid();

        public ValidationService val = new ValidationService();

        private ObservableCollection<FormsDNP_2023_OSN> _EFS_DNP = new ObservableCollection<FormsDNP_2023_OSN>();
        private short _Year = 2020;
        private short _YearKor = 2020;
        private byte _TypeInfo = 1;
        public FormsDNP_2023 DNP { get; set; }
        public string action { get; set; }

        public Byte period { get; set; }
        public byte CorrNum { get; set; }

        /// <summary>
        /// Written into FormsEFS_2023_ID of a new header only; an edit keeps the stored parent key.
        /// </summary>
        public int FormsEFS_2023_id { get; set; }
        private PU.Services.IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;

        public Action? CloseAction { get; set; }

        private FormsDNP_2023_OSN _SelectedFile;

        private decimal _allSpin = 0;
        private int _faktSpin = 0;


        private bool _YearKorrVis = false;
        private bool _YearKorrVisText = false;
        /// <summary>
        /// Position of the selection, used as an index into both EFS_DNP and Osn_List; this works
        /// because grid_upd keeps both lists the same length and order.
        /// </summary>
        private int _EFS_DNP_Index;
        /// <summary>
        /// Reads the shared action and the parent key, creates the commands, and loads the data
        /// before it looks up the grid. Any exception here is logged, and the steps after it are
        /// skipped.
        /// </summary>
        public EFS_DNP_EditViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                FormsEFS_2023_id = (int)PU.Classes.FormsOptions.efsID;
                DNP = new FormsDNP_2023();
                action = Classes.FormsOptions.Action;
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
                Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                EFS_DNP_EditViewModel_Load();


                if (_mainWindow != null)
                {

                    grid = _mainWindow.FindControl<DataGrid>("Table1");

                }

                // Queued on the UI dispatcher instead of being set inline; selects the first row,
                // so the index becomes 0 whenever any rows were loaded.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (EFS_DNP.Count() > 0)
                    {
                        SelectedFile = EFS_DNP.First();
                        EFS_DNP_Index = EFS_DNP.IndexOf(SelectedFile);

                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }



        }

        /// <summary>
        /// Only "add" and "edit" do anything. In add mode the year defaults to the previous
        /// calendar year, so a run in 2025 gives 2024. In edit mode the header is read by
        /// Transport.ID together with its rows and their OUT rows. If no record matches, DNP
        /// becomes null and Insert_Controls logs the resulting exception.
        /// </summary>
        public void EFS_DNP_EditViewModel_Load()
        {
            try
            {

                switch (action)
                {
                    case "add":
                        Year = (short)((DateTime.Now.Year) - 1);
                        break;
                    case "edit":


                        var query = db.FormsDNP_2023.Include(x => x.FormsDNP_2023_OSN).ThenInclude(x => x.FormsDNP_2023_OUT).Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        DNP = query;
                        Insert_Controls();



                        break;
                }

            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Copies the header into the bound properties. Setting TypeInfo first also runs its
        /// visibility logic. A null YearKor shows as 2020. grid_upd at the end replaces the two
        /// totals just copied with the sums over the rows.
        /// </summary>
        public void Insert_Controls()
        {
            try
            {
                TypeInfo = DNP.Code;
                Year = DNP.Year;
                YearKor = (short)(DNP.YearKor ?? 2020);
                allSpin = DNP.StaffCountShtat;
                faktSpin = DNP.StaffCountFakt;
                foreach (var item in DNP.FormsDNP_2023_OSN)
                {
                    Osn_List.Add(item);

                }
                grid_upd();

            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Callback after the edit dialog. It takes the first element of the shared static list as
        /// the new version of row i and clears the shared list so it is not read again. It then
        /// rebuilds the grid and reselects row i. Nothing happens when the shared list is null; an
        /// empty list makes [0] throw, and that exception is logged.
        /// </summary>
        public void Edit_Replace(int i)
        {

            if (Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP != null)
            {
                try
                {
                    // Copied into a local so the queued lambda uses the index from this call
                    // rather than whatever the property holds when the lambda runs.
                    int index = i;
                    Osn_List[i] = Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP[0];
                    Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP = null;
                    grid_upd();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (EFS_DNP.Count() > 0)
                        {
                            EFS_DNP_Index = index;
                            SelectedFile = EFS_DNP[EFS_DNP_Index];
                            grid.ScrollIntoView(SelectedFile, null);
                        }
                    }, DispatcherPriority.Normal);
                }
                catch (Exception ex)
                {

                    log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                }
            }

        }
        /// <summary>
        /// Sets the shared action to "edit" and puts the selected working row as the only element
        /// of the shared list that Edit_Replace reads back. With no rows the index lookup throws,
        /// the exception is logged, and no dialog opens. This instance's own action field is not
        /// changed.
        /// </summary>
        public void Edit_Btn_Click()
        {
            try
            {
                Classes.FormsOptions.Action = "edit";
                Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP = new List<FormsDNP_2023_OSN>();
                Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP.Add(Osn_List[EFS_DNP_Index]);

                // The lambda reads EFS_DNP_Index when it runs, not when the dialog is opened.
                _dialogService.ShowDialog_OsnFrm(_mainWindow, () => { Edit_Replace(EFS_DNP_Index); });
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }



        }

        /// <summary>
        /// Removes the working row at the selected position and rebuilds the grid; with an empty
        /// list the lookup throws and the exception is logged.
        /// </summary>
        public void Del_Btn_Click()
        {
            try
            {

                FormsDNP_2023_OSN qry = Osn_List[EFS_DNP_Index];
                Osn_List.Remove(qry);
                grid_upd();
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Runs only when validation passes; otherwise it shows the messages that validation
        /// collected. It first copies the bound values into DNP and then takes the add or the edit
        /// path described below.
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                if (validation())
                {
                    bool result = false;
                    DNP.Year = Year;
                    // Round-trips the byte through its text form, so the result equals TypeInfo;
                    // for example, 2 becomes "2" and then 2 again.
                    DNP.Code = byte.Parse(TypeInfo.ToString());
                    // A correction year is stored only for codes 2 and 3; code 1, for example,
                    // stores null.
                    DNP.YearKor = DNP.Code != 3 && DNP.Code != 2 ? null : YearKor;
                    DNP.StaffCountShtat = (allSpin);
                    DNP.StaffCountFakt = (faktSpin);
                    if (action == "add")
                    {
                        DNP.FormsEFS_2023_ID = FormsEFS_2023_id;
                    }
                    switch (action)
                    {
                        case "add":

                            // The header is saved before any row so that DNP.ID is filled in for
                            // use as the rows' foreign key.
                            db.FormsDNP_2023.Add(DNP);
                            db.SaveChanges();
                            // The header is stored now, so a save repeated after a failed entry
                            // goes through the edit path instead of adding the header again.
                            action = "edit";
                            // Each row is saved on its own. On the first failure, every entry
                            // still pending as Added is detached so a later SaveChanges does not
                            // retry it. The message is shown and the loop stops, leaving the rows
                            // saved earlier in the database and the window open.
                            foreach (FormsDNP_2023_OSN Item_Osn in Osn_List)
                            {
                                Item_Osn.FormsDNP_2023_ID = (DNP.ID);
                                db.FormsDNP_2023_OSN.Add(Item_Osn);

                                try
                                {
                                    result = false;

                                    db.SaveChanges();

                                    result = true;
                                }
                                catch (Exception ex)
                                {
                                    result = false;
                                    foreach (var entry in db.ChangeTracker.Entries().Where(x => x.State == EntityState.Added).ToList())
                                        entry.State = EntityState.Detached;
                                    log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                                    val.Clear();
                                    val.Add(ex.Message);
                                    val.Show(_mainWindow);
                                    break;
                                }
                            }
                            // With no rows the loop never sets result, so an empty list counts as
                            // success and the window closes.
                            if (!Osn_List.Any())
                                result = true;
                            if (result)
                            {
                                allowClose = true;
                                _mainWindow.Close();
                            }

                            break;

                        case "edit":


                            // A fresh context holds only the freshly read header and scalar
                            // clones, never the working entities themselves. If the header is no
                            // longer found, dnp is null and the inner catch shows the error.
                            db = new pu6Entities();
                            var dnp = db.FormsDNP_2023.FirstOrDefault(x => x.ID == DNP.ID);
                            try
                            {
                                result = false;
                                dnp.Year = DNP.Year;
                                dnp.Code = DNP.Code;
                                dnp.YearKor = DNP.YearKor;
                                dnp.StaffCountShtat = DNP.StaffCountShtat;
                                dnp.StaffCountFakt = DNP.StaffCountFakt;
                                // Marked Modified explicitly so every header column is written.
                                // The header is saved before the rows, so a later failure leaves
                                // it updated.
                                db.Entry(dnp).State = EntityState.Modified;
                                db.SaveChanges();
                                result = true;


                                // Stored rows for this header, with their OUT rows, are compared
                                // against the working list by ID.
                                var editable_child = db.FormsDNP_2023_OSN.Include(x => x.FormsDNP_2023_OUT).Where(x => x.FormsDNP_2023_ID == dnp.ID).ToList();

                                // Any working row whose ID is not among the stored rows is treated
                                // as new further down.
                                var keepOsn = Osn_List.Select(x => x.ID);

                                var list_for_del = editable_child
                                    .Where(x => !keepOsn.Contains(x.ID))
                                    .ToList();

                                // A stored row that is missing from the working list is removed
                                // together with its OUT rows, which are removed first.
                                foreach (var item in list_for_del)
                                {
                                    if (item.FormsDNP_2023_OUT.Any())
                                    {
                                        var outId = item.FormsDNP_2023_OUT.Select(x => x.ID).ToList();
                                        foreach (var stl in outId)
                                        {
                                            var existing = db.FormsDNP_2023_OUT.FirstOrDefault(x => x.ID == stl);
                                            if (existing != null)
                                                db.FormsDNP_2023_OUT.Remove(existing);
                                        }
                                    }
                                    db.FormsDNP_2023_OSN.Remove(item);
                                }

                                // The removals are still pending, so the database still returns
                                // those rows; the re-query filters them out by ID.
                                if (list_for_del.Count > 0)
                                    editable_child = db.FormsDNP_2023_OSN.Include(x => x.FormsDNP_2023_OUT).Where(x => x.FormsDNP_2023_ID == dnp.ID && !list_for_del.Select(y => y.ID).Contains(x.ID)).ToList();

                                // A working row that matches a stored row is reconciled in place
                                // and sets upd to false. Any other row keeps upd true and is
                                // inserted as new.
                                bool r = true;
                                foreach (var item in Osn_List)
                                {
                                    var upd = true;
                                    if (editable_child.Any(x => x.ID == item.ID))
                                    {
                                        r = false;

                                        // Applies the same reconciliation one level down: stored
                                        // OUT rows that are missing from the working row are
                                        // removed, matching ones are compared, and the rest are
                                        // added.
                                        var editable_child_out = db.FormsDNP_2023_OUT.Where(x => x.FormsDNP_2023_OSN_ID == item.ID).ToList();
                                        var child_pol_out = item.FormsDNP_2023_OUT;
                                        var keepOut = child_pol_out.Select(x => x.ID);

                                        var list_for_del_out = editable_child_out
                                            .Where(x => !keepOut.Contains(x.ID))
                                            .ToList();

                                        foreach (var item_p in list_for_del_out)
                                        {
                                            db.FormsDNP_2023_OUT.Remove(item_p);
                                        }

                                        if (list_for_del_out.Count > 0)
                                            editable_child_out = db.FormsDNP_2023_OUT.Where(x => x.FormsDNP_2023_OSN_ID == item.ID && !list_for_del_out.Select(y => y.ID).Contains(x.ID)).ToList();

                                        foreach (var item_out in child_pol_out)
                                        {
                                            if (editable_child_out.Any(x => x.ID == item_out.ID))
                                            {
                                                var ch = editable_child_out.Single(x => x.ID == item_out.ID);
                                                // Passes the stored and the working OUT row to
                                                // MarkIfEdited, with the property names of the type
                                                // and the foreign key name.
                                                EntityReflectionSync.MarkIfEdited(db, ch, item_out, Classes.EntityReflectionSync.Names(typeof(FormsDNP_2023_OUT)), "FormsDNP_2023_OSN_ID");

                                            }
                                            else
                                            {
                                                // A new OUT row gets the parent's ID, and only a
                                                // scalar clone is added to the context.
                                                item_out.FormsDNP_2023_OSN_ID = item.ID;
                                                var add_i_out = EntityReflectionSync.CloneScalars<FormsDNP_2023_OUT>(item_out, Classes.EntityReflectionSync.Names(typeof(FormsDNP_2023_OUT)));
                                                db.FormsDNP_2023_OUT.Add(add_i_out);
                                            }

                                        }
                                        r = true;
                                        if (r)
                                        {
                                            upd = false;
                                            // Single cannot fail here, because the branch was
                                            // entered only after Any found this ID among the
                                            // stored rows.
                                            var ch = editable_child.Single(x => x.ID == item.ID);
                                            EntityReflectionSync.MarkIfEdited(db, ch, item, Classes.EntityReflectionSync.Names(typeof(FormsDNP_2023_OSN)), "FormsDNP_2023_ID");

                                        }


                                    }
                                    if (upd)
                                        if (r)
                                        {

                                            // A new row is cloned and saved at once so that
                                            // add_i.ID is available as the key for its OUT rows.
                                            item.FormsDNP_2023_ID = (DNP.ID);
                                            var add_i = EntityReflectionSync.CloneScalars<FormsDNP_2023_OSN>(item, Classes.EntityReflectionSync.Names(typeof(FormsDNP_2023_OSN)));
                                            db.FormsDNP_2023_OSN.Add(add_i);
                                            db.SaveChanges();

                                            // The OUT rows come from the working row, not from the
                                            // clone.
                                            foreach (var itm_out in item.FormsDNP_2023_OUT)
                                            {
                                                itm_out.FormsDNP_2023_OSN_ID = add_i.ID;
                                                var add_out = EntityReflectionSync.CloneScalars<FormsDNP_2023_OUT>(itm_out, Classes.EntityReflectionSync.Names(typeof(FormsDNP_2023_OUT)));
                                                db.FormsDNP_2023_OUT.Add(add_out);

                                            }
                                        }
                                }
                                // Writes the pending removals, updates and new OUT rows. The
                                // earlier saves for the header and for new rows have already run
                                // separately, so an error here leaves those earlier saves in
                                // place.
                                db.SaveChanges();
                                result = true;

                            }
                            catch (Exception ex)
                            {
                                // On failure the message is shown and the window stays open.
                                result = false;
                                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                                val.Clear();
                                val.Add(ex.Message);
                                val.Show(_mainWindow);
                            }
                            if (result)
                                _mainWindow.Close();
                            break;
                    }
                }


                else
                {
                    val.Show(_mainWindow);
                }
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }


        }

        /// <summary>
        /// Collects messages in val and returns whether all checks passed. A type below 1 fails,
        /// and at least one row is required unless the type is 3. Each total must be at least the
        /// sum over the rows; for example, rows with 3 and 4 staff positions fail against a total
        /// of 6.
        /// </summary>
        private bool validation()
        {

            val.Clear();

            bool valid = true;


            if (TypeInfo < 1)
            {
                val.Add("Необходимо выбрать тип сведений");
                valid = false;
            }
            else if (!Osn_List.Any() && TypeInfo != 3)
            {
                val.Add("Необходимо указать сведения об основании");
                valid = false;
            }

            if (allSpin < Osn_List.Select(x => x.StaffCountShtat).Sum())
            {
                val.Add("Общее количество рабочих мест по штатному расписанию не может быть меньше, чем сумма количества рабочих мест по штатному расписанию каждой записи в таблице");
                valid = false;


            }
            if (faktSpin < Osn_List.Select(x => x.StaffCountFakt).Sum())
            {
                val.Add("Общее фактическое количество работников не может быть меньше, чем сумма фактического количества работников каждой записи в таблице");
                valid = false;
            }

            return valid;

        }

        /// <summary>
        /// Sets the shared action to "add" and opens the row dialog with After_Add_Btn_Click as the
        /// callback.
        /// </summary>
        public void Add_Btn_Click()
        {
            Classes.FormsOptions.Action = "add";
            _dialogService.ShowDialog_OsnFrm(_mainWindow, After_Add_Btn_Click);
        }
        /// <summary>
        /// Appends the rows the dialog left in the shared list, rebuilds the grid, and selects and
        /// scrolls to the last row.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            Insert_Osn_List();
            grid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (EFS_DNP.Count() > 0)
                {
                    SelectedFile = EFS_DNP.Last();
                    EFS_DNP_Index = EFS_DNP.IndexOf(SelectedFile);
                    grid.ScrollIntoView(SelectedFile, null);
                }
            }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// When the shared list is null, the foreach throws and the exception is logged. Otherwise
        /// the shared list is cleared after copying so the same rows cannot be appended twice.
        /// </summary>
        public void Insert_Osn_List()
        {
            try
            {
                foreach (FormsDNP_2023_OSN Polozh in Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP)
                {

                    Osn_List.Add(Polozh);
                }
                Classes.FormsDNP_2023_OSN_StatFrmView.FormsDNP = null;

            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the display collection from new objects that carry only six fields, so no ID or
        /// OUT rows are copied and a selected item maps back to Osn_List by position only. The
        /// totals become the row sums; for example, staff positions of 3 and 4 give an allSpin of
        /// 7.
        /// </summary>
        public void grid_upd()
        {
            try
            {
                EFS_DNP.Clear();
                foreach (FormsDNP_2023_OSN Polozh in Osn_List)
                {
                    var EFS_NI_polozh = new FormsDNP_2023_OSN()
                    {

                        Department = Polozh.Department,
                        Profession = Polozh.Profession,
                        StaffCountShtat = Polozh.StaffCountShtat,
                        StaffCountFakt = Polozh.StaffCountFakt,
                        VidRabotFakt = Polozh.VidRabotFakt,
                        DocsName = Polozh.DocsName

                    };
                    EFS_DNP.Add(EFS_NI_polozh);
                }
                allSpin = Osn_List.Select(x => x.StaffCountShtat).Sum();
                faktSpin = (int)Osn_List.Select(x => x.StaffCountFakt).Sum();
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Holds one of the display copies, not an Osn_List entity.
        /// </summary>
        public FormsDNP_2023_OSN SelectedFile
        {
            get { return _SelectedFile; }
            set
            {
                _SelectedFile = value;
                OnPropertyChanged(nameof(SelectedFile));
            }
        }

        public ObservableCollection<FormsDNP_2023_OSN> EFS_DNP
        {
            get { return _EFS_DNP; }
            set
            {
                _EFS_DNP = value;
                OnPropertyChanged(nameof(EFS_DNP));
            }
        }

        public short Year
        {
            get { return _Year; }
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        public short YearKor
        {
            get { return _YearKor; }
            set
            {
                _YearKor = value;
                OnPropertyChanged(nameof(YearKor));
            }
        }


        /// <summary>
        /// Codes 2 and 3 show the correction-year controls, codes 0 and 1 hide them, and any other
        /// value leaves both flags as they were.
        /// </summary>
        public byte TypeInfo
        {
            get { return _TypeInfo; }
            set
            {
                _TypeInfo = value;

                if (_TypeInfo == 0)
                {
                    YearKorrVis = false;
                    YearKorrVisText = false;
                }
                else if (_TypeInfo == 1)
                {
                    YearKorrVis = false;
                    YearKorrVisText = false;
                }
                else if (_TypeInfo == 2)
                {
                    YearKorrVis = true;
                    YearKorrVisText = true;
                }
                else if (_TypeInfo == 3)
                {
                    YearKorrVis = true;
                    YearKorrVisText = true;
                }

                OnPropertyChanged(nameof(TypeInfo));
            }
        }

        public decimal allSpin
        {
            get { return _allSpin; }
            set
            {
                _allSpin = value;

                OnPropertyChanged(nameof(allSpin));
            }
        }
        public int faktSpin
        {
            get { return _faktSpin; }
            set
            {
                _faktSpin = value;

                OnPropertyChanged(nameof(faktSpin));
            }
        }

        public bool YearKorrVis
        {
            get { return _YearKorrVis; }
            set
            {
                _YearKorrVis = value;

                OnPropertyChanged(nameof(YearKorrVis));
            }
        }
        public bool YearKorrVisText
        {
            get { return _YearKorrVisText; }
            set
            {
                _YearKorrVisText = value;

                OnPropertyChanged(nameof(YearKorrVisText));
            }
        }

        /// <summary>
        /// The constructor and the add and edit callbacks set this after rebuilding the grid; the
        /// edit and delete commands use it as the index into Osn_List.
        /// </summary>
        public int EFS_DNP_Index
        {
            get { return _EFS_DNP_Index; }
            set
            {
                _EFS_DNP_Index = value;

                OnPropertyChanged(nameof(EFS_DNP_Index));
            }
        }
    }
}
