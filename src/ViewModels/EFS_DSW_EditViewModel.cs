/*
 * View model for the dialog that creates or edits one payment-order register (a FormsDSW_2023
 * record) and its list of staff rows with contribution sums. On construction it reads the mode
 * ("add" or "edit") and the parent record id from the static FormsOptions, then either computes
 * the next register number or loads an existing record with its staff rows. Staff_List holds the
 * entities and is the source of truth; LoadForm rebuilds the grid rows in DSW_Staff from it after
 * every add, edit, fill or delete. Child dialogs return rows through the static
 * FormsDNP_DSW_STAT.DSW_Staff and a callback, and SaveBtn_Click validates and then inserts a new
 * register or updates the existing one and its staff rows.
 */
using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static PU.Classes.FormsDNP_DSW_STAT;
using System.Reactive;
using System.Data;
using System.Data.SQLite;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    /// <summary>
    /// Holds the register header fields bound to the form, the staff list and the EF context; each
    /// command handler logs exceptions instead of letting them reach the UI.
    /// </summary>
    public class EFS_DSW_EditViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by SaveBtn_Click to track whether the current save step succeeded; the edit path
        /// uses it to decide whether to continue from the header update to the staff-row sync.
        /// </summary>
        private bool flag_ok = false;
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// Row position in DSW_Staff that Edit_Btn_Click and Del_Btn_Click act on; it also indexes
        /// Staff_List because LoadForm builds the grid rows in the same order.
        /// </summary>
        private int _Index;
        private DSWEditFrmViewClass _SelectedFile;
        private string _NumberOfTicket;
        private long _NumberOfReestr;

        public FormsDSW_2023 DSW { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add_Btn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ZP_EditFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del_Btn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit_Btn { get; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Fill_Btn { get; }
        public long? EFS_ID { get; set; }
        public string action { get; set; }
        /// <summary>
        /// Context used for every query and save here; the edit branch of SaveBtn_Click replaces it
        /// with a fresh instance before reloading the record.
        /// </summary>
        pu6Entities db = new pu6Entities();
        /// <summary>
        /// Three values handed to the child dialogs: a role marker, the payment-order number and
        /// the payment date; the Add, Edit and Fill handlers append to it and the return callbacks
        /// clear it.
        /// </summary>
        List<string> info = new List<string>();
        /// <summary>
        /// Entity rows of the register being built or edited; DSW_Staff is a display copy of this
        /// list and is rebuilt from it by LoadForm.
        /// </summary>
        public List<FormsDSW_2023_Staff> Staff_List = new List<FormsDSW_2023_Staff>();
        public Staff _Staff { get; set; } = new Staff();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        public DataGrid grid = new DataGrid();
        ObservableCollection<DSWEditFrmViewClass> _DSW_Staff = new ObservableCollection<DSWEditFrmViewClass>();
        /// <summary>
        /// Defaults to the current calendar year; in add mode every assignment through the Year
        /// property recomputes the register number.
        /// </summary>
        short _Year = (short)DateTime.Now.Year;
        string _DatePoruchColor = "Gray";
        string _DateIspolnColor = "Gray";
        string _NumberOfTicketColor = "Gray";
        string _Fill_BtnColor = "Gray";
        /// <summary>
        /// Loading runs before the commands are created, so in edit mode the header fields and grid
        /// are filled first; any exception is logged and leaves the view model partly built.
        /// </summary>
        public EFS_DSW_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                DSW = new FormsDSW_2023();
                EFS_DSW_EditViewModel_Load();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                SaveBtn = ReactiveCommand.CreateFromTask(SaveBtn_Click);
                Fill_Btn = ReactiveCommand.Create(Fill_Btn_Click);
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
                Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);

                if (_mainWindow != null)
                {
                    // The grid is looked up by name so that later handlers can scroll the selected
                    // row into view; without a window the empty DataGrid from the field
                    // initializer stays in place.
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                }

                // Queued on the UI thread so the first row is selected after the constructor
                // returns and the view is bound; with no staff rows nothing is selected.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DSW_Staff.Count() > 0)
                    {
                        SelectedFile = DSW_Staff.First();
                        Index = DSW_Staff.IndexOf(SelectedFile);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Reads the mode and parent id from FormsOptions; action must be set before Year is
        /// assigned below, because the Year setter calls RecalcDswNum, which returns early unless
        /// the mode is "add".
        /// </summary>
        public void EFS_DSW_EditViewModel_Load()
        {
            try
            {
                action = FormsOptions.Action;
                EFS_ID = FormsOptions.efsID;
                switch (action)
                {
                    // A new register only needs its number: the highest existing number for this
                    // parent and year plus one.
                    case "add":
                        RecalcDswNum();
                        break;
                    case "edit":
                        {
                            // Loads the register with its staff collection eagerly so that
                            // Staff_List can be filled without further queries.
                            var dsw = db.FormsDSW_2023.Include(x => x.FormsDSW_2023_Staff).Where(x => x.ID == FormsOptions.ID).FirstOrDefault();
                            DSW = dsw;
                            foreach (FormsDSW_2023_Staff item in DSW.FormsDSW_2023_Staff)
                            {
                                Staff_List.Add(item);
                            }
                            Year = DSW.YEAR;
                            NumberOfReestr = DSW.NUM;
                            NumberOfTicket = DSW.NUMBERPAYMENT;
                            DatePoruch = DSW.DATEPAYMENT;
                            DateIspoln = DSW.DATEEXECUTPAYMENT;
                            LoadForm();
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Callback from the edit dialog: copies the two contribution sums from the first row of
        /// FormsDNP_DSW_STAT.DSW_Staff onto the staff row at the given index, rebuilds the grid,
        /// then clears the shared static list and info.
        /// </summary>
        public void Add_Event_Edit(int index)
        {
            int currentindex;
            try
            {
                currentindex = index;
                // The index comes from Index at the time the dialog was opened; an out-of-range
                // value throws and is logged by the catch below.
                var curStaff = Staff_List[index];

                if (curStaff != null)
                {
                    curStaff.SUMFEEPFR_EMPLOYERS = FormsDNP_DSW_STAT.DSW_Staff[0].SUMFEEPFR_EMPLOYERS;
                    curStaff.SUMFEEPFR_PAYER = FormsDNP_DSW_STAT.DSW_Staff[0].SUMFEEPFR_PAYER;
                }

                LoadForm();
                FormsDNP_DSW_STAT.DSW_Staff = null;
                info.Clear();

                // Restores the selection to the same row after LoadForm cleared and refilled
                // DSW_Staff, and scrolls it into view.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DSW_Staff.Count() > 0)
                    {
                        Index = currentindex;
                        SelectedFile = DSW_Staff[Index];
                        grid.ScrollIntoView(SelectedFile, null);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the info list for the edit dialog, sets FormsOptions.Action to "edit" and opens
        /// the dialog for the selected staff row, with Add_Event_Edit as the callback.
        /// </summary>
        public void Edit_Btn_Click()
        {
            try
            {
                // The role marker reflects which sum the list already carries: the first marker if
                // any row has a non-zero employer sum, otherwise the second if any row has a
                // non-zero payer sum, otherwise an empty string.
                if (Staff_List.Any(x => x.SUMFEEPFR_EMPLOYERS != 0 && x.SUMFEEPFR_EMPLOYERS != null))
                {
                    info.Add("Сотрудник");
                }
                else if (Staff_List.Any(x => x.SUMFEEPFR_PAYER != 0 && x.SUMFEEPFR_PAYER != null))
                {
                    info.Add("НЕСотрудник");
                }
                else
                {
                    info.Add("");
                }

                info.Add(NumberOfTicket != null ? NumberOfTicket : "");
                // The date is passed as text in day.month.year form, for example 05.03.2024.
                info.Add(DatePoruch != null ? DatePoruch.Value.ToString("dd.MM.yyyy") : "");
                FormsOptions.Action = "edit";
                FormsDSW_2023_Staff curValue = Staff_List[Index];
                // The lambda captures the property, so Add_Event_Edit receives the value Index
                // holds when the callback runs.
                _dialogService.ShowDialog_DSW_Edit(_mainWindow, () => Add_Event_Edit(Index), info, curValue);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public int Index
        {
            get => _Index;
            set
            {
                _Index = value;
                OnPropertyChanged(nameof(Index));
            }
        }
        /// <summary>
        /// Removes the staff row at Index, rebuilds the grid and selects the previous row; for
        /// example, deleting row 3 selects row 2, and deleting row 0 selects the new row 0.
        /// </summary>
        public void Del_Btn_Click()
        {
            // Captured before LoadForm, because rebuilding DSW_Staff can change the bound
            // selection and Index.
            var currentindex = Index;

            if (Staff_List.Count > 0)
            {
                if (Index != -1)
                {
                    Staff_List.Remove(Staff_List[Index]);
                }
            }
            LoadForm();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DSW_Staff.Count() > 0)
                {
                    // The result is clamped to 0 so that deleting the first row still leaves a
                    // valid selection when rows remain.
                    Index = currentindex - 1;
                    if (Index < 0)
                    {
                        Index = 0;
                    }

                    SelectedFile = DSW_Staff[Index];
                    grid.ScrollIntoView(SelectedFile, null);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Validates the form, copies the header fields into DSW, then inserts (add) or updates
        /// (edit) the register and its staff rows and closes the window on success; when validation
        /// fails the collected messages are shown instead.
        /// </summary>
        public async Task SaveBtn_Click()
        {
            try
            {
                if (validation())
                {
                    flag_ok = true;
                    DSW.YEAR = Year;
                    DSW.NUM = NumberOfReestr;
                    // Safe to dereference here because validation() has already rejected null
                    // dates; only the date part is stored.
                    DSW.DATEPAYMENT = DatePoruch.Value.Date;
                    DSW.DATEEXECUTPAYMENT = DateIspoln.Value.Date;
                    DSW.NUMBERPAYMENT = NumberOfTicket;

                    switch (action)
                    {
                        case "add":
                            // A register may hold at most 99999 staff rows; above that the user is
                            // asked whether to split the rows into several registers.
                            if (Staff_List.Count() > 99999)
                            {
                                var resultsave = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Сохранение записи!", "Количество сотрудников в реестре превышает максимальное. Разбить на несколько реестров?", "YesNo");

                                // The dialog result is compared as text, so only "True" splits and
                                // "False" cancels the save; any other value saves nothing.
                                switch (resultsave.ToString())
                                {
                                    case "True":
                                        // Chunking example: with 150000 rows and a starting number
                                        // n, the first register gets rows 0 to 99998 with NUM n,
                                        // the second gets rows 99999 to 149999 with NUM n+1.
                                        int k = 0;
                                        var step = 99999;
                                        long num = DSW.NUM;
                                        while (k < DSW_Staff.Count())
                                        {
                                            // Each chunk becomes its own register carrying the
                                            // same payment header and a consecutive NUM.
                                            FormsDSW_2023 newModel = new FormsDSW_2023
                                            {
                                                FormsEFS_2023_ID = DSW.FormsEFS_2023_ID,
                                                NUM = num,
                                                NUMBERPAYMENT = DSW.NUMBERPAYMENT,
                                                YEAR = DSW.YEAR,
                                                DATEPAYMENT = DSW.DATEPAYMENT,
                                                DATEEXECUTPAYMENT = DSW.DATEEXECUTPAYMENT,
                                            };

                                            foreach (var item in Staff_List.Skip(k).Take(step))
                                            {
                                                newModel.FormsDSW_2023_Staff.Add(item);
                                            }

                                            if (flag_ok == true)
                                            {
                                                try
                                                {
                                                    // The parent id is taken from EFS_ID, which must
                                                    // have a value here or Value throws and the catch
                                                    // below shows the message.
                                                    newModel.FormsEFS_2023_ID = EFS_ID.Value;
                                                    db.FormsDSW_2023.Add(newModel);

                                                    foreach (FormsDSW_2023_Staff item in newModel.FormsDSW_2023_Staff)
                                                    {
                                                        db.FormsDSW_2023_Staff.Add(item);
                                                    }

                                                    try
                                                    {
                                                        db.SaveChanges();
                                                        flag_ok = true;
                                                        _mainWindow.Close();
                                                    }
                                                    catch (Exception exception)
                                                    {
                                                        // Rethrown so the outer catch both logs the error
                                                        // and shows it to the user.
                                                        throw;
                                                    }

                                                }
                                                catch (Exception exception)
                                                {
                                                    log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + exception.Message);
                                                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение записи!", exception.Message, "Ok", null);
                                                    return;
                                                }
                                            }
                                            k = k + step;
                                            num++;
                                        }
                                        break;
                                    case "False":
                                        return;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // Single-register path: the staff list is attached as the record's
                                // child collection and each row is also added to the staff set
                                // before one SaveChanges.
                                DSW.FormsEFS_2023_ID = EFS_ID.Value;
                                DSW.FormsDSW_2023_Staff = Staff_List;
                                try
                                {
                                    db.FormsDSW_2023.Add(DSW);

                                    foreach (FormsDSW_2023_Staff item in DSW.FormsDSW_2023_Staff)
                                    {
                                        var k = item.FormsDSW_2023_ID;
                                        db.FormsDSW_2023_Staff.Add(item);
                                    }
                                    try
                                    {
                                        db.SaveChanges();
                                        flag_ok = true;
                                        _mainWindow.Close();
                                    }
                                    catch (Exception exception)
                                    {
                                        throw;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + exception.Message);
                                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение записи!", exception.Message, "Ok", null);
                                }
                                break;
                            }
                            break;
                        case "edit":
                            if (Staff_List.Count() > 99999)
                            {
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение записи!", "Количество сотрудников в реестре превышает максимальное", "Ok", null);
                                return;
                            }
                            else
                            {
                                // A fresh context is used so the update works on a record read
                                // from the database, not on the instance tracked since loading.
                                db = new pu6Entities();
                                // Looks up the stored register by the id of the loaded DSW and
                                // copies the edited header fields onto it.
                                FormsDSW_2023 dSW_2023 = db.FormsDSW_2023.FirstOrDefault(x => x.ID == DSW.ID);
                                try
                                {
                                    dSW_2023.YEAR = DSW.YEAR;
                                    dSW_2023.NUM = DSW.NUM;
                                    dSW_2023.DATEPAYMENT = DSW.DATEPAYMENT;
                                    dSW_2023.DATEEXECUTPAYMENT = DSW.DATEEXECUTPAYMENT;
                                    dSW_2023.NUMBERPAYMENT = DSW.NUMBERPAYMENT;

                                    // Marking the entry Modified makes SaveChanges write all of
                                    // the record's columns.
                                    db.Entry(dSW_2023).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                                    db.SaveChanges();
                                    var k = dSW_2023.ID;
                                    flag_ok = true;
                                }
                                catch (Exception ex)
                                {
                                    flag_ok = false;
                                    log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение записи!", ex.Message, "Ok", null);
                                }

                                if (flag_ok == true)
                                {
                                    // Reset so that flag_ok is true afterwards only if the
                                    // staff-row sync also saves.
                                    flag_ok = false;
                                    try
                                    {
                                        // Column names of the staff entity, used by the two
                                        // EntityReflectionSync calls below.
                                        var names = EntityReflectionSync.Names(typeof(FormsDSW_2023_Staff));

                                        var values = db.FormsDSW_2023_Staff.Where(x => x.FormsDSW_2023_ID == dSW_2023.ID).ToList();
                                        var keepIds = Staff_List.Select(x => x.ID);
                                        // Stored rows whose id no longer appears in Staff_List
                                        // were deleted in the form and are removed from the
                                        // database.
                                        List<FormsDSW_2023_Staff> list_for_del = values.Where(x => !keepIds.Contains(x.ID)).ToList();
                                        foreach (var item in list_for_del)
                                        {
                                            db.FormsDSW_2023_Staff.Remove(item);
                                        }

                                        if (list_for_del.Count > 0)
                                        {
                                            // Requery the remaining stored rows, excluding the
                                            // removed ids explicitly because the deletions are not
                                            // saved yet.
                                            values = db.FormsDSW_2023_Staff
                                                .Where(x => x.FormsDSW_2023_ID == dSW_2023.ID &&
                                                            !list_for_del.Select(y => y.ID).Contains(x.ID))
                                                .ToList();

                                        }

                                        foreach (var item in Staff_List)
                                        {
                                            bool flag_add = true;

                                            // A row whose id matches a stored row is an existing
                                            // row and is handed to
                                            // EntityReflectionSync.MarkIfEdited with the stored
                                            // copy, the column names and FormsDSW_2023_ID; any
                                            // other row is treated as new.
                                            if (values.Any(x => x.ID == item.ID))
                                            {
                                                flag_add = false;
                                                var fromDb = values.Single(x => x.ID == item.ID);

                                                EntityReflectionSync.MarkIfEdited(db, fromDb, item, names,
                                                    "FormsDSW_2023_ID");

                                            }

                                            if (flag_add == true)
                                            {
                                                // New rows are linked to this register, and a
                                                // scalar-only clone made by CloneScalars is added to
                                                // the context instead of the form's own object.
                                                item.FormsDSW_2023_ID = DSW.ID;

                                                var toAddOr = EntityReflectionSync.CloneScalars<FormsDSW_2023_Staff>(item, names);
                                                db.FormsDSW_2023_Staff.Add(toAddOr);
                                            }
                                        }
                                        // Deletions, updates and inserts of staff rows are written
                                        // in one SaveChanges call.
                                        db.SaveChanges();

                                        flag_ok = true;
                                        _mainWindow.Close();
                                    }
                                    catch (Exception ex)
                                    {
                                        log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение записи!", ex.Message, "Ok", null);
                                    }
                                }

                            }
                            break;
                    }
                }
                else
                {
                    val.Show(_mainWindow);
                }

                var k1 = OsnFrmView.GridList;
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Collects every failing rule into val rather than stopping at the first one, so the user
        /// sees all problems together; returns true only if none failed.
        /// </summary>
        private bool validation()
        {
            val.Clear();
            var flag = true;
            if (DatePoruch == null)
            {
                flag = false;
                val.Add("\"Дата поручения\" не заполнена");
            }
            if (DateIspoln == null)
            {
                val.Add("\"Дата исполнения\" не заполнена");
                flag = false;
            }
            // An empty string counts as missing, just like null.
            if (NumberOfTicket == null || NumberOfTicket == "")
            {
                val.Add("\"№ платежного поручения\" не заполнен");
                flag = false;
            }
            // The register must contain at least one staff row.
            if (DSW_Staff.Count() == 0)
            {
                val.Add("\"Платежное поручение\" не заполнено");
                flag = false;
            }
            // Sum skips null values; for example, rows with employer sums 100 and null and a payer
            // sum of 50 give totals 100 and 50, so the form is rejected because both totals are
            // positive.
            if (Staff_List.Select(x => x.SUMFEEPFR_EMPLOYERS).Sum() > 0 && Staff_List.Select(x => x.SUMFEEPFR_PAYER).Sum() > 0)
            {
                flag = false;
                val.Add("\"В рамках одного поручения можно указывать только одну из сумм: работника или работодателя!\" не заполнен");
            }
            return flag;
        }

        /// <summary>
        /// Callback from the fill dialog: when that dialog was closed with save, appends all rows
        /// it left in FormsDNP_DSW_STAT.DSW_Staff, rebuilds the grid and selects the last row.
        /// </summary>
        public void Add_Event_Fill()
        {
            try
            {
                if (FormsOptions.isSaveBtn == true)
                {
                    foreach (var item in FormsDNP_DSW_STAT.DSW_Staff)
                    {
                        Staff_List.Add(item);
                    }

                    LoadForm();
                    FormsDNP_DSW_STAT.DSW_Staff = null;
                    info.Clear();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DSW_Staff.Count() > 0)
                        {
                            SelectedFile = DSW_Staff.Last();
                            Index = DSW_Staff.IndexOf(SelectedFile);
                            grid.ScrollIntoView(SelectedFile, null);
                        }
                    }, DispatcherPriority.Normal);
                }
                // Reset on every return so that a later dialog does not read a stale save flag.
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Builds the same three-entry info list as Add_Btn_Click and opens the bulk fill dialog
        /// with Add_Event_Fill as its callback.
        /// </summary>
        public void Fill_Btn_Click()
        {
            try
            {
                if (Staff_List.Any(x => x.SUMFEEPFR_EMPLOYERS != 0 && x.SUMFEEPFR_EMPLOYERS != null))
                {
                    info.Add("Сотрудник");
                }
                else if (Staff_List.Any(x => x.SUMFEEPFR_PAYER != 0 && x.SUMFEEPFR_PAYER != null))
                {
                    info.Add("НЕСотрудник");
                }
                else
                {
                    info.Add("");
                }

                info.Add(NumberOfTicket != null ? NumberOfTicket : "");
                info.Add(DatePoruch != null ? DatePoruch.Value.ToString("dd.MM.yyyy") : "");
                _dialogService.ShowDialog_DSW_Fill(_mainWindow, Add_Event_Fill, info);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Sums both the employee and payer amounts of every displayed row, treating null as 0; for
        /// example, rows (100, null) and (null, 30) give 130.
        /// </summary>
        public void SUMCOUNT()
        {
            try
            {
                decimal decimal1 = 0;

                foreach (DSWEditFrmViewClass item in DSW_Staff)
                {
                    decimal1 = decimal1 + item.SumSotr.GetValueOrDefault() + item.SumStrax.GetValueOrDefault();
                }

                Total = decimal1;
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public ObservableCollection<DSWEditFrmViewClass> DSW_Staff
        {
            get => _DSW_Staff;
            set
            {
                _DSW_Staff = value;
                OnPropertyChanged(nameof(DSW_Staff));
            }
        }

        public DSWEditFrmViewClass SelectedFile
        {
            get => _SelectedFile;
            set
            {
                _SelectedFile = value;
                OnPropertyChanged(nameof(SelectedFile));
            }
        }

        /// <summary>
        /// Rebuilds DSW_Staff from Staff_List and recomputes Total; call it after any change to
        /// Staff_List so the grid and sum stay consistent.
        /// </summary>
        public void LoadForm()
        {
            try
            {
                DSW_Staff.Clear();

                foreach (var item in Staff_List)
                {
                    // In add mode the staff details come from each entity's Staff navigation
                    // property; in edit mode each row's staff record is queried by StaffID.
                    if (action == "add")
                    {
                        var dsw_staff = new DSWEditFrmViewClass
                        {
                            ID = item.ID,
                            FIO = item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                            Snils = !string.IsNullOrEmpty(item.Staff.InsuranceNumber) ? Utils.ParseSNILS(item.Staff.InsuranceNumber, (short)item.Staff.ControlNumber) : "",
                            INN = item.Staff.INN,
                            TabelNumber = item.Staff.TabelNumber == null ? null : item.Staff.TabelNumber,
                            SumSotr = item.SUMFEEPFR_EMPLOYERS,
                            SumStrax = item.SUMFEEPFR_PAYER
                        };
                        DSW_Staff.Add(dsw_staff);
                    }
                    else if (action == "edit")
                    {
                        var staff = db.Staff.Where(x => x.ID == item.StaffID).FirstOrDefault();

                        var dsw_staff = new DSWEditFrmViewClass
                        {
                            ID = item.ID,
                            FIO = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName,
                            Snils = !string.IsNullOrEmpty(staff.InsuranceNumber) ? Utils.ParseSNILS(staff.InsuranceNumber, (short)staff.ControlNumber) : "",
                            INN = staff.INN != null ? staff.INN : "",
                            TabelNumber = staff.TabelNumber == null ? null : staff.TabelNumber,
                            SumSotr = item.SUMFEEPFR_EMPLOYERS,
                            SumStrax = item.SUMFEEPFR_PAYER
                        };
                        DSW_Staff.Add(dsw_staff);
                    }
                }

                // Total starts at 0 so that adding non-null sums keeps it non-null.
                decimal decimal1 = 0;

                Total = decimal1;

                // Adds one sum per row: the employer sum if it is non-null and non-zero, otherwise
                // the payer sum if it is non-null and non-zero; for example, a row with 100 and 50
                // adds 100, and a row with 0 and 30 adds 30.
                foreach (FormsDSW_2023_Staff item in Staff_List)
                {
                    decimal? sUMFEEPFR_EMPLOYERS = item.SUMFEEPFR_EMPLOYERS;
                    decimal num = 0;

                    // The condition is true when the employer sum is null or non-zero; the null
                    // check inside then limits the addition to non-zero values.
                    if (!((sUMFEEPFR_EMPLOYERS.GetValueOrDefault() == num) & (sUMFEEPFR_EMPLOYERS != null)))
                    {
                        decimal? nullable8 = item.SUMFEEPFR_EMPLOYERS;
                        if (nullable8 != null)
                        {
                            decimal? total1 = Total;
                            decimal? SUMFEEPFR_EMPLOYERS = item.SUMFEEPFR_EMPLOYERS;
                            Total = total1.HasValue & SUMFEEPFR_EMPLOYERS.HasValue ? total1.GetValueOrDefault() + SUMFEEPFR_EMPLOYERS.GetValueOrDefault() : null;
                            // Skips the payer check, so at most one sum per row enters the total.
                            continue;
                        }
                    }
                    decimal? SUMFEEPFR_PAYER = item.SUMFEEPFR_PAYER;
                    num = 0;

                    if (!((SUMFEEPFR_PAYER.GetValueOrDefault() == num) & (SUMFEEPFR_PAYER != null)))
                    {
                        decimal? nullable10 = item.SUMFEEPFR_PAYER;
                        if (nullable10 != null)
                        {
                            decimal? total2 = Total;
                            decimal? nullable11 = item.SUMFEEPFR_PAYER;
                            Total = total2.HasValue & nullable11.HasValue ? total2.GetValueOrDefault() + nullable11.GetValueOrDefault() : null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Callback from the add dialog: when that dialog was saved, appends its single returned
        /// row to Staff_List, rebuilds the grid and selects the new last row.
        /// </summary>
        public void Add_Event()
        {
            try
            {
                if (FormsOptions.isSaveBtn == true)
                {
                    Staff_List.Add(FormsDNP_DSW_STAT.DSW_Staff[0]);

                    LoadForm();
                    FormsDNP_DSW_STAT.DSW_Staff = null;
                    info.Clear();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DSW_Staff.Count() > 0)
                        {
                            SelectedFile = DSW_Staff.Last();
                            Index = DSW_Staff.IndexOf(SelectedFile);
                            grid.ScrollIntoView(SelectedFile, null);
                        }
                    }, DispatcherPriority.Normal);
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Builds the info list, sets FormsOptions.Action to "add" and opens the staff-row dialog
        /// without a current row, with Add_Event as its callback.
        /// </summary>
        public void Add_Btn_Click()
        {
            try
            {
                if (Staff_List.Any(x => x.SUMFEEPFR_EMPLOYERS != 0 && x.SUMFEEPFR_EMPLOYERS != null))
                {
                    info.Add("Сотрудник");
                }
                else if (Staff_List.Any(x => x.SUMFEEPFR_PAYER != 0 && x.SUMFEEPFR_PAYER != null))
                {
                    info.Add("НЕСотрудник");
                }
                else
                {
                    info.Add("");
                }

                info.Add(NumberOfTicket != null ? NumberOfTicket : "");
                info.Add(DatePoruch != null ? DatePoruch.Value.ToString("dd.MM.yyyy") : "");
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_DSW_Edit(_mainWindow, Add_Event, info, null);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public string NumberOfTicket
        {
            get => _NumberOfTicket;
            set
            {
                _NumberOfTicket = value;
                OnPropertyChanged(nameof(NumberOfTicket));
            }
        }
        /// <summary>
        /// Next register number for the parent record and year: one more than the highest stored
        /// NUM, or 1 if none exist; for example, stored numbers 1, 2 and 5 give 6.
        /// </summary>
        private void RecalcDswNum()
        {
            if (action != "add")
                return;

            NumberOfReestr = db.FormsDSW_2023.Any(x => x.FormsEFS_2023_ID == EFS_ID && x.YEAR == Year)
                ? db.FormsDSW_2023.Where(x => x.FormsEFS_2023_ID == EFS_ID && x.YEAR == Year).Max(x => x.NUM) + 1
                : 1;
        }

        /// <summary>
        /// Changing the year in add mode renumbers the register, because numbering is per parent
        /// record and year.
        /// </summary>
        public short Year
        {
            get => _Year;
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
                RecalcDswNum();
            }
        }

        public long NumberOfReestr
        {
            get => _NumberOfReestr;
            set
            {
                _NumberOfReestr = value;
                OnPropertyChanged(nameof(NumberOfReestr));
            }
        }

        public DateTime? DatePoruch
        {
            get => _DatePoruch;
            set
            {
                _DatePoruch = value;
                OnPropertyChanged(nameof(DatePoruch));
            }
        }
        DateTime? _DatePoruch;
        public DateTime? DateIspoln
        {
            get => _DateIspoln;
            set
            {
                _DateIspoln = value;
                OnPropertyChanged(nameof(DateIspoln));
            }
        }
        DateTime? _DateIspoln;

        /// <summary>
        /// Nullable so it can be bound while empty; LoadForm and SUMCOUNT set it.
        /// </summary>
        public decimal? Total
        {
            get => _Total;
            set
            {
                _Total = value;
                OnPropertyChanged(nameof(Total));
            }
        }
        decimal? _Total;
        public string DatePoruchColor
        {
            get => _DatePoruchColor;
            set
            {
                _DatePoruchColor = value;
                OnPropertyChanged(nameof(DatePoruchColor));
            }
        }
        public string DateIspolnColor
        {
            get => _DateIspolnColor;
            set
            {
                _DateIspolnColor = value;
                OnPropertyChanged(nameof(DateIspolnColor));
            }
        }
        public string NumberOfTicketColor
        {
            get => _NumberOfTicketColor;
            set
            {
                _NumberOfTicketColor = value;
                OnPropertyChanged(nameof(NumberOfTicketColor));
            }
        }

        public string Fill_BtnColor
        {
            get => _Fill_BtnColor;
            set
            {
                _Fill_BtnColor = value;
                OnPropertyChanged(nameof(Fill_BtnColor));
            }
        }

        /// <summary>
        /// Plain container for the register header values and the total, with the same names as the
        /// properties of the enclosing view model.
        /// </summary>
        public class EFS_DSW
        {
            public decimal? Total { get; set; }
            public DateTime? DateIspoln { get; set; }
            public DateTime? DatePoruch { get; set; }
            public long NumberOfReestr { get; set; }
            public short Year { get; set; }
            public string NumberOfTicket { get; set; }
        }
    }
}
