/*
 * Backs a two-grid list window: the upper grid shows the FormsDSW_3 records of the insurer in
 * Options.InsID, and the lower grid shows the staff rows of the selected record. Each command sets
 * shared static state (FormsOptions.Action, Transport.ID, Global_Class.info and DSW3Data) and then
 * opens a dialog through the dialog service, passing a callback. That callback reloads the lists
 * and puts the grid cursors back, queuing the work on Avalonia's UI dispatcher. Selecting an upper
 * row reloads the lower list inside the SelectedDSW_List setter. Access levels read at
 * construction disable buttons or mark the window as denied, and OnShown then closes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using System.Reactive;
using ReactiveUI;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    /// <summary>
    /// Every bindable property setter stores its value and calls OnPropertyChanged with a
    /// hand-written name, so that string must match the property name or bound controls will not
    /// refresh.
    /// </summary>
    public class DSW3_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor; every dialog and message box in this class goes through it,
        /// with _mainWindow as the owner.
        /// </summary>
        private IDialogService _dialogService = null;
        /// <summary>
        /// Used as the dialog owner, searched for the two grids by name, and closed by OnShown when
        /// access is denied.
        /// </summary>
        private Window _mainWindow = null;

        #region Кнопки
        /// <summary>
        /// Starts as a detached grid and is replaced in the constructor by the control named
        /// Table1; ScrollIntoView calls on it move the upper grid's cursor.
        /// </summary>
        public DataGrid grid = new DataGrid();//не удалить, используется для фокуса на таблицу
        /// <summary>
        /// Replaced in the constructor by the control named Table2 and used to scroll the staff
        /// grid to its selected row.
        /// </summary>
        public DataGrid grid2 = new DataGrid();//не удалить, используется для фокуса на таблицу
        /// <summary>
        /// Shared by the catch blocks that log errors; each message is the type name, method name
        /// and exception message joined by underscores.
        /// </summary>
        private Logging log = new Logging();
        /// <summary>
        /// Position of SelectedDSW_List in DSW_List. Delete and edit read it to decide which row to
        /// select after DSW_List has been rebuilt.
        /// </summary>
        private int _Index;
        public int Index { get { return _Index; } set { this._Index = value; this.OnPropertyChanged("Index"); } }

        /// <summary>
        /// Position of SelectedDSW_ListStaff in DSW_ListStaff. Staff edit and delete read it to
        /// restore the lower cursor after the staff list has been rebuilt.
        /// </summary>
        private int _Index2;
        public int Index2 { get { return _Index2; } set { this._Index2 = value; this.OnPropertyChanged("Index2"); } }

        /// <summary>
        /// Only CheckAccessLevel sets this to false, at level 3. The constructor then skips loading
        /// data, and OnShown warns and closes the window.
        /// </summary>
        private bool _accessGranted = true;//флаг для проверки доступа

        /// <summary>
        /// Each add, delete, XML, copy, staff and fill handler checks its own flag and returns at
        /// once when it is false, so a disabled action does nothing even if its command is run.
        /// </summary>
        private bool _DSW3AddEnabled = true;
        public bool DSW3AddEnabled { get { return this._DSW3AddEnabled; } set { this._DSW3AddEnabled = value; this.OnPropertyChanged("DSW3AddEnabled"); } }
        private bool _DSW3DelEnabled = true;
        public bool DSW3DelEnabled { get { return this._DSW3DelEnabled ; } set { this._DSW3DelEnabled = value; this.OnPropertyChanged("DSW3DelEnabled"); } }
        private bool _CreateXMLEnabled = true;
        public bool CreateXMLEnabled { get { return this._CreateXMLEnabled; } set { this._CreateXMLEnabled = value; this.OnPropertyChanged("CreateXMLEnabled"); } }
        private bool _CopyEnabled = true;
        public bool CopyEnabled { get { return this._CopyEnabled; } set { this._CopyEnabled = value; this.OnPropertyChanged("CopyEnabled"); } }
        private bool _StaffAddEnabled = true;
        public bool StaffAddEnabled { get { return this._StaffAddEnabled; } set { this._StaffAddEnabled = value; this.OnPropertyChanged("StaffAddEnabled"); } }
        private bool _StaffEditEnabled = true;
        public bool StaffEditEnabled { get { return this._StaffEditEnabled; } set { this._StaffEditEnabled = value; this.OnPropertyChanged("StaffEditEnabled"); } }
        private bool _StaffDelEnabled = true;
        public bool StaffDelEnabled { get { return this._StaffDelEnabled; } set { this._StaffDelEnabled = value; this.OnPropertyChanged("StaffDelEnabled"); } }
        private bool _FillEnabled = true;
        public bool FillEnabled { get { return this._FillEnabled; } set { this._FillEnabled = value; this.OnPropertyChanged("FillEnabled"); } }


        //таблица с данными по лицам работающим у плательщика 
        //СПРАВОЧНИКИ
        private ObservableCollection<FormsDSW_3> _DSW_List = new ObservableCollection<FormsDSW_3>();
        /// <summary>
        /// Refilled in place by SelectedDSW_ListStaff_Update with the staff rows of the selected
        /// upper record, sorted by FIO.
        /// </summary>
        private ObservableCollection<FormsDSW_3_Staff_Class> _DSW_ListStaff = new ObservableCollection<FormsDSW_3_Staff_Class>();

        //Отображение кнопок
        private bool _isVisTabelNumber = true;
        public bool isVisTabelNumber { get { return this._isVisTabelNumber; } set { this._isVisTabelNumber = value; this.OnPropertyChanged("isVisTabelNumber"); } }
        private bool _IsVisTabelNumber_ = true;
        public bool IsVisTabelNumber_ { get { return this._IsVisTabelNumber_; } set { this._IsVisTabelNumber_ = value; this.OnPropertyChanged("IsVisTabelNumber_"); } }
        private bool _isVisINN = true;
        public bool isVisINN { get { return this._isVisINN; } set { this._isVisINN = value; this.OnPropertyChanged("isVisINN"); } }
        private bool _isVisINN_ = true;
        public bool isVisINN_ { get { return this._isVisINN_; } set { this._isVisINN_ = value; this.OnPropertyChanged("isVisINN_"); } }
        private bool _isVisDismissed_ = true;
        public bool isVisDismissed_ { get { return this._isVisDismissed_; } set { this._isVisDismissed_ = value; this.OnPropertyChanged("isVisDismissed_"); } }
        private bool _isAnnulFam = true; // Аннулирование фамилии
        public bool isAnnulFam { get { return this._isAnnulFam; } set { this._isAnnulFam = value; this.OnPropertyChanged("isAnnulFam"); } }
        private bool _isAnnulIm = true; // Аннулирование имени
        public bool isAnnulIm { get { return this._isAnnulIm; } set { this._isAnnulIm = value; this.OnPropertyChanged("isAnnulIm"); } }
        private bool _isAnnulOt = true; // Аннулирование отчества
        public bool isAnnulOt { get { return this._isAnnulOt; } set { this._isAnnulOt = value; this.OnPropertyChanged("isAnnulOt"); } }
        private bool _isAnnulINN = true; // Аннулирование ИНН
        public bool isAnnulINN { get { return this._isAnnulINN; } set { this._isAnnulINN = value; this.OnPropertyChanged("isAnnulINN"); } }
        #endregion

        /// <summary>
        /// Each command is built in the constructor with ReactiveCommand.Create around a handler.
        /// The async void handlers return at their first await, so the command finishes before
        /// their confirmation dialog is answered.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> Print { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> Fill { get; }
        public ReactiveCommand<Unit, Unit> Copy_Btn { get; }

        #region DSW3_ListViewModel

        /// <summary>
        /// Order matters: commands are created first, then access is checked, then data is loaded
        /// only if access is granted, then the grids are looked up, then the first rows are
        /// selected. An exception at any step is logged and the remaining steps are skipped.
        /// </summary>
        public DSW3_ListViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
                Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
                Add_Btn_A = ReactiveCommand.Create(Add_Btn_A_Click);
                Del_Btn_A = ReactiveCommand.Create(Del_Btn_A_Click);
                Edit_Btn_A = ReactiveCommand.Create(Edit_Btn_A_Click);
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                Fill = ReactiveCommand.Create(Fill_Click);
                Print = ReactiveCommand.Create(Print_Click);
                SplitInsur = ReactiveCommand.Create(SplitInsur_Click);
                Copy_Btn = ReactiveCommand.Create(Copy_Btn_Click);
                // The return value is not used; the outcome is read from _accessGranted instead.
                CheckAccessLevel();//Проверка прав доступа
                if (_accessGranted) //Если все ок
                {
                    // Sets InsurerText and fills DSW_List for the current insurer; when access is
                    // denied both lists stay empty.
                    HeaderChange();
                }
                if (_mainWindow != null)
                {
                    // The names Table1 and Table2 must match the grid names in the window's
                    // markup, or the lookup finds no grid.
                    grid = _mainWindow.FindControl<DataGrid>("Table1");//Ищем ДатаГрид
                }
                grid2 = _mainWindow.FindControl<DataGrid>("Table2");//Ищем ДатаГрид2
                // Queued on the UI dispatcher so it runs after construction. Setting
                // SelectedDSW_List reloads the staff list at once through its setter, which is why
                // DSW_ListStaff can already hold rows when it is checked below.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DSW_List.Count() > 0)//Если записи есть
                    {
                        SelectedDSW_List = DSW_List.First();//первый в списке
                        // The first element was just taken, so this is always 0.
                        Index = DSW_List.IndexOf(SelectedDSW_List);//Получаем выделенный индекс
                        if (DSW_ListStaff.Count() > 0)//если таблица не пуста
                        {
                            SelectedDSW_ListStaff = DSW_ListStaff.First();//первый в списке
                            Index2 = DSW_ListStaff.IndexOf(SelectedDSW_ListStaff);//Получаем выделенный индекс
                        }
                    }
                }, DispatcherPriority.Normal); //Устанавливаем курсор на первую запись
            }
            catch (System.Exception ex)
            {
                this.log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Does something only when access is denied: it waits for the warning to be dismissed and
        /// then closes the window. Any exception is logged here, because an async void method has
        /// no caller to pass it to.
        /// </summary>
        public async void OnShown()
        {
            try
            {
                if (!_accessGranted)//Если флаг установлен то доступ запрещен
                {
                    await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!", "Доступ запрещен!", "warning");
                    _mainWindow.Close();//закрываем окно
                }
            }
            catch (System.Exception ex)
            {
                this.log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        #region Кнопки верхнего меню

        /// <summary>
        /// Levels come from checkUserAccessLevel: 2 means view only and 3 means no access, as the
        /// branch comments say; any other value leaves the buttons as they were. For example,
        /// DSW3_List = 1 and StaffFrm = 2 turns off staff add, staff delete and fill, but leaves
        /// staff edit on. It returns false only for DSW3_List level 3, and in that case the staff
        /// check is skipped.
        /// </summary>
        private bool CheckAccessLevel() //Проверка прав доступа
        {
            try
            {
                long access = Models.Methods.checkUserAccessLevel("DSW3_List");
                if (access == 2)//можно только смотреть 
                {
                    DSW3AddEnabled = false;
                    DSW3DelEnabled = false;
                    CreateXMLEnabled = false;
                    CopyEnabled = false;
                    StaffAddEnabled = false;
                    StaffEditEnabled = false;
                    StaffDelEnabled = false;
                    FillEnabled = false;
                }
                else if (access == 3)//нет доступа вообще
                {
                    _accessGranted = false;//флаг запрещен
                    return false;//выходим
                }
                // The staff-form check runs after the list check and can only turn more buttons
                // off, never back on.
                long staffAccess = Models.Methods.checkUserAccessLevel("StaffFrm");
                if (staffAccess == 2)//можно только смотреть 
                {
                    StaffAddEnabled = false;
                    StaffDelEnabled = false;
                    FillEnabled = false;
                }
                else if (staffAccess == 3)//нет доступа вообще
                {
                    StaffAddEnabled = false;
                    StaffEditEnabled = false;
                    StaffDelEnabled = false;
                    FillEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // If the lookup throws, the error is logged and the method still returns true, so
                // the buttons stay enabled and access stays granted.
                this.log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
            return true;//Если все ок
        }

        /// <summary>
        /// Passes the selected record's number, year, three dates and ID to the copy dialog, along
        /// with DSW_List_upd as the callback that refreshes the upper list afterwards.
        /// </summary>
        public void Copy_Btn_Click()
        {
            if (CopyEnabled == false)
            {
                return;
            }
            if (SelectedDSW_List != null)//Если в таблице есть запись
            {
                // Each date is turned into text and parsed back into a DateTime using the current
                // culture's format.
                _dialogService.ShowDialog_DSW3_Copy(_mainWindow, DSW_List_upd, 
                    SelectedDSW_List.NUMBERPAYMENT, SelectedDSW_List.YEAR, DateTime.Parse(SelectedDSW_List.DATEPAYMENT.ToString()), 
                    DateTime.Parse(SelectedDSW_List.DATEEXECUTPAYMENT.ToString()), DateTime.Parse(SelectedDSW_List.DateFilling.ToString()), SelectedDSW_List.ID);
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow,"","Нет данных для копирования","warning");
            }
        }

        /// <summary>
        /// Sets the shared static state before opening the fill dialog, because the dialog receives
        /// only the owner window and the s1 callback.
        /// </summary>
        private void Fill_Click()
        {
            if (FillEnabled == false)
            {
                return;
            }
            if (SelectedDSW_List != null)//Если в таблице есть запись
            {
                // The ID is copied into a local so the query compares against a fixed value.
                long currId = SelectedDSW_List.ID;                
                pu6Entities db = new pu6Entities();
                FormsOptions.Action = "add";
                // A new list is made on each call. Index 0 holds the payment number and index 1
                // holds the payment date in the current culture's short date format.
                PU.Classes.Global_Class.info = new List<string>();
                // The full record is reloaded from the database by ID, because the rows in
                // DSW_List carry only six copied columns.
                PU.Classes.Global_Class.DSW3Data = db.FormsDSW_3.Where(x => x.ID == currId).FirstOrDefault();
                PU.Classes.Global_Class.info.Add(SelectedDSW_List.NUMBERPAYMENT);
                PU.Classes.Global_Class.info.Add(SelectedDSW_List.DATEPAYMENT.ToShortDateString());
                _dialogService.ShowDialog_DSW3_FillStaff(_mainWindow, s1);
            }
        }
        /// <summary>
        /// Callback after the fill dialog. DSW_List_upd creates new row objects, so the old
        /// selection is found again by ID. Assigning the new object also triggers a staff reload in
        /// the setter, because it differs from SelectedDSW_ListCurrent.
        /// </summary>
        public void s1()
        {
            long currId = SelectedDSW_List.ID;
            DSW_List_upd();
            var item = DSW_List.FirstOrDefault(x => x.ID == currId);
            // If the record is gone, the selection keeps the old object, and the staff reload
            // below still uses its ID.
            if (item != null)
            {
                SelectedDSW_List = item;
            }
            SelectedDSW_ListStaff_Update();
        }
        /// <summary>
        /// Reloads the header text and the upper list.
        /// </summary>
        private void DSW3_List_Load()
        {
            HeaderChange();
        }

        /// <summary>
        /// After the user confirms, it deletes the selected record with raw SQL, rebuilds the upper
        /// list, and queues a move to the row above the deleted one. For example, deleting the row
        /// at Index 3 of 5 selects new row 2, and deleting row 0 selects the new row 0. Errors are
        /// shown in a message box that includes the exception text.
        /// </summary>
        public async void Del_Btn_Click()
        {
            if (DSW3DelEnabled == false)
            {
                return;
            }
            if (SelectedDSW_List != null)//Если в таблице есть запись
            {
                if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "question"))
                {
                    int index = Index;
                    // Gives the same value as SelectedDSW_List.ID.
                    long _id = long.Parse(SelectedDSW_List.ID.ToString());
                    pu6Entities db = new pu6Entities();
                    try
                    {
                        // ExecuteSqlRaw turns {0} into a database parameter holding _id, so the
                        // value is not pasted into the SQL text.
                        db.Database.ExecuteSqlRaw("DELETE FROM FormsDSW_3 WHERE ([ID] = {0})", _id);
                        DSW_List_upd();
                        // Cleared because the staff rows belonged to the deleted record. Selecting
                        // a row from the rebuilt list below reloads them, since those objects are
                        // new.
                        DSW_ListStaff.Clear();
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (DSW_List.Count() > 0)//если список не пустой
                            {
                                // The saved index is used because Index itself may already have
                                // been changed by the time this queued code runs.
                                Index = index - 1;
                                if (Index < 0)
                                {
                                    Index = 0;
                                }
                                SelectedDSW_List = DSW_List[Index]; //Сетапим выбранный индекс
                                grid.ScrollIntoView(SelectedDSW_List, null); //Ставим курсор на нужную строку
                                if (DSW_ListStaff.Count() > 0)
                                {
                                    SelectedDSW_ListStaff = DSW_ListStaff.First();//первый в списке
                                    Index2 = DSW_ListStaff.IndexOf(SelectedDSW_ListStaff);//Получаем выделенный индекс
                                    grid2.ScrollIntoView(SelectedDSW_ListStaff, null); //Ставим курсор на нужную строку
                                }
                            }
                        }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку                            

                    }
                    catch (Exception ex)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "error");
                    }
                }
            }
        }

        /// <summary>
        /// Loads the full selected record into the static DSW3_CreateXML_Stat.dsw3Data and then
        /// opens the XML dialog with no callback. The database context is disposed once
        /// ShowDialog_DSW3_CreateXML returns.
        /// </summary>
        private void CreateXML_Click()
        {
            if (CreateXMLEnabled == false)
            {
                return;
            }
            if (SelectedDSW_List != null)//если таблица не пуста
            {                
                long _id = SelectedDSW_List.ID;
                using (pu6Entities db = new pu6Entities())
                {
                    DSW3_CreateXML_Stat.dsw3Data = db.FormsDSW_3.Where(x => x.ID == _id).FirstOrDefault();
                    //создаем новый xml файл
                    _dialogService.ShowDialog_DSW3_CreateXML(_mainWindow,null);
                }
            }
        }        
       
        /// <summary>
        /// Callback after a new upper record is added: it rebuilds the list and selects the record
        /// with the largest ID, then selects the first staff row.
        /// </summary>
        public void SelectRow()//после добавления записи перестраиваем индексы
        {
            DSW_List_upd();//Обновляем список
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DSW_List.Count() > 0)//если список не пустой
                {
                    // DSW_List is ordered by YEAR, so the ID is sorted separately. For example,
                    // IDs 5, 9 and 7 give record 9.
                    SelectedDSW_List = DSW_List.OrderByDescending(x => x.ID).First();//Здесь указываем ключевое поле для сортировки по убыванию и берем самую верхнюю
                    Index = DSW_List.IndexOf(SelectedDSW_List);//Получаем выделенный индекс
                    grid.ScrollIntoView(SelectedDSW_List, null); //Ставим курсор на нужную строку

                    if (SelectedDSW_List != null && DSW_ListStaff.Count() > 0)
                    {
                        SelectedDSW_ListStaff = DSW_ListStaff.First();//первый в списке
                        Index2 = DSW_ListStaff.IndexOf(SelectedDSW_ListStaff);//Получаем выделенный индекс
                        grid2.ScrollIntoView(SelectedDSW_ListStaff, null); //Ставим курсор на нужную строку
                    }
                }
            }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку
        }

        /// <summary>
        /// Callback after an upper record is edited; it rebuilds DSW_List and selects rows by their
        /// saved positions. Both positions must still be inside the rebuilt lists, because the
        /// indexers throw when they are out of range.
        /// </summary>
        public void SelectRow2(int index_tab1, int index_tab2)//Если записей не было или не добавляли или не удаляли в таблице
        {
            DSW_List_upd();//Обновляем список
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DSW_List.Count() > 0)//если список не пустой
                {
                    // The object at this position is new after the rebuild, so the setter reloads
                    // the staff list before it is read below.
                    SelectedDSW_List = DSW_List[index_tab1];
                    Index = index_tab1;//Получаем выделенный индекс
                    if (DSW_List != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDSW_List, null); //Ставим курсор на нужную строку
                    }

                    if (SelectedDSW_List != null && DSW_ListStaff.Count() > 0)
                    {
                        // index_tab2 refers to the staff list reloaded by the setter above, and
                        // its rows are sorted by FIO.
                        SelectedDSW_ListStaff = DSW_ListStaff[index_tab2];
                        Index2 = index_tab2;//Получаем выделенный индекс
                        if (DSW_ListStaff != null && grid2 != null)
                        {
                            grid2.ScrollIntoView(SelectedDSW_ListStaff, null); //Ставим курсор на нужную строку
                        }
                    }
                }
            }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку
        }

        /// <summary>
        /// Callback after a staff row is added. It keeps the upper position, reloads the staff
        /// list, and selects the last staff row in FIO order.
        /// </summary>
        public void SelectRow_tab2()//После добавления записи перестраиваем индексы
        {
            int index1 = DSW_List.IndexOf(SelectedDSW_List);//Запоминаем выделенный индекс     
            SelectedDSW_ListStaff_Update();//Обновляем список
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DSW_List.Count() > 0)//если список не пустой
                {
                    // This is the same object as before, so the setter finds it equal to
                    // SelectedDSW_ListCurrent and does not reload the staff list a second time.
                    SelectedDSW_List = DSW_List[index1];//Сетапим курсор на ту запись с которой работали
                    Index = index1;//Получаем выделенный индекс
                    grid.ScrollIntoView(SelectedDSW_List, null); //Ставим курсор на нужную строку
                }
                if (DSW_ListStaff.Count() > 0)
                {
                    SelectedDSW_ListStaff = DSW_ListStaff.Last();//последний в списке
                    Index2 = DSW_ListStaff.IndexOf(SelectedDSW_ListStaff);//Получаем выделенный индекс
                    grid2.ScrollIntoView(SelectedDSW_ListStaff, null); //Ставим курсор на нужную строку
                }
            }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку
        }

        /// <summary>
        /// Prepares the same shared state as Fill_Click, with Action "add", and opens the staff
        /// editor with SelectRow_tab2 as its callback.
        /// </summary>
        public void Add_Btn_A_Click()
        {
            if (StaffAddEnabled == false)
            {
                return;
            }
            // Добавим список данных по лицам: Добавление
            if (SelectedDSW_List != null)//Если в таблице есть запись
            {
                pu6Entities db = new pu6Entities();
                FormsOptions.Action = "add";
                PU.Classes.Global_Class.info = new List<string>();
                // SelectedDSW_List.ID is read inside the query expression, so its value is taken
                // when FirstOrDefault runs.
                PU.Classes.Global_Class.DSW3Data = db.FormsDSW_3.Where(x => x.ID == SelectedDSW_List.ID).FirstOrDefault();
                PU.Classes.Global_Class.info.Add(SelectedDSW_List.NUMBERPAYMENT);
                PU.Classes.Global_Class.info.Add(SelectedDSW_List.DATEPAYMENT.ToShortDateString());
                _dialogService.ShowDialog_DSW3_EditStaff(_mainWindow, SelectRow_tab2);
            }
        }

        /// <summary>
        /// Callback after a staff row is edited. It restores both positions, but the staff list is
        /// re-sorted by FIO, so an edited name can put a different person at the saved position.
        /// </summary>
        public void SelectRow2_tab2()//После добавления записи перестраиваем индексы
        {
            int index1 = DSW_List.IndexOf(SelectedDSW_List);//Запоминаем выделенный индекс
            int index2 = Index2;//Запоминаем выделенный индекс
            SelectedDSW_ListStaff_Update();//Обновляем список
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DSW_List.Count() > 0)//если список не пустой
                {
                    SelectedDSW_List = DSW_List[index1];//Сетапим курсор на ту запись с которой работали
                    Index = index1;//Получаем выделенный индекс
                    grid.ScrollIntoView(SelectedDSW_List, null); //Ставим курсор на нужную строку                    
                }
                if (DSW_ListStaff.Count() > 0)
                {
                    Index2 = index2;//Получаем выделенный индекс
                    SelectedDSW_ListStaff = DSW_ListStaff[index2];//Сетапим курсор на ту запись с которой работали
                    grid2.ScrollIntoView(SelectedDSW_ListStaff, null); //Ставим курсор на нужную строку
                }
            }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку
        }

        /// <summary>
        /// Requires both an upper and a staff selection. Transport.ID is set to the
        /// FormsDSW_3_Staff row ID, which is what the ID of a FormsDSW_3_Staff_Class row holds.
        /// </summary>
        public void Edit_Btn_A_Click()
        {
            if (StaffEditEnabled == false)
            {
                return;
            }
            if (SelectedDSW_ListStaff != null && SelectedDSW_List != null)//если таблица не пуста
            {
                pu6Entities db = new pu6Entities();
                PU.Classes.Transport.ID = SelectedDSW_ListStaff.ID;
                FormsOptions.Action = "edit";
                PU.Classes.Global_Class.info = new List<string>();
                PU.Classes.Global_Class.DSW3Data = db.FormsDSW_3.Where(x => x.ID == SelectedDSW_List.ID).FirstOrDefault();
                PU.Classes.Global_Class.info.Add(SelectedDSW_List.NUMBERPAYMENT);
                PU.Classes.Global_Class.info.Add(SelectedDSW_List.DATEPAYMENT.ToShortDateString());
                _dialogService.ShowDialog_DSW3_EditStaff(_mainWindow, SelectRow2_tab2);
            }
        }
        /// <summary>
        /// Deletes the selected staff row with a parameterised raw SQL statement after the user
        /// confirms, reloads the staff list, and selects the staff row above the deleted one,
        /// clamped to 0. For example, deleting staff row 0 of 3 selects the new row 0.
        /// </summary>
        public async void Del_Btn_A_Click()
        {
            if (StaffDelEnabled == false)
            {
                return;
            }
            if (SelectedDSW_ListStaff != null)//Если в таблице есть запись
            {
                if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "question"))
                {
                    int index = Index;
                    int index2 = Index2;
                    long _id = long.Parse(SelectedDSW_ListStaff.ID.ToString());
                    pu6Entities db = new pu6Entities();
                    try
                    {
                        db.Database.ExecuteSqlRaw("DELETE FROM FormsDSW_3_Staff WHERE ([ID] = {0})", _id);
                        // Only the staff list is rebuilt, so DSW_List[index] below is the same
                        // object and the setter does not reload the staff list again.
                        SelectedDSW_ListStaff_Update();
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (DSW_List.Count() > 0)//если список не пустой
                            {
                                SelectedDSW_List = DSW_List[index];
                                Index = index;
                                grid.ScrollIntoView(SelectedDSW_List, null); //Ставим курсор на нужную строку
                            }
                            if (DSW_ListStaff.Count() > 0)
                            {
                                Index2 = index2 - 1;
                                if (Index2 < 0)
                                {
                                    Index2 = 0;
                                }
                                SelectedDSW_ListStaff = DSW_ListStaff[Index2];
                                grid2.ScrollIntoView(SelectedDSW_ListStaff, null); //Ставим курсор на нужную строку
                            }
                        }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку                            

                    }
                    catch (Exception ex)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "error");
                    }
                }
            }
        }
        #endregion

        #region  Верхние кнопки

        /// <summary>
        /// Checks that the record still exists in the database, puts its ID in Transport.ID, and
        /// lets DSW3_PrintViewModel build the report. It checks no enabled flag.
        /// </summary>
        private void Print_Click()
        {
            // Создаем печатную форму            
            if (SelectedDSW_List != null)
            {
                using (pu6Entities db = new pu6Entities())
                {
                    if (db.FormsDSW_3.Any(x => x.ID == SelectedDSW_List.ID))
                    {
                        Classes.Transport.ID = SelectedDSW_List.ID;
                        DSW3_PrintViewModel dsw3_print = new DSW3_PrintViewModel(_mainWindow);
                        dsw3_print.createReport();
                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Не удалось загрузить данные из базы данных для печати формы", "warning");
                    }
                }
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "warning");
            }
        }

        /// <summary>
        /// Callback after a different insurer is chosen. HeaderChange already rebuilds DSW_List, so
        /// the call after it rebuilds the list a second time; the staff list is not touched here.
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
            DSW_List_upd();
        }
        private void SplitInsur_Click()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);//Запускаем форму Таблица Страхователи : Выбор страхователя
        }

        /// <summary>
        /// Refreshes the insurer header text and then rebuilds the upper list for the current
        /// Options.InsID.
        /// </summary>
        public void HeaderChange()
        {
            InsurerText = Models.Methods.HeaderChange();
            DSW_List_upd();
        }
        #endregion
        
        #endregion

        #region Список таблица
        private DSW3_ListViewModel.StaffObjects _SelectedFile_Staff;
        /// <summary>
        /// Setting this property also reloads the staff list of the currently selected upper
        /// record.
        /// </summary>
        public DSW3_ListViewModel.StaffObjects SelectedFile_Staff { get { return this._SelectedFile_Staff; } set { this._SelectedFile_Staff = value; this.OnPropertyChanged("SelectedFile_Staff"); this.SelectedDSW_ListStaff_Update(); } }

        public ObservableCollection<FormsDSW_3> DSW_List { get { return _DSW_List; } set { this._DSW_List = value; this.OnPropertyChanged("DSW_List"); } }
        /// <summary>
        /// The upper record whose staff rows were loaded last; the setter below compares new values
        /// with it to avoid reloading the same staff list twice.
        /// </summary>
        public FormsDSW_3 SelectedDSW_ListCurrent;
        FormsDSW_3 _SelectedDSW_List;
        /// <summary>
        /// Assigning null only raises the notification: the staff list, the stored current record
        /// and the staff selection all stay as they were.
        /// </summary>
        public FormsDSW_3 SelectedDSW_List
        {
            get { return _SelectedDSW_List; }
            set
            {
                _SelectedDSW_List = value;
                OnPropertyChanged("SelectedDSW_List");
                if (SelectedDSW_List != null && SelectedDSW_ListCurrent != SelectedDSW_List)
                {
                    SelectedDSW_ListCurrent = SelectedDSW_List;
                    // The staff list is reloaded right away, so code that runs after this
                    // assignment already sees the new staff rows; selecting the first of them is
                    // queued on the UI dispatcher.
                    SelectedDSW_ListStaff_Update();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DSW_ListStaff.Count() > 0)
                        {
                            SelectedDSW_ListStaff = DSW_ListStaff.First();//Ставим курсор на первую СПРАВА
                            Index2 = DSW_ListStaff.IndexOf(SelectedDSW_ListStaff);
                        }
                    }, DispatcherPriority.Normal); //Возвращаем курсор на нужную строку
                }
            }
        }

        public ObservableCollection<FormsDSW_3_Staff_Class> DSW_ListStaff { get { return _DSW_ListStaff; } set { this._DSW_ListStaff = value; this.OnPropertyChanged("DSW_ListStaff"); } }

        private FormsDSW_3_Staff_Class _SelectedDSW_ListStaff;
        public FormsDSW_3_Staff_Class SelectedDSW_ListStaff { get { return _SelectedDSW_ListStaff; } set { this._SelectedDSW_ListStaff = value; this.OnPropertyChanged("SelectedDSW_ListStaff"); } }

        /// <summary>
        /// One row of the staff grid. ID is the FormsDSW_3_Staff row ID, not the ID of the person
        /// in Staff.
        /// </summary>
        public class FormsDSW_3_Staff_Class
        {
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public string TabelNumber { get; set; }
            public decimal SUMFEEPFR_EMPLOYERS { get; set; }
            public decimal SUMFEEPFR_PAYER { get; set; }
        }

        #region Обновляем список
        /// <summary>
        /// Uses a new database context each time, filters by Options.InsID and orders by YEAR. Each
        /// row is a new FormsDSW_3 carrying only ID, YEAR, number and the three dates, so handlers
        /// that need the other columns reload the record by ID. With no matching rows the list is
        /// left empty.
        /// </summary>
        public void DSW_List_upd()
        {
            DSW_List.Clear(); //Очистим таблицу для перестройки
            // Records that share a YEAR follow whatever order the database returns.
            List<FormsDSW_3> items = new pu6Entities().FormsDSW_3.Where(x => x.InsurerID == Options.InsID).OrderBy(x => x.YEAR).ToList();
            if (items.Any())
            {
                foreach (FormsDSW_3 item in items)
                {
                    FormsDSW_3 fromDSW_3 = new FormsDSW_3()
                    {
                        ID = item.ID,
                        YEAR = item.YEAR,
                        NUMBERPAYMENT = item.NUMBERPAYMENT,
                        DATEPAYMENT = item.DATEPAYMENT,
                        DATEEXECUTPAYMENT = item.DATEEXECUTPAYMENT,
                        DateFilling = item.DateFilling,
                    };
                    DSW_List.Add(fromDSW_3);
                }
            }
        }
        /// <summary>
        /// Clears first, so a null selection or an ID of 0 leaves the staff grid empty. It reads
        /// the form's staff links, then fetches the matching Staff rows in one query using
        /// Contains, and builds a display row for each pair.
        /// </summary>
        public void SelectedDSW_ListStaff_Update()
        {
            DSW_ListStaff.Clear(); //Очистим таблицу для перестройки
            if (SelectedDSW_List == null) { return; }
            long formsDSW_3_ID = Convert.ToInt64(SelectedDSW_List.ID);
            pu6Entities db = new pu6Entities();
            if (formsDSW_3_ID != 0)
            {
                var formsDSW_3 = db.FormsDSW_3_Staff.Where(x => x.FormsDSW_3_ID == formsDSW_3_ID).ToList();
                var staff_id = formsDSW_3.Select(x => x.StaffID).ToList();
                var staff = db.Staff.Where(x => staff_id.Contains(x.ID)).ToList();
                var _DSW_ListStaff = new List<FormsDSW_3_Staff_Class>();
                foreach (FormsDSW_3_Staff item in formsDSW_3)
                {
                    var st = staff.FirstOrDefault(x => x.ID == item.StaffID);
                    // Links whose person is missing from Staff are skipped.
                    if (st != null)
                    {
                        // FIO is last, first and middle name joined by spaces. INN is left-padded
                        // with zeros to 12 characters, so "1234567890" becomes "001234567890". A
                        // missing tab number gives an empty string, and null sums become 0.
                        _DSW_ListStaff.Add(new FormsDSW_3_Staff_Class { ID = item.ID, FIO = st.LastName + " " + st.FirstName + " " + st.MiddleName, SNILS = Utils.ParseSNILS(st.InsuranceNumber, st.ControlNumber), INN = !string.IsNullOrEmpty(st.INN) ? (st.INN).PadLeft(12, '0') : "", TabelNumber = st.TabelNumber.HasValue ? st.TabelNumber.Value.ToString() : "", SUMFEEPFR_EMPLOYERS = item.SUMFEEPFR_EMPLOYERS.HasValue ? item.SUMFEEPFR_EMPLOYERS.Value : 0, SUMFEEPFR_PAYER = item.SUMFEEPFR_PAYER.HasValue ? item.SUMFEEPFR_PAYER.Value : 0 });
                    }
                }
                // The rows are built in a temporary list and added sorted by FIO, so the saved
                // staff positions used elsewhere refer to this sorted order.
                foreach (var item in _DSW_ListStaff.OrderBy(x => x.FIO))
                {
                    DSW_ListStaff.Add(item);
                }
            }
        }
        #endregion
        #endregion

        #region InsurerText
        private string _InsurerText;
        /// <summary>
        /// Set by HeaderChange from Models.Methods.HeaderChange.
        /// </summary>
        public string InsurerText { get { return _InsurerText; } set { this._InsurerText = value; this.OnPropertyChanged("InsurerText"); } }
        #endregion        

        #region Кнопки окна
        /// <summary>
        /// Does nothing when no insurer is chosen (Options.InsID is 0). Otherwise it opens the
        /// record editor in "add" mode, with SelectRow as the callback that selects the new record.
        /// </summary>
        public void Add_Btn_Click() //Добавление формы
        {
            if (DSW3AddEnabled == false)
            {
                return;
            }
            if (Options.InsID != 0) //если выбран плательщик
            {
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_DSW3_Edit(_mainWindow, SelectRow);
            }
        }

        /// <summary>
        /// Checks no enabled flag. The callback reads Index and Index2 when it runs, not when the
        /// dialog is opened.
        /// </summary>
        public void Edit_Btn_Click() //Редактирование записи
        {
            if (SelectedDSW_List != null)
            {
                FormsOptions.Action = "edit";
                Classes.Transport.ID = SelectedDSW_List.ID;
                _dialogService.ShowDialog_DSW3_Edit(_mainWindow, () => { SelectRow2(Index, Index2); });
            }
        }

        private void saveBtn_Click()
        {
        }

        private void depBtn_Click()
        {
        }

        private void CountryBtn_Click()
        {
        }

        public void AddressEditor_Btn_Click()
        {
            // Opens the address editor with no callback, so nothing in this view model is
            // refreshed afterwards.
            _dialogService.ShowDialog_AddressEditor(_mainWindow, null);            
        }

        private void Reg_Addr_Copy_to_Fakt_btn_Click()
        {
        }

        private void Fakt_Addr_Edit_btn_Click()
        {
        }

        private void Fakt_Addr_Copy_to_Reg_btn_Click()
        {
        }

        private void ConfirmDocTypeBtn_Click()
        {
        }
        #endregion

        #region Параметры формы редактирования
        /// <summary>
        /// Plain bindable properties: each setter stores the value and raises the notification,
        /// with no checks.
        /// </summary>
        string _Faq;
        public string Faq { get { return this._Faq; } set { this._Faq = value; this.OnPropertyChanged("Faq"); } }
        
        string _TabelNumber_; 
        public string TabelNumber_ { get { return this._TabelNumber_; } set { this._TabelNumber_ = value; this.OnPropertyChanged("TabelNumber_"); } }       
        string _INN_; 
        public string INN_ { get { return this._INN_; } set { this._INN_ = value; this.OnPropertyChanged("INN_"); } }       
        string _Dismissed_; 
        public string Dismissed_ { get { return this._Dismissed_; } set { this._Dismissed_ = value; this.OnPropertyChanged("Dismissed_"); } }        
        string _LastName_;
        public string LastName_ { get { return this._LastName_; } set { this._LastName_ = value; this.OnPropertyChanged("LastName_"); } }
        string _FirstName_;
        public string FirstName_ { get { return this._FirstName_; } set { this._FirstName_ = value; this.OnPropertyChanged("FirstName_"); } }
        string _MiddleName_;
        public string MiddleName_ { get { return this._MiddleName_; } set { this._MiddleName_ = value; this.OnPropertyChanged("MiddleName_"); } }

        /// <summary>
        /// Two separate flags; nothing in this class keeps them from both being true.
        /// </summary>
        bool _SexMRadioButton;
        public bool SexMRadioButton { get { return this._SexMRadioButton; } set { this._SexMRadioButton = value; this.OnPropertyChanged("SexMRadioButton"); } }
        bool _SexFRadioButton;
        public bool SexFRadioButton { get { return this._SexFRadioButton; } set { this._SexFRadioButton = value; this.OnPropertyChanged("SexFRadioButton"); } }
        bool _DateOs_CheckBox;
        public bool DateOs_CheckBox { get { return this._DateOs_CheckBox; } set { this._DateOs_CheckBox = value; this.OnPropertyChanged("DateOs_CheckBox"); } }

        /// <summary>
        /// A null value means no date has been entered.
        /// </summary>
        DateTime? _DateBirth_MaskedEditBox; //Дата рождения 
        public DateTime? DateBirth_MaskedEditBox { get { return this._DateBirth_MaskedEditBox; } set { this._DateBirth_MaskedEditBox = value; this.OnPropertyChanged("DateBirth_MaskedEditBox"); } }

        /// <summary>
        /// Numeric fields start at 0 until they are set.
        /// </summary>
        int _DayOs_TextBox;
        public int DayOs_TextBox { get { return this._DayOs_TextBox; } set { this._DayOs_TextBox = value; this.OnPropertyChanged("DayOs_TextBox"); } }
        int _MonthOs_TextBox;
        public int MonthOs_TextBox { get { return this._MonthOs_TextBox; } set { this._MonthOs_TextBox = value; this.OnPropertyChanged("MonthOs_TextBox"); } }
        int _YearOs_TextBox;
        public int YearOs_TextBox { get { return this._YearOs_TextBox; } set { this._YearOs_TextBox = value; this.OnPropertyChanged("YearOs_TextBox"); } }

        string _DepCode_;
        public string DepCode_ { get { return this._DepCode_; } set { this._DepCode_ = value; this.OnPropertyChanged("DepCode_"); } }
        string _DepName_;
        public string DepName_ { get { return this._DepName_; } set { this._DepName_ = value; this.OnPropertyChanged("DepName_"); } }
        string _Phone;
        public string Phone { get { return this._Phone; } set { this._Phone = value; this.OnPropertyChanged("Phone"); } }

        #region Аннулирование

        /// <summary>
        /// Each flag starts false; the isAnnul properties above are separate flags that start true.
        /// </summary>
        bool _AnnulFam ;
        public bool AnnulFam { get { return this._AnnulFam; } set { this._AnnulFam = value; this.OnPropertyChanged("AnnulFam"); } }
        bool _AnnulIm;
        public bool AnnulIm { get { return this._AnnulIm; } set { this._AnnulIm = value; this.OnPropertyChanged("AnnulIm"); } }
        bool _AnnulOt ;
        public bool AnnulOt { get { return this._AnnulOt; } set { this._AnnulOt = value; this.OnPropertyChanged("AnnulOt"); } }
        bool _AnnulINN;
        public bool AnnulINN { get { return this._AnnulINN; } set { this._AnnulINN = value; this.OnPropertyChanged("AnnulINN"); } }
        
        #endregion

        bool _isInnText;
        public bool isInnText { get { return this._isInnText; } set { this._isInnText = value; this.OnPropertyChanged("isInnText"); } }
        bool _isDayOs_TextBox;
        public bool isDayOs_TextBox { get { return this._isDayOs_TextBox; } set { this._isDayOs_TextBox = value; this.OnPropertyChanged("isDayOs_TextBox"); } }
        bool _isMonthOs_TextBox;
        public bool isMonthOs_TextBox { get { return this._isMonthOs_TextBox; } set { this._isMonthOs_TextBox = value; this.OnPropertyChanged("isMonthOs_TextBox"); } }
        bool _isYearOs_TextBox;
        public bool isYearOs_TextBox { get { return this._isYearOs_TextBox; } set { this._isYearOs_TextBox = value; this.OnPropertyChanged("isYearOs_TextBox"); } }
        bool _isVisDay;
        public bool isVisDay { get { return this._isVisDay; } set { this._isVisDay = value; this.OnPropertyChanged("isVisDay"); } }
        bool _isVisMonth;
        public bool isVisMonth { get { return this._isVisMonth; } set { this._isVisMonth = value; this.OnPropertyChanged("isVisMonth"); } }
        bool _isVisYear;
        public bool isVisYear { get { return this._isVisYear; } set { this._isVisYear = value; this.OnPropertyChanged("isVisYear"); } }        
        
        // Сведения о месте рождения

        int _selType_PlaceBirth = 0;    // Тип
        public int selType_PlaceBirth { get { return this._selType_PlaceBirth; } set { this._selType_PlaceBirth = value; this.OnPropertyChanged("selType_PlaceBirth"); } }
        string _innText = "";       // Значение ИНН
        public string innText { get { return this._innText; } set { this._innText = value; this.OnPropertyChanged("innText"); } }
        string _Punkt;
        public string Punkt { get { return this._Punkt; } set { this._Punkt = value; this.OnPropertyChanged("Punkt"); } }
        string _Distr;
        public string Distr { get { return this._Distr; } set { this._Distr = value; this.OnPropertyChanged("Distr"); } }
        string _Region;
        public string Region { get { return this._Region; } set { this._Region = value; this.OnPropertyChanged("Region"); } }
        string _Country;
        public string Country { get { return this._Country; } set { this._Country = value; this.OnPropertyChanged("Country"); } }
        string _Citizenship;
        public string Citizenship { get { return this._Citizenship; } set { this._Citizenship = value; this.OnPropertyChanged("Citizenship"); } }

        // Сведения о месте жительства

        string _Reg_Index;
        public string Reg_Index { get { return this._Reg_Index; } set { this._Reg_Index = value; this.OnPropertyChanged("Reg_Index"); } }
        string _Reg_Addr;
        public string Reg_Addr { get { return this._Reg_Addr; } set { this._Reg_Addr = value; this.OnPropertyChanged("Reg_Addr"); } }
        string _Fakt_Index;
        public string Fakt_Index { get { return this._Fakt_Index; } set { this._Fakt_Index = value; this.OnPropertyChanged("Fakt_Index"); } }

        // Документ

        string _ConfirmDocType;
        public string ConfirmDocType { get { return this._ConfirmDocType; } set { this._ConfirmDocType = value; this.OnPropertyChanged("ConfirmDocType"); } }
        string _ConfirmDocName;
        public string ConfirmDocName { get { return this._ConfirmDocName; } set { this._ConfirmDocName = value; this.OnPropertyChanged("ConfirmDocName"); } }
        string _ConfirmDocSerLat;
        public string ConfirmDocSerLat { get { return this._ConfirmDocSerLat; } set { this._ConfirmDocSerLat = value; this.OnPropertyChanged("ConfirmDocSerLat"); } }
        string _ConfirmDocSerRus;
        public string ConfirmDocSerRus { get { return this._ConfirmDocSerRus; } set { this._ConfirmDocSerRus = value; this.OnPropertyChanged("ConfirmDocSerRus"); } }
        string _ConfirmDocNum ;
        public string ConfirmDocNum { get { return this._ConfirmDocNum; } set { this._ConfirmDocNum = value; this.OnPropertyChanged("ConfirmDocNum"); } }
        DateTime? _ConfirmDocDateMaskedEditBox;//Дата выписки 
        public DateTime? ConfirmDocDateMaskedEditBox { get { return this._ConfirmDocDateMaskedEditBox; } set { this._ConfirmDocDateMaskedEditBox = value; this.OnPropertyChanged("ConfirmDocDateMaskedEditBox"); } }
        string _ConfirmDocKemVydPodr;
        public string ConfirmDocKemVydPodr { get { return this._ConfirmDocKemVydPodr; } set { this._ConfirmDocKemVydPodr = value; this.OnPropertyChanged("ConfirmDocKemVydPodr"); } }
        string _ConfirmDocKemVyd;
        public string ConfirmDocKemVyd { get { return this._ConfirmDocKemVyd; } set { this._ConfirmDocKemVyd = value; this.OnPropertyChanged("ConfirmDocKemVyd"); } }

        // Страхователь

        string _AktNum;
        public string AktNum { get { return this._AktNum; } set { this._AktNum = value; this.OnPropertyChanged("AktNum"); } }
        DateTime? _AktDateMaskedEditBox;//Дата выписки 
        public DateTime? AktDateMaskedEditBox { get { return this._AktDateMaskedEditBox; } set { this._AktDateMaskedEditBox = value; this.OnPropertyChanged("AktDateMaskedEditBox"); } }
        string _AktOrg;
        public string AktOrg { get { return this._AktOrg; } set { this._AktOrg = value; this.OnPropertyChanged("AktOrg"); } }
        DateTime? _selDate;//Дата выписки 
        public DateTime? selDate { get { return this._selDate; } set { this._selDate = value; this.OnPropertyChanged("selDate"); } }

        #endregion

        #region ФОРМЫ - ФОРМА АДВ-1              
        /// <summary>
        /// Row shape used as the type of SelectedFile_Staff. TabelNumber is a nullable number here,
        /// while FormsDSW_3_Staff_Class shows it as text.
        /// </summary>
        public class StaffObjects
        {
            public long ID { get; set; }
            public int Num { get; set; }//Номер по порядку
            public string FIO { get; set; }//ФИО
            public string SNILS { get; set; }//СНИЛС
            public string INN { get; set; }//ИНН
            public long? TabelNumber { get; set; }//Таб.номер
            public string Sex { get; set; }//Пол                                     
            public string Dismissed { get; set; }//Уволен            
            public string DateBirth { get; set; }//ДатаРождения
            public string Period { get; set; } //Период
            public string TypeInfo { get; set; }//Название Типа                       
            public string KorrPeriod { get; set; }//Отчетный
            public string InsReg { get; set; }//РегАдрес
            public string InsName { get; set; }//Назв  
            public string DepName { get; set; }//Подразделение  
        }
        #endregion

        #region Формы АДВ-2
        /// <summary>
        /// Row shape with an ID and a sequence number. The dates are held as strings, so any
        /// formatting happens before they are stored here.
        /// </summary>
        public class FormsADW_2s
        {
            public long ID { get; set; }
            public int Num { get; set; }//Номер по порядку
            public string DispatchPFR { get; set; }
            public string DateFilling { get; set; }
            public string DateUpdate { get; set; }
        }
        #endregion
    }
}
