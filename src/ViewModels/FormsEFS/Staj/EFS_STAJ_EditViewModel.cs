/*
 * Backs an Avalonia window that creates or edits one FormsSZV_STAJ_2023 record. The record holds
 * an employee, a report year, a type code and an ordered list of work periods, and each period has
 * its own list of detail rows. Loading fills the in-memory StajOsn_List from the database. The
 * period and detail buttons change only that list, and AddStajGrid_upd and Update_Table2 then
 * rebuild the two grid collections from it. Dialogs exchange data through static holders such as
 * FormsOptions, StajOsnFrmViewModelModel and FormsStaj_Stat, and call back here when closed.
 * Nothing reaches the database until Save_Btn_Click inserts everything or syncs it against the
 * stored rows.
 */
using Avalonia.Controls;
using Avalonia.Controls.Selection;
using Avalonia.Input;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Threading;
using DynamicData;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsEFS.Staj
{
    /// <summary>
    /// Selection is tracked by position. SelectedAdd_Index indexes both AddStaj and StajOsn_List,
    /// and the two stay aligned only because each is sorted by Number before use. StajGrid_Ind
    /// likewise indexes both StajGrid_Col and the selected period's detail rows sorted by Number.
    /// Any change that sorts one side differently breaks edit, delete and move.
    /// </summary>
    public class EFS_STAJ_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {

        #region Property

        private IDialogService _dialogService;
        private Window _mainWindow;

        private string _FirstName;
        private string _LastName;
        private string _MiddleName;
       

        private int _TypeOfStaj;
        private string _SNILS;
        private string _TabelNumber;
        private string _YearKor;

        private bool _KorOtm;
        private int _TypeInfo;        
        /// <summary>
        /// Receives each non-null value assigned to SelectedAddStaj. That value is a display copy
        /// from AddStaj, not the object held in StajOsn_List.
        /// </summary>
        public FormsSZV_STAJ_2023_StajOsn Current;

        /// <summary>
        /// Always a row of AddStaj, which is a copy. Changing its fields does not reach
        /// StajOsn_List or the database.
        /// </summary>
        private FormsSZV_STAJ_2023_StajOsn _SelectedAddStaj;

        private bool _dateControlCheckBox;
        private int _SelectedIndex;
        private int _SelectedAdd_Index;
        private int _StajGrid_Ind;
        /// <summary>
        /// Called after a successful save to close the window. It is invoked without a null check,
        /// so it must be assigned before Save can be pressed.
        /// </summary>
        public Action CloseAction { get; set; }

        public ReactiveCommand<Unit, Unit> SelectCrew { get; }
        public ReactiveCommand<Unit, Unit> AddStajDate { get; }
        public ReactiveCommand<Unit, Unit> osnEdit { get; }
        public ReactiveCommand<Unit, Unit> osnDel { get; }
        public ReactiveCommand<Unit, Unit> dopAdd { get; }
        public ReactiveCommand<Unit, Unit> MoveUp { get; }
        public ReactiveCommand<Unit, Unit> MoveDown { get; }
        public ReactiveCommand<Unit, Unit> moveStajAUTO { get; }
        public ReactiveCommand<Unit, Unit> Save_Btn { get; }
        public ReactiveCommand<Unit, Unit> dopEdit { get; }

        public ReactiveCommand<Unit, Unit> dopDel { get; }



        #endregion


        #region
        public long EFS_ID { get; set; }                               // ID записи формы ЕФС-1, в которую будет добавлена строка о стаже (сотруднике)
        public Staff staff { get; set; }
        /// <summary>
        /// Copied from FormsOptions.Action in the constructor. "add" and "edit" select the branches
        /// in Load and Save; any other value makes both of them do nothing.
        /// </summary>
        public string action { get; set; }
        /// <summary>
        /// When this equals "edit", assigning SelectedAddStaj no longer rebuilds the detail grid.
        /// </summary>
        public string localAction { get; set; }
        /// <summary>
        /// The header record being built or edited. In edit mode it is replaced by the entity
        /// loaded through db, with its periods and their detail rows included.
        /// </summary>
        public FormsSZV_STAJ_2023 SZV_STAJ = new FormsSZV_STAJ_2023();
        public List<FormsSZV_STAJ_2023_StajOsn> StajOsn_List = new List<FormsSZV_STAJ_2023_StajOsn>();// Хранит будущий Список добавленных Основных Свед. По Стажу

        /// <summary>
        /// Recomputed after each added period as the highest Number plus one, or 1 for an empty
        /// list.
        /// </summary>
        public int CurrentNumber = 1;
        /// <summary>
        /// One context for the window's whole lifetime. It loads the record in edit mode, resolves
        /// display codes for the detail grid and performs the insert in add mode. Edit-mode saves
        /// use a separate context instead.
        /// </summary>
        pu6Entities db = new pu6Entities();
       Logging log = new Logging();
        /// <summary>
        /// Replaced in the constructor by the window's Table1 and Table2 controls. FindControl may
        /// return null, which is why every ScrollIntoView call uses ?.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        private StajGrid_ColClass _StajGrid_ColSelected = new StajGrid_ColClass();
        private ObservableCollection<StajGrid_ColClass> _StajGrid_Col = new ObservableCollection<StajGrid_ColClass>();
        /// <summary>
        /// Rows of the period grid. Each one is a new object carrying only ID, Number and the two
        /// dates, rebuilt by AddStajGrid_upd from StajOsn_List.
        /// </summary>
        private ObservableCollection<FormsSZV_STAJ_2023_StajOsn> _AddStaj = new ObservableCollection<FormsSZV_STAJ_2023_StajOsn>();
  
        public StajGrid_ColClass StajGrid_ColSelected
        {
            get => _StajGrid_ColSelected;
            set
            {
                _StajGrid_ColSelected = value;
                OnPropertyChanged(nameof(StajGrid_ColSelected));
            }
        }
        public ObservableCollection<StajGrid_ColClass> StajGrid_Col
        {
            get => _StajGrid_Col;
            set
            {
                _StajGrid_Col = value;
                OnPropertyChanged(nameof(StajGrid_Col));
            }
        }
        public ObservableCollection<FormsSZV_STAJ_2023_StajOsn> AddStaj
        {
            get => _AddStaj;
            set
            {
                _AddStaj = value;
                OnPropertyChanged(nameof(AddStaj));
            }
        }
        /// <summary>
        /// Set to "Red" by validation when no employee is chosen.
        /// </summary>
        private string _SelectCrewColor = "Gray";
        private string _Year = "2023";

        /// <summary>
        /// Copied into FormsOptions.isControl each time a period dialog is opened.
        /// </summary>
        private bool _Control = true;

        private bool _StaffBtnenable = true;
        /// <summary>
        /// Picks the year that bounds a new period's default dates. A correction year is used
        /// first, but only for TypeInfo 2 or 3 and only if it parses and lies in 1900..2100; then
        /// Year is tried under the same range; otherwise the current year is used. For example,
        /// TypeInfo 2 with YearKor "2021" gives 2021, TypeInfo 0 with Year "2023" gives 2023, and
        /// Year "abc" falls through to the current year.
        /// </summary>
        private int GetReportYear()
        {
            if ((TypeInfo == 2 || TypeInfo == 3) && int.TryParse(YearKor, out int korYear) && korYear >= 1900 && korYear <= 2100)
                return korYear;
            if (int.TryParse(Year, out int year) && year >= 1900 && year <= 2100)
                return year;
            return DateTime.Now.Year;
        }
        #endregion

        #region
        /// <summary>
        /// Builds the view model for a window that may be null. Any exception is logged and
        /// swallowed, so a failed load leaves a partly filled form rather than stopping the window.
        /// </summary>
        public EFS_STAJ_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // Both values are read from static state that the caller sets before creating the
                // window. Load depends on them, so they are assigned before it runs. In edit mode
                // Transport.ID is the SZV_STAJ record's own ID, so EFS_ID holds that ID too.
                action = FormsOptions.Action;
                EFS_ID = Transport.ID;

                // Runs before the commands are created. It touches only data and the grid
                // collections, not the commands.
                EFS_STAJ_EditViewModel_Load();
                //----События
                SelectCrew = ReactiveCommand.Create(SelectCrew_Click);
                AddStajDate = ReactiveCommand.Create(AddStajDate_Click);
                osnEdit= ReactiveCommand.Create(osnEdit_Click);
                osnDel = ReactiveCommand.Create(osnDel_Click);

                dopAdd = ReactiveCommand.Create(dopAdd_Click);
                dopEdit = ReactiveCommand.Create(dopEdit_Click);
                dopDel = ReactiveCommand.Create(dopDel_Click);

                MoveUp = ReactiveCommand.Create(MoveUp_Click);
                MoveDown = ReactiveCommand.Create(MoveDown_Click);
                moveStajAUTO = ReactiveCommand.Create(moveStajAUTO_Click);

                Save_Btn = ReactiveCommand.Create(Save_Btn_Click);

                // The grids are looked up by the names Table1 and Table2. Without a window, the
                // placeholder DataGrid instances created at field initialization stay in place.
                if(_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                    grid2 = _mainWindow.FindControl<DataGrid>("Table2");
                }



                // Queued on the UI thread so it runs after the constructor returns and the grids
                // have the collections bound. Selecting the first period there also fills the
                // detail grid through the SelectedAddStaj setter. The first detail row is then
                // selected when one exists.
                Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        //Выбор 1 строки и присваивание переменных
                        if (AddStaj.Count() > 0)
                        {
                            SelectedAddStaj = AddStaj.First();
                            SelectedAdd_Index = AddStaj.IndexOf(SelectedAddStaj);

                            if (StajGrid_Col.Count() > 0)
                            {
                                StajGrid_ColSelected = StajGrid_Col.First();
                                StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_ColSelected);
                            }
                        }
                    }
                    , DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        /// <summary>
        /// Загркузка начальных данных
        /// </summary>
        public void EFS_STAJ_EditViewModel_Load()
        {
            try
            {
                // Only "add" and "edit" do anything. In add mode the period list starts empty and
                // the employee is chosen later through SelectCrew.
                switch (action)
                {
                    //создаем новую запись
                    case "add":
                        // Links the new header to its parent EFS form by both key and navigation.
                        // The navigation is null when no form has that ID.
                        SZV_STAJ.FormsEFS_2023_ID = EFS_ID;
                        SZV_STAJ.FormsEFS_2023 = db.FormsEFS_2023.Where(x => x.ID == EFS_ID).FirstOrDefault();

                        // The default report year is the year of the date 30 days ago, but never
                        // earlier than 2023. In the first days of January this gives the previous
                        // year.
                        DateTime Current_Day = DateTime.Now;
                        Current_Day = Current_Day.AddDays(-30.0);
                        int year1 = Current_Day.Year < 2023 ? 2023 : Current_Day.Year;
                        Year = year1.ToString();
                        break;
                    //редактируем существующую запись 
                    case "edit":
                        // Loads the header together with its periods and their detail rows, so the
                        // grids can be built without further queries.
                        FormsSZV_STAJ_2023 szvstaj = db.FormsSZV_STAJ_2023.Where(x => x.ID == Transport.ID).Include(x => x.FormsSZV_STAJ_2023_StajOsn).ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot).FirstOrDefault();
                        SZV_STAJ = szvstaj;
                        Year = SZV_STAJ.Year.ToString();
                        // Code is stored one higher than the TypeInfo index. For example, Code 3
                        // becomes TypeInfo 2, which sets KorOtm and makes the correction year
                        // below load. Save reverses this with TypeInfo + 1.
                        TypeInfo = SZV_STAJ.Code - 1;
                        if (TypeInfo == 2 || TypeInfo == 3)
                        {
                            YearKor = szvstaj.YearKor.ToString();
                        }

                        // With action "edit", Staff takes the employee from SZV_STAJ.StaffID. The
                        // employee button is then disabled so the employee cannot change.
                        Staff();
                        StaffBtnenable = false;

                        //Заполнение стажа данными из базы
                        foreach (FormsSZV_STAJ_2023_StajOsn itemOsn in SZV_STAJ.FormsSZV_STAJ_2023_StajOsn)
                        {
                            StajOsn_List.Add(itemOsn);
                        }

                        //Заполнение грида
                        AddStajGrid_upd();
                        Update_Table2();
                        break;
                }
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }
        #endregion
        #region

        //Кнопка Сохранить
        private async void Save_Btn_Click()
        {
            try
            {
                if (validation())
                {
                    bool isSave = false;
                    // short.Parse throws on a non-numeric Year. The outer catch then only logs the
                    // error, and the window stays open with no message.
                    SZV_STAJ.Year = short.Parse(Year);
                    SZV_STAJ.Staff = staff;
                    SZV_STAJ.StaffID = staff.ID;
                    // For example, TypeInfo 2 becomes Code 3.
                    SZV_STAJ.Code = Byte.Parse((TypeInfo + 1).ToString());

                    // A YearKor that is empty or does not parse leaves 0. That 0 is stored only
                    // when the Code is 3 or 4; every other code stores null.
                    short YearKor1 = 0;
                    short.TryParse(YearKor, out YearKor1);//если NULL то 0       
                    SZV_STAJ.YearKor = SZV_STAJ.Code == 3 || SZV_STAJ.Code == 4 ? YearKor1 : null;

                    switch (action)
                    {
                        //Если новая заявка
                        case "add":

                            // The transaction covers the header and every period and detail insert
                            // below. It is disposed after the try block whether or not it was
                            // committed.
                            var transaction = db.Database.BeginTransaction();
                            try
                            {
                                // Empties the header's period navigation, so adding the header
                                // inserts no period objects through it. Periods are inserted below
                                // as new entities.
                                SZV_STAJ.FormsSZV_STAJ_2023_StajOsn.Clear();
                                db.FormsSZV_STAJ_2023.Add(SZV_STAJ);// Добавляем запись в таблицу
                                db.SaveChanges();
                                // The database-generated ID is only known after this SaveChanges.
                                // Every period row below needs it as its parent key.
                                long szvstajId = SZV_STAJ.ID;//Получаем ID созданной записи в таблице FormsSZV_STAJ_2023
                                #region Запись стажа

                                //Заполнение данных Основные свед: По стажу из списка в базу
                                foreach (FormsSZV_STAJ_2023_StajOsn staj_osn in StajOsn_List.OrderBy(x => x.Number))
                                {
                                    // The parent key is also written back onto the in-memory
                                    // period, which is not itself attached; only the copy built
                                    // next is inserted.
                                    staj_osn.FormsSZV_STAJ_2023_ID = szvstajId;

                                    // A fresh entity is built with the dates truncated to
                                    // midnight. Only the dates, the Number and the parent key are
                                    // carried over.
                                    FormsSZV_STAJ_2023_StajOsn osn = new FormsSZV_STAJ_2023_StajOsn
                                    {
                                        DateBegin = staj_osn.DateBegin.Date,
                                        DateEnd = staj_osn.DateEnd.Date,
                                        FormsSZV_STAJ_2023_ID = szvstajId,
                                        Number = staj_osn.Number,
                                    };
                                    db.FormsSZV_STAJ_2023_StajOsn.Add(osn);

                                    // Each period is saved on its own so that osn.ID exists before
                                    // its detail rows are created. All of them run inside one
                                    // transaction, so a failure partway keeps none of the rows.
                                    db.SaveChanges();
                                    long szvstaj_osn_id = osn.ID;

                                    //Цикл проверки и записи доп свед. по стажу
                                    foreach (FormsSZV_STAJ_2023_StajLgot item in staj_osn.FormsSZV_STAJ_2023_StajLgot.OrderBy(x => x.Number))
                                    {
                                        FormsSZV_STAJ_2023_StajLgot lgot = new FormsSZV_STAJ_2023_StajLgot
                                        {
                                            FormsSZV_STAJ_2023_StajOsn_ID = szvstaj_osn_id,
                                            TerrUslID = item.TerrUslID,
                                            TerrUslKoef = item.TerrUslKoef,
                                            TerrUslStavka = item.TerrUslStavka,
                                            IschislStrahStajOsnID = item.IschislStrahStajOsnID,
                                            Osn1Param = item.Osn1Param,
                                            Osn2Param = item.Osn2Param,
                                            IschislStrahStajDopID = item.IschislStrahStajDopID,
                                            OsobUslTrudaID = item.OsobUslTrudaID,
                                            UslDosrNaznID = item.UslDosrNaznID,
                                            UslDosrNazn1Param = item.UslDosrNazn1Param,
                                            UslDosrNazn2Param = item.UslDosrNazn2Param,
                                            UslDosrNaznStavka = item.UslDosrNaznStavka,
                                            WorkplaceNumber = item.WorkplaceNumber,
                                            SpecOcenkaUslTrudaID = item.SpecOcenkaUslTrudaID,
                                            Number = item.Number,
                                            KodVred_OsnID = item.KodVred_OsnID,
                                            KodVred_DopID = item.KodVred_DopID
                                        };
                                        db.FormsSZV_STAJ_2023_StajLgot.Add(lgot);
                                    }

                                    // Saves this period's detail rows before the loop moves on to
                                    // the next period.
                                    db.SaveChanges();
                                }
                                #endregion
                                // Only after the commit is the save counted as done and the window
                                // allowed to close.
                                transaction.Commit();
                                isSave = true;
                            }
                            catch (Exception ex)
                            {
                                // db is shared for the window's whole life. Detaching the header,
                                // period and detail entries stops a later save attempt from
                                // retrying them.
                                foreach (var entry in db.ChangeTracker.Entries().Where(e => e.Entity is FormsSZV_STAJ_2023 || e.Entity is FormsSZV_STAJ_2023_StajOsn || e.Entity is FormsSZV_STAJ_2023_StajLgot).ToList())
                                {
                                    entry.State = EntityState.Detached;
                                }
                                // Resetting the ID makes the next attempt insert the header as a
                                // new row again.
                                SZV_STAJ.ID = 0;
                                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name +"_"+ ex.Message);
                                // The inner exception's message is shown when there is one,
                                // because it usually carries the database error.
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok");

                            }
                            // Disposing a transaction that was never committed rolls back
                            // everything saved through it.
                            transaction.Dispose();

                            if (isSave)
                            {
                                CloseAction();
                            }
                            break;

                        //Если редактируем заявку
                        case "edit":
                            // A new context is used for the edit. Only rows loaded through db1 are
                            // changed, and the entities held by db are left as they are.
                            using (var db1 = new pu6Entities())
                            {
                                //Выборка формы для редактирования
                                var szvstaj = db1.FormsSZV_STAJ_2023.FirstOrDefault(x => x.ID == SZV_STAJ.ID);
                                #region Обновление формы
                                try
                                {
                                    //Заполняем данные из Окна формы для редактирования 
                                    szvstaj.Year = SZV_STAJ.Year;
                                    szvstaj.StaffID = SZV_STAJ.StaffID;
                                    szvstaj.Code = SZV_STAJ.Code;
                                    szvstaj.YearKor = SZV_STAJ.YearKor;

                                    // Marking the whole entity Modified makes SaveChanges write
                                    // every column of the header, not just the changed ones.
                                    db1.Entry(szvstaj).State = EntityState.Modified;
                                    // The header is committed on its own before the period sync. A
                                    // failure in the sync below therefore leaves this change
                                    // stored and shows its own message.
                                    db1.SaveChanges();
                                    isSave = true;
                                }
                                catch (Exception ex)
                                {
                                    log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных Формы ЕФС-1 произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok");

                                }
                                #endregion

                                #region Обновление стажа

                                //Фун-ции удаления, добавления, обновление данных о СТАЖЕ 
                                if (isSave)
                                {
                                    isSave = false;
                                    try
                                    {
                                        // These property-name lists for both entity types are
                                        // passed to CloneScalars and MarkIfEdited below.
                                        string[] scalarProperties = EntityReflectionSync.Names(typeof(FormsSZV_STAJ_2023_StajOsn));
                                        string[] logScalarProperties = EntityReflectionSync.Names(typeof(FormsSZV_STAJ_2023_StajLgot)); 

                                        //Выборка стажа для редактирования
             
                                        var osnStajList = (from x in db1.FormsSZV_STAJ_2023_StajOsn.Include(x => x.FormsSZV_STAJ_2023_StajLgot)
                                                           where x.FormsSZV_STAJ_2023_ID == szvstaj.ID
                                                           select x).ToList();

                                        //ID записей стажа из формы
                                        var t = StajOsn_List.Select(x => x.ID);

                                        //Выбираем записи, которых нет в таблице 
                                        var list_for_del = osnStajList.Where(x => !t.Contains(x.ID)).ToList();                      

                                        //Если записи отсутсвуют, то удаляем, а если есть доп, то удаляем доп.свед.
                                        foreach (var item in list_for_del)
                                        {
                                            if (item.FormsSZV_STAJ_2023_StajLgot.Any())
                                            {
                                                var lgot = item.FormsSZV_STAJ_2023_StajLgot.Select(x => x.ID).ToList();
                                                foreach (long stl in lgot)
                                                {
                                                    var lgot_del = db1.FormsSZV_STAJ_2023_StajLgot.Where(x => x.ID == stl).FirstOrDefault();
                                                    if (lgot_del != null) { db1.FormsSZV_STAJ_2023_StajLgot.Remove(lgot_del); }
                                                }
                                            }
                                            db1.FormsSZV_STAJ_2023_StajOsn.Remove(item);
                                        }

                                        // Removals are not yet saved, so a new query would still
                                        // return the deleted periods. The re-query excludes their
                                        // IDs so the loop below does not treat them as existing.
                                        if(list_for_del.Count > 0)
                                        {
                                            osnStajList = (from x in db1.FormsSZV_STAJ_2023_StajOsn.Include(x => x.FormsSZV_STAJ_2023_StajLgot)
                                                           where x.FormsSZV_STAJ_2023_ID == szvstaj.ID && !list_for_del.Select(y => y.ID).Contains(x.ID)
                                                           select x).ToList();
                                        }

                                        // Traced per item: a stored period sets isLgotCreate to
                                        // false and ends with isOsnEdit true. Any other item
                                        // reaches the create block with both flags true. The
                                        // create block therefore runs only for periods not found
                                        // among the stored rows.
                                        bool isOsnEdit = true;
                                        //Прооверяем и обновляем данные или создаем новые записи  
                                        foreach (var item in StajOsn_List)
                                        {
                                            bool isLgotCreate = true;
                                            //Если запись существует, то делаем проверку колво доп.записей, отсутсвующих записей удаляем, остальные обновляем
                                            if (item.ID != 0 && (osnStajList.Any(x => x.ID == item.ID)))
                                            {
                                                isOsnEdit = false;
                                                // The stored detail rows of this period, loaded
                                                // straight from the table.
                                                var osnStaj_Lgot_list = (from x in db1.FormsSZV_STAJ_2023_StajLgot
                                                                         where x.FormsSZV_STAJ_2023_StajOsn_ID == item.ID
                                                                         select x).ToList();

                                                var t_lgot = item.FormsSZV_STAJ_2023_StajLgot.Select(x => x.ID);

                                                //Выбираем записи, которых нет в БД
                                                var list_for_del_lgot = osnStaj_Lgot_list.Where(x => !t_lgot.Contains(x.ID)).ToList();

                                                //Удаляем записи
                                                foreach (var item_lgot in list_for_del_lgot)
                                                {
                                                    db1.FormsSZV_STAJ_2023_StajLgot.Remove(item_lgot);
                                                }

                                                // Same reason as for periods: the deletes are
                                                // unsaved, so the re-query filters their IDs out.
                                                if(list_for_del_lgot.Count > 0)
                                                {
                                                    osnStaj_Lgot_list = (from x in db1.FormsSZV_STAJ_2023_StajLgot
                                                                         where x.FormsSZV_STAJ_2023_StajOsn_ID == item.ID && !list_for_del_lgot.Select(y => y.ID).Contains(x.ID)
                                                                         select x).ToList();
                                                }

                                                //Проверяем таблицы и СОЗДАЕМ новые записи или ОБНОВЛЯЕМ
                                                foreach (var item_lgot in item.FormsSZV_STAJ_2023_StajLgot)
                                                {
                                                    if (item_lgot.ID != 0 && osnStaj_Lgot_list.Any(x => x.ID == item_lgot.ID))
                                                    {
                                                        // Single throws if the ID is not found exactly once.
                                                        // The Any check just before makes it exist.
                                                        var id = osnStaj_Lgot_list.Single(x => x.ID == item_lgot.ID);
                                                        EntityReflectionSync.MarkIfEdited(db1, id, item_lgot, logScalarProperties, nameof(FormsSZV_STAJ_2023_StajLgot.FormsSZV_STAJ_2023_StajOsn_ID));
                                                    }
                                                    else
                                                    {
                                                        // The parent key is written on the in-memory row
                                                        // before it is cloned. The row keeps that ID after
                                                        // the save.
                                                        item_lgot.FormsSZV_STAJ_2023_StajOsn_ID = item.ID;
                                                        db1.FormsSZV_STAJ_2023_StajLgot.Add(EntityReflectionSync.CloneScalars<FormsSZV_STAJ_2023_StajLgot>(item_lgot, logScalarProperties));
                                                    }
                                                }
                                                isLgotCreate = false;
                                                if (!isLgotCreate)
                                                {
                                                    isOsnEdit = true;
                                                    var id = osnStajList.Single(x => x.ID == item.ID);
                                                    // The stored period is passed to MarkIfEdited
                                                    // together with the in-memory one, the period
                                                    // property names and the name of its parent key.
                                                    EntityReflectionSync.MarkIfEdited(db1, id, item, scalarProperties, nameof(FormsSZV_STAJ_2023_StajOsn.FormsSZV_STAJ_2023_ID));
                                           
                                                }
                                            }

                                            //Если запись НЕ существует, то создаем её , вместе с доп.свед.
                                            if (isOsnEdit && isLgotCreate)
                                            {
                                                // The parent key is written onto the in-memory
                                                // period before it is cloned.
                                                item.FormsSZV_STAJ_2023_ID = szvstaj.ID;
                                                var newrecord = EntityReflectionSync.CloneScalars<FormsSZV_STAJ_2023_StajOsn>(item, scalarProperties);
                                                db1.FormsSZV_STAJ_2023_StajOsn.Add(newrecord);
                                                // Saved at once so newrecord.ID exists before its
                                                // detail rows are created.
                                                db1.SaveChanges();
                                        
                                                foreach (var item_lgot in item.FormsSZV_STAJ_2023_StajLgot)
                                                {
                                                    item_lgot.FormsSZV_STAJ_2023_StajOsn_ID = newrecord.ID;
                                                    db1.FormsSZV_STAJ_2023_StajLgot.Add(EntityReflectionSync.CloneScalars<FormsSZV_STAJ_2023_StajLgot>(item_lgot, logScalarProperties));
                                                }
                                            }
                                        }
                                        #endregion
                                        // Writes all queued deletions, updates and new detail rows
                                        // in one call.
                                        db1.SaveChanges();
                                        isSave = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных стажа произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok");

                                    }
                                }
                            }

                            // The window closes only when both the header update and the period
                            // sync succeeded.
                            if (isSave)
                            {
                                CloseAction();
                            }   
                            break;
                    }




                }
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion


        #region
        /// <summary>
        /// Callback given to the period dialog in edit mode. It writes the dialog's Number and
        /// dates back onto the matching period in StajOsn_List and rebuilds the grid. It then
        /// reselects the same period at its new position and the previous detail row.
        /// </summary>
        public void StajEdit()
        {
            try
            {
                // The caller clears isSaveBtn before opening the dialog, so nothing happens unless
                // it was set to true again after the dialog closed.
                if (!FormsOptions.isSaveBtn)
                {
                    return;
                }

                //Сохранение ID выбранной записи и ID Доп свед
                int current_Id_osn = SelectedAdd_Index;
                int current_Id_dop = StajGrid_Ind ; //Индекс выбранной записи из доп свед


                //Получение данных от StajOsnFrmViewModelModel.cs
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList();           
                // The period is found by the dialog's EditIndex. ElementAtOrDefault returns null
                // for -1 or any out-of-range index, and the period is then looked up by Number
                // instead.
                FormsSZV_STAJ_2023_StajOsn staj = StajOsn_List.ElementAtOrDefault(StajOsnFrmViewModelModel.EditIndex) ?? StajOsn_List.FirstOrDefault(x => x.Number == StajOsnFrmViewModelModel.Number);
                if (staj != null)
                {
                    // The period is changed only when both dates came back. Dates are truncated to
                    // midnight.
                    if (StajOsnFrmViewModelModel.DateBegin != null && StajOsnFrmViewModelModel.DateEnd != null)
                    {
                        staj.Number = StajOsnFrmViewModelModel.Number;
                        staj.DateBegin = StajOsnFrmViewModelModel.DateBegin.Value.Date;
                        staj.DateEnd = StajOsnFrmViewModelModel.DateEnd.Value.Date;
                    }
                }

                //Обновление таблицы с данными стажа
                AddStajGrid_upd();

                //После добаления , сохранения или удаления еще раз определяем INDEX новой записи 
                var newIndex = staj != null ? StajOsn_List.IndexOf(staj) : current_Id_osn;
                // IndexOf follows the edited object to its new sorted position. For example,
                // renumbering the period at index 0 from 1 to 5 with others numbered 2 to 4 moves
                // it to index 3. If no period was found, the old index is kept.
                if (newIndex < 0) newIndex = 0;                

                // Queued so the selection is applied after the period grid has taken the rebuilt
                // rows.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    //Выбираем строку, добавленную выше по номеру Number. По сути это добавленная запись.
                    if (AddStaj.Count() > 0)
                    {
                        // Clamps the index to the last row in case the list is shorter than the
                        // saved index.
                        if (newIndex >= AddStaj.Count) newIndex = AddStaj.Count - 1;
                        SelectedAdd_Index = newIndex;
                        SelectedAddStaj = AddStaj[newIndex];

                        //Прокрутка до выбранной строки в основной таблице
                        grid?.ScrollIntoView(SelectedAddStaj, null);

                        //После добавления, сохранения или удаления записей , выбираем строку, которая была выбрана до запуска этог окна
                        if (StajGrid_Col.Count() > 0)
                        {
                            // Falls back to the first detail row when the saved index does not fit
                            // the rebuilt detail grid.
                            if (current_Id_dop < 0 || current_Id_dop >= StajGrid_Col.Count) current_Id_dop = 0;

                            StajGrid_Ind = current_Id_dop;
                            StajGrid_ColSelected = StajGrid_Col[StajGrid_Ind];

                            //Прокрутка до выбранной строки в доп таблице
                            grid2?.ScrollIntoView(StajGrid_ColSelected, null);
                        }
                    }
                }, DispatcherPriority.Normal);
                // Clears the flag so the next dialog starts from false.
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name +"_"+ex.Message);
            }
        }

        //Кнопка Редактировать Основные свед. по стажу
        public void osnEdit_Click()
        {
            try
            {
                // Sorting keeps SelectedAdd_Index pointing at the same period the grid shows.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                // AddStaj and StajOsn_List have the same length after any rebuild. The bounds
                // check guards the indexing below.
                if (AddStaj.Count != 0 && SelectedAdd_Index >= 0 && SelectedAdd_Index < StajOsn_List.Count)
                {
                    // Action "edit" and a cleared isSaveBtn are static state the period dialog
                    // works from.
                    FormsOptions.Action = "edit";
                    FormsOptions.isSaveBtn = false;
                    FormsOptions.isControl = Control;

                    //Получаем данные для ограничений в окне "Д_В.cs"
                    if (SelectedAdd_Index == 0)
                    {
                        // The first period has no predecessor, so no date limits are passed.
                        FormsOptions.LastDate = null;
                        FormsOptions.DateBegin = null;
                    }
                    else
                    {
                        // For any other row, the dates of the period just above it, in Number
                        // order, are passed as limits.
                        var prev = StajOsn_List[SelectedAdd_Index - 1];
                        FormsOptions.LastDate = prev.DateEnd.Date;
                        FormsOptions.DateBegin = prev.DateBegin.Date;
                    }

                    //Передача данных в окно  "Д_В.cs"
                    FormsSZV_STAJ_2023_StajOsn selected = StajOsn_List[SelectedAdd_Index];
                    // The dialog gets its own list, although it holds the same period objects.
                    StajOsnFrmViewModelModel.ExistingPeriods = StajOsn_List.ToList();
                    StajOsnFrmViewModelModel.EditIndex = SelectedAdd_Index;
                    // A period without a Number is given its position plus one. For example, index
                    // 2 becomes 3.
                    StajOsnFrmViewModelModel.Number = selected.Number ?? (SelectedAdd_Index + 1);
                    StajOsnFrmViewModelModel.DateBegin = selected.DateBegin;
                    StajOsnFrmViewModelModel.DateEnd = selected.DateEnd;

                    // StajEdit is handed to the dialog service as the callback for this dialog.
                    _dialogService.ShowDialog_StajOsnFrm(_mainWindow, StajEdit);
                }
                else { _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для редактирования!", "Ok"); }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

            }
        }

        //Кнопка Удалить Основные свед. по стажу
        private void osnDel_Click()
        {
            try
            {
                // Sorted so the grid's selected index maps to the same period in StajOsn_List.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                if (AddStaj.Count != 0)
                {
                    //Проверка на: есть ли данные для выбранной строки, если есть, то удаляем
                    int index = SelectedAdd_Index;
                    // Removing a period also drops its detail rows, since they live in its
                    // collection. The remaining periods keep their Numbers, so gaps can appear
                    // until Auto_Click renumbers them.
                    if (index >= 0 && index < StajOsn_List.Count)
                    {
                        this.StajOsn_List.RemoveAt(index);


                        AddStajGrid_upd();
                        // Clears the detail grid at once. It is refilled when the queued block
                        // reassigns SelectedAddStaj.
                        StajGrid_Col.Clear();

                        //После удаления метим, с данными в котором была нажата кнопка "Удалить"
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (AddStaj.Count() > 0)
                            {
                                // Selects the row above the deleted one. For example, deleting
                                // index 2 of four selects index 1, and deleting index 0 keeps
                                // index 0.
                                SelectedAdd_Index = index - 1;
                                if (SelectedAdd_Index < 0) { SelectedAdd_Index = 0; }
                                if (SelectedAdd_Index >= AddStaj.Count) { SelectedAdd_Index = AddStaj.Count() - 1; }
                                SelectedAddStaj = AddStaj[SelectedAdd_Index];
                                grid?.ScrollIntoView(SelectedAddStaj, null);
                            }
                        }, DispatcherPriority.Normal);

                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите запись для удаления", "Ok");
                    }


                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для удаления!", "Ok");
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        //Перемещение вверх список
        private void MoveUp_Click()
        {
            try
            {
                // Sorted so index refers to the row the user sees.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                int index = SelectedAdd_Index;
                // The first row cannot move up, so index must be at least 1.
                if (index > 0 && index < StajOsn_List.Count)
                {
                    // A null Number counts as its position plus one, so the arithmetic below works
                    // on unnumbered rows too.
                    long current = StajOsn_List[index - 1].Number ?? index;
                    long next = StajOsn_List[index].Number ?? (index + 1);

                    // The selected row takes the number one below its own.
                    StajOsn_List[index].Number = next - 1;

                    // The two rows swap only when their numbers are adjacent. With 1,2,3 and index
                    // 2, the rows become 1,3,2 and the selection follows to index 1. With 1,4 and
                    // index 1, the row becomes 3, the order stays and index stays 1.
                    if (current == (next - 1))
                    {
                        StajOsn_List[index - 1].Number = current + 1;
                        index--;
                    }

                    AddStajGrid_upd();

                    // Queued so the selection applies to the rebuilt and re-sorted grid.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (AddStaj.Count() > 0)
                        {
                            if (index >= 0 && index < AddStaj.Count)
                            {
                                SelectedAdd_Index = index;
                                SelectedAddStaj = AddStaj[index];
                                grid?.ScrollIntoView(SelectedAddStaj, null);
                            }
                        }
                    }, DispatcherPriority.Normal);

                }
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the period grid and logs any error.
        /// </summary>
        private void SortCollection()
        {
            try
            {
                AddStajGrid_upd();
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        //Перемещение вниз список
        private void MoveDown_Click()
        {
            try
            {
                // Sorted so index refers to the row the user sees.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                int index = SelectedAdd_Index;
                // The last row cannot move down, so index must be below Count - 1.
                if (index >= 0 && index < StajOsn_List.Count - 1)
                {
                    // A null Number counts as its position plus one.
                    long current = StajOsn_List[index].Number ?? index + 1; 
                    long next = StajOsn_List[index + 1].Number ?? (index + 2);

                    // The selected row takes the number one above its own.
                    StajOsn_List[index].Number = current + 1; 

                    // The two rows swap only when their numbers are adjacent. With 1,2,3 and index
                    // 0, the rows become 2,1 and the selection moves to index 1. With 1,4 and
                    // index 0, the row becomes 2, the order stays and index stays 0.
                    if (next - current == 1)
                    {
                        StajOsn_List[index + 1].Number = next - 1;
                        index++;
                    }

                    AddStajGrid_upd();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (AddStaj.Count() > 0)
                        {
                            if (index >= 0 && index < AddStaj.Count)
                            {
                                SelectedAdd_Index = index;
                                SelectedAddStaj = AddStaj[index];
                                grid?.ScrollIntoView(SelectedAddStaj, null);
                            }
                        }
                    }, DispatcherPriority.Normal);

                }
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        //Кнопка Авто-порядок
        private void moveStajAUTO_Click()
        {
            Auto_Click();
        }
        /// <summary>
        /// Renumbers all periods by date.
        /// </summary>
        private void Auto_Click()
        {
            try
            {
                // An empty list is left as it is, and nothing is selected.
                if (StajOsn_List.Count == 0) { return; }

                // Orders by start date, then end date, and assigns Numbers 1..n in that order,
                // replacing any gaps or duplicates.
                StajOsn_List = StajOsn_List.OrderBy(x => x.DateBegin).ThenBy(x => x.DateEnd).ToList();
                int count = 1;
                foreach (var item in StajOsn_List)
                {
                    item.Number = count;
                    count++;
                }

                AddStajGrid_upd();

                // Queued so the first row is selected after the grid has taken the renumbered
                // rows.
                Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        //Прокрутка до 1 строки 
                        if (AddStaj.Count() > 0)
                        {
                            SelectedAdd_Index = 0;
                            SelectedAddStaj = AddStaj[0];
                            grid?.ScrollIntoView(SelectedAddStaj, null);
                        }
                    }
                    , DispatcherPriority.Normal);



            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }



        #endregion


        #region
        /// <summary>
        /// Resets every field of the static detail model to 0 or null. It is called after a detail
        /// row was taken from FormsStaj_Stat.
        /// </summary>
        public void Clear_FormsSZV_STAJ_2023_StajLgotModel()
        {
            FormsSZV_STAJ_2023_StajLgotModel.ID = 0;
            FormsSZV_STAJ_2023_StajLgotModel.FormsSZV_STAJ_2023_StajOsn_ID = 0;
            FormsSZV_STAJ_2023_StajLgotModel.Number = null;
            FormsSZV_STAJ_2023_StajLgotModel.TerrUslID = null;
            FormsSZV_STAJ_2023_StajLgotModel.TerrUslKoef = null;
            FormsSZV_STAJ_2023_StajLgotModel.TerrUslStavka = null;

            FormsSZV_STAJ_2023_StajLgotModel.IschislStrahStajOsnID = null;
            FormsSZV_STAJ_2023_StajLgotModel.Osn1Param = null;
            FormsSZV_STAJ_2023_StajLgotModel.Osn2Param = null;
            FormsSZV_STAJ_2023_StajLgotModel.IschislStrahStajDopID = null;
            FormsSZV_STAJ_2023_StajLgotModel.OsobUslTrudaID = null;
            FormsSZV_STAJ_2023_StajLgotModel.KodVred_OsnID = null;
            FormsSZV_STAJ_2023_StajLgotModel.KodVred_DopID = null;
            FormsSZV_STAJ_2023_StajLgotModel.UslDosrNaznID = null;
            FormsSZV_STAJ_2023_StajLgotModel.UslDosrNazn1Param = null;
            FormsSZV_STAJ_2023_StajLgotModel.UslDosrNazn2Param = null;
            FormsSZV_STAJ_2023_StajLgotModel.UslDosrNaznStavka = null;
            FormsSZV_STAJ_2023_StajLgotModel.WorkplaceNumber = null;
            FormsSZV_STAJ_2023_StajLgotModel.SpecOcenkaUslTrudaID = null;
        }
        /// <summary>
        /// Callback for the detail dialog in add mode. It attaches the detail row returned in
        /// FormsStaj_Stat.Lgot to the selected period, then refreshes the detail grid and clears
        /// the static holders.
        /// </summary>
        public void After_dopAdd_Click()
        {
            try
            {
                // The caller clears isSaveBtn before opening the dialog, so nothing happens unless
                // it was set again after the dialog closed.
                if (FormsOptions.isSaveBtn)
                {
                    //Получаем ID выделенной записи
                    StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList();
                    int osnIndex = SelectedAdd_Index;


                    // Only the last entry of FormsStaj_Stat.Lgot is attached. Nothing is added
                    // when the list is empty or the selected index is out of range.
                    if (osnIndex >= 0 && osnIndex < StajOsn_List.Count && FormsStaj_Stat.Lgot.Count > 0)
                    {
                            StajOsn_List[osnIndex].FormsSZV_STAJ_2023_StajLgot.Add(FormsStaj_Stat.Lgot.Last());
                    }



                    // Rebuilds the detail grid from the selected period's Number.
                    Update_Table2();
                    FormsOptions.isSaveBtn = false;
                    // Clears the shared list and model so the next dialog starts empty.
                    FormsStaj_Stat.Lgot.Clear();
                    Clear_FormsSZV_STAJ_2023_StajLgotModel();

                    //После добавления метим на добавленную строку
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (StajGrid_Col.Count() > 0)
                        {
                            // Selects the last detail row, which is the one with the highest
                            // Number, since the grid is sorted by Number.
                            StajGrid_ColSelected = StajGrid_Col.Last();
                            StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_ColSelected);

                            //Прокрутка до новой строки
                            grid2?.ScrollIntoView(StajGrid_ColSelected, null);
                        }
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        //Кнопка Добавить Доп свед. по стажу
        public void dopAdd_Click()
        {
            try
            {
                // Sorted so SelectedAdd_Index points at the period shown as selected.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                if (AddStaj.Count == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Отсутствуют основные записи о стаже!", "Ok");
                    return;
                }

                // A period must be selected, and its index must exist in StajOsn_List.
                if (SelectedAddStaj != null && SelectedAdd_Index >= 0 && SelectedAdd_Index < StajOsn_List.Count)
                {
                    FormsOptions.Action = "add";
                    FormsOptions.isSaveBtn = false;
                    // RowIndex passes the owning period's position through static state.
                    FormsOptions.RowIndex = SelectedAdd_Index;
                    FormsStaj_Stat.Lgot.Clear();

                    // The dialog gets no existing detail row (null), the period list, the period
                    // index and 0, with After_dopAdd_Click as its callback.
                    _dialogService.ShowDialog_StajLgotFrm(_mainWindow, After_dopAdd_Click, null, StajOsn_List, SelectedAdd_Index, 0);

                }
                else { _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо выбрать запись о стаже", "Ok"); }

            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Callback for the detail dialog in edit mode. lgotRecord is the object already held in
        /// the period's collection, so copying into it changes the in-memory data that Save later
        /// writes.
        /// </summary>
        public void After_dopEdit_Click(FormsSZV_STAJ_2023_StajLgot lgotRecord)
        {
            // Read before the try so the queued block can restore the same detail row after the
            // rebuild.
            int selectedRowIndex = 0;
            selectedRowIndex = StajGrid_Ind;

            try
            {
                if (FormsOptions.isSaveBtn)
                {

                    // Nothing is copied when the dialog returned no row or no record was given.
                    if (FormsStaj_Stat.Lgot.Count > 0 && lgotRecord != null)
                    {
                        var updatedData = FormsStaj_Stat.Lgot[0];

                        // When the dialog returned the same object, it was edited in place and
                        // there is nothing to copy. ID and parent key are never copied, so the row
                        // keeps its identity for the edit-mode sync.
                        if (lgotRecord != updatedData)
                        {
                            lgotRecord.Number = updatedData.Number;
                            lgotRecord.TerrUslID = updatedData.TerrUslID;
                            lgotRecord.TerrUslKoef = updatedData.TerrUslKoef;
                            lgotRecord.TerrUslStavka = updatedData.TerrUslStavka;
                            lgotRecord.IschislStrahStajOsnID = updatedData.IschislStrahStajOsnID;
                            lgotRecord.Osn1Param = updatedData.Osn1Param;
                            lgotRecord.Osn2Param = updatedData.Osn2Param;
                            lgotRecord.IschislStrahStajDopID = updatedData.IschislStrahStajDopID;
                            lgotRecord.OsobUslTrudaID = updatedData.OsobUslTrudaID;
                            lgotRecord.KodVred_OsnID = updatedData.KodVred_OsnID;
                            lgotRecord.KodVred_DopID = updatedData.KodVred_DopID;
                            lgotRecord.UslDosrNaznID = updatedData.UslDosrNaznID;
                            lgotRecord.UslDosrNazn1Param = updatedData.UslDosrNazn1Param;
                            lgotRecord.UslDosrNazn2Param = updatedData.UslDosrNazn2Param;
                            lgotRecord.UslDosrNaznStavka = updatedData.UslDosrNaznStavka;
                            lgotRecord.WorkplaceNumber = updatedData.WorkplaceNumber;
                            lgotRecord.SpecOcenkaUslTrudaID = updatedData.SpecOcenkaUslTrudaID;
                        }
                    }
                    // The grid is rebuilt even when nothing was copied.
                    Update_Table2();
                    FormsOptions.isSaveBtn = false;
                    FormsStaj_Stat.Lgot.Clear();

                    Dispatcher.UIThread.InvokeAsync(() =>
                   {
                       //После обновления выделяем выбранную строку в доп свед в случае если данные изменились и были обновлены. Сделано для корректной работы ScrollIntoView
                       if (StajGrid_Col.Count() > 0)
                       {
                           // Clamps the saved index to the rebuilt grid, for example when the row
                           // count dropped.
                           if (selectedRowIndex < 0) selectedRowIndex = 0;
                           if (selectedRowIndex >= StajGrid_Col.Count) selectedRowIndex = StajGrid_Col.Count() - 1;

                           StajGrid_Ind = selectedRowIndex;
                           StajGrid_ColSelected = StajGrid_Col[StajGrid_Ind];

                           //Прокрутка таблицы до выбранной строки в доп свед
                           grid2?.ScrollIntoView(StajGrid_ColSelected, null);


                       }
                   }
                   , DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }



        //Кнопка Изменить Доп свед. по стажу
        public void dopEdit_Click()
        {
            try
            {
                // Sorted so SelectedAdd_Index maps to the period shown as selected.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка

                //Передать данные для проверки
                if (AddStaj.Count == 0 || SelectedAdd_Index < 0 || SelectedAdd_Index >= StajOsn_List.Count)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Отсутствуют основные записи о стаже!", "Ok");
                    return;
                }

                //Сохранение индексов 
                int current_Id_osn = SelectedAdd_Index;
                int osnIndex = current_Id_osn;
                var allLgot = StajOsn_List[current_Id_osn].FormsSZV_STAJ_2023_StajLgot.OrderBy(x => x.Number).ToList();
                int selectedRowIndex = StajGrid_Ind;
                if (selectedRowIndex < 0 || selectedRowIndex >= allLgot.Count)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для редактирования!", "Ok");
                    return;
                }

                FormsOptions.Action = "edit";
                FormsOptions.isSaveBtn = false;
                FormsOptions.RowIndex = osnIndex;
                // Clears the shared list the dialog fills with its result.
                FormsStaj_Stat.Lgot.Clear();

                // The same object from the period's collection is passed to both the dialog and
                // the callback.
                FormsSZV_STAJ_2023_StajLgot item = allLgot[selectedRowIndex];


                // The lambda captures item, so After_dopEdit_Click gets the row that was selected
                // when the dialog opened.
                _dialogService.ShowDialog_StajLgotFrm(_mainWindow, () => After_dopEdit_Click(item), item, StajOsn_List, osnIndex, selectedRowIndex);

            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name +"_"+ ex.Message);

            }
        }



        //Кнопка Удалить Доп свед. по стажу
        private void dopDel_Click()
        {
            try
            {
                // Sorted so SelectedAdd_Index maps to the period shown as selected.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                //Проверка на: есть ли данные для удаления в таблице, и не равен ли выделенный индекс -1, если да, то удаляем
                if (StajGrid_Col.Any() && SelectedAdd_Index >= 0 && SelectedAdd_Index < StajOsn_List.Count)
                {
                    int selectedRowIndex = StajGrid_Ind;
                    // Same Number ordering as the detail grid, so StajGrid_Ind finds the displayed
                    // row.
                    var allLgot = StajOsn_List[SelectedAdd_Index].FormsSZV_STAJ_2023_StajLgot.OrderBy(x => x.Number).ToList();
                    if (selectedRowIndex >= 0 && selectedRowIndex < allLgot.Count)
                    {
                        var del = allLgot[selectedRowIndex];
                        // Removes by reference from the period's own collection. A row that
                        // already exists in the database is then deleted by the edit-mode sync on
                        // save.
                        StajOsn_List[SelectedAdd_Index].FormsSZV_STAJ_2023_StajLgot.Remove(del);
                        Update_Table2();
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (StajGrid_Col.Count() > 0)
                            {
                                // Selects the row above the deleted one, clamped into 0..Count-1.
                                StajGrid_Ind = selectedRowIndex - 1;
                                if (StajGrid_Ind < 0) { StajGrid_Ind = 0; }
                                if (StajGrid_Ind >= StajGrid_Col.Count) { StajGrid_Ind = StajGrid_Col.Count() - 1; }
                                StajGrid_ColSelected = StajGrid_Col[StajGrid_Ind];

                                //Прокрутка таблицы до выбранной строки в доп свед
                                grid2?.ScrollIntoView(StajGrid_ColSelected, null);

                            }
                        }
                        , DispatcherPriority.Normal);
                    }
                }
                else { _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для удаления!", "Ok"); }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        /// <summary>
        /// Заполнение таблицы доп. свед. стажа для выбранной основной записи
        /// </summary>
        private void Update_Table2()
        {
            // Rebuilds the detail grid for the selected period. Each row shows the detail data
            // with reference IDs turned into codes through separate db queries.
            try
            {
                // Cleared first, so an error or an empty selection leaves the grid empty.
                StajGrid_Col.Clear();

                //Заполняем данные в доп таблицу по выриантам: если данных нет, то отображать не нужно

                if (SelectedAddStaj == null) return;
                    // The owning period is found by Number, not by reference, because
                    // SelectedAddStaj is a display copy. A null Number becomes 0.
                    long num_osn = Convert.ToInt64(SelectedAddStaj.Number);
                    //Формируем Список данных о стаже из Окна "Д_Д" в доп свед
                    List<FormsSZV_STAJ_2023_StajLgot> lgot_staj = StajOsn_List.Single(x => x.Number == num_osn).FormsSZV_STAJ_2023_StajLgot.OrderBy(x => x.Number).ToList();
                    if (lgot_staj.Count() > 0)
                    {
                        foreach (var item in lgot_staj)
                        {
                            // Only a non-zero, non-null ID is looked up. Otherwise the code part
                            // is an empty string.
                            string ischislstajDop = item.IschislStrahStajDopID != 0 && item.IschislStrahStajDopID != null ? db.IschislStrahStajDop.Where(x => x.ID == item.IschislStrahStajDopID).FirstOrDefault().Code : "";
                            string osn1 = item.Osn1Param == null ? "0" : item.Osn1Param.Value.ToString();
                            string osn2 = item.Osn2Param == null ? "0" : item.Osn2Param.Value.ToString();
                            // Null parameters show as "0". For example, Osn1Param 12, Osn2Param
                            // null and code X give "[12][0][X]".
                            ischislstajDop = $"[{osn1}][{osn2}][{ischislstajDop}]";
                            string udn1 = item.UslDosrNazn1Param == null ? "0" : item.UslDosrNazn1Param.Value.ToString();
                            string udn2 = item.UslDosrNazn2Param == null ? "0" : item.UslDosrNazn2Param.Value.ToString();
                            // A null rate shows as "0.00". With both parameters null as well, the
                            // column reads "[0][0][0.00]".
                            string udnStavka = item.UslDosrNaznStavka == null ? "0.00" : item.UslDosrNaznStavka.Value.ToString();

                            string uslDosrNaznDop = $"[{udn1}][{udn2}][{udnStavka}]";

                            // Each code column is a FirstOrDefault over the code; a missing ID
                            // gives null and an empty cell.
                            StajGrid_Col.Add(new StajGrid_ColClass
                            {
                                ID = item.ID,
                                Number = item.Number,
                                TerrUslCode_string = db.TerrUsl.Where(x => x.ID == item.TerrUslID).Select(x => x.Code).FirstOrDefault(),
                                TerrUslKoef = item.TerrUslKoef,
                                TerrUslStavka = item.TerrUslStavka,
                                KodVred = db.KodVred_2.Where(x => x.ID == item.KodVred_OsnID).Select(x => x.Code).FirstOrDefault(),
                                OsobUslCode_string = db.OsobUslTruda.Where(x => x.ID == item.OsobUslTrudaID).Select(x => x.Code).FirstOrDefault(),
                                IschislStrahOsn = item.IschislStrahStajOsnID,
                                IschislStrahDop = ischislstajDop,
                                IschislStrahOsn_string = db.IschislStrahStajOsn.Where(x => x.ID == item.IschislStrahStajOsnID).Select(x => x.Code).FirstOrDefault(),


                                UslDosrNaznOsn_string = db.UslDosrNazn.Where(x => x.ID == item.UslDosrNaznID).Select(x => x.Code).FirstOrDefault(),
                                UslDosrNaznDop = uslDosrNaznDop,
                                soutCode_string = db.SpecOcenkaUslTruda.Where(x => x.ID == item.SpecOcenkaUslTrudaID).Select(x => x.Code).FirstOrDefault(),
                                soutPlace = item.WorkplaceNumber
                            });
                        }
                    }
                
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        //Обновление таблицы с основными свед. по стажу
        public void AddStajGrid_upd()
        {
            try
            {
                // Sorting StajOsn_List here is what keeps its order identical to AddStaj. Every
                // index-based action relies on this. OrderBy is stable, so equal Numbers keep
                // their relative order.
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                AddStaj.Clear();
                foreach (FormsSZV_STAJ_2023_StajOsn itemOsn in StajOsn_List)
                {
                    // New objects are added to the grid, not the list items. Grid edits therefore
                    // never reach StajOsn_List directly.
                    FormsSZV_STAJ_2023_StajOsn row = new FormsSZV_STAJ_2023_StajOsn
                    {
                        ID = itemOsn.ID,
                        Number = itemOsn.Number,
                        DateBegin = itemOsn.DateBegin,
                        DateEnd = itemOsn.DateEnd
                    };
                    AddStaj.Add(row);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion


        #region
        public class AddStajObject
        {
            public long ID { get; set; }
            public long Number { get; set; }
            public DateTime? DateStart { get; set; }
            public DateTime? DateEnd { get; set; }
        }
        /// <summary>
        /// Display row for the detail grid. Update_Table2 fills ID, Number, the coefficient and
        /// rate, the code strings it looks up, and the bracketed composite strings.
        /// </summary>
        public class StajGrid_ColClass
        {
            public long ID { get; set; }

            public long? Number { get; set; }

            public long? TerrUslCode { get; set; }
            public string TerrUslCode_string { get; set; }
            public decimal? TerrUslKoef { get; set; }
            public decimal? TerrUslStavka { get; set; }

            public long? OsobUslCode { get; set; }
            public string OsobUslCode_string { get; set; }

            public string KodVred { get; set; }

            public long? IschislStrahOsn { get; set; }
            public string IschislStrahOsn_string { get; set; }
            public string IschislStrahDop { get; set; }
            public long? UslDosrNaznOsn { get; set; }
            public string UslDosrNaznOsn_string { get; set; }
            public string UslDosrNaznDop { get; set; }

            public long? soutCode { get; set; }
            public string soutCode_string { get; set; }
            public string soutPlace { get; set; }

        }

        //Кнопка добавить - список с датами
        public void StajOsn_List_ADD()
        {
            // Appends a new period built from the dialog result. Its Number is taken from the
            // dialog when positive, otherwise it is the current maximum plus one, or 1 for an
            // empty list. For example, Numbers 1 and 3 with a dialog Number of 0 give 4.
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    // The period is added only when both dates came back. Dates are truncated to
                    // midnight.
                    if (StajOsnFrmViewModelModel.DateBegin != null && StajOsnFrmViewModelModel.DateEnd != null)
                    {
                        long currentNumber;
                        if (StajOsnFrmViewModelModel.Number > 0)
                        {
                            currentNumber = StajOsnFrmViewModelModel.Number;
                        }
                        else if (StajOsn_List.Count > 0)
                        {
                            currentNumber = StajOsn_List.Max(e => e.Number ?? 0) + 1;
                        }
                        else
                        {
                            currentNumber = 1;
                        }

                        FormsSZV_STAJ_2023_StajOsn newRecord = new FormsSZV_STAJ_2023_StajOsn()
                        {
                            Number = currentNumber,
                            DateBegin = StajOsnFrmViewModelModel.DateBegin.Value.Date,
                            DateEnd = StajOsnFrmViewModelModel.DateEnd.Value.Date
                        };
                        StajOsn_List.Add(newRecord);
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Callback for the period dialog in add mode. It adds the period, rebuilds the grid and
        /// moves the selection onto the new row.
        /// </summary>
        public void After_AddStajDate_Click()
        {
            if (FormsOptions.isSaveBtn)
            {
                StajOsn_List_ADD();

                AddStajGrid_upd();

                // Max of nullable Numbers treats null as 0. For example, 1, 2 and 5 give 6.
                CurrentNumber = (int)(StajOsn_List.Count > 0 ? (StajOsn_List.Max(x => x.Number) ?? 0) + 1 : 1);
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    //Переход к выбранной записи при добавлении 
                    if (AddStaj.Count() > 0)
                    {
                        // The row is found by the dialog's Number, with the last row as the
                        // fallback. When the dialog Number was 0 and a new Number was assigned, no
                        // row has 0, so the last row is used; after sorting that is the new
                        // highest-numbered period.
                        var item = AddStaj.FirstOrDefault(x => x.Number == StajOsnFrmViewModelModel.Number) ?? AddStaj.Last();
                        SelectedAddStaj = item;
                        SelectedAdd_Index = AddStaj.IndexOf(SelectedAddStaj);

                        grid?.ScrollIntoView(SelectedAddStaj, null);
                    }
                }, DispatcherPriority.Normal);
                FormsOptions.isSaveBtn = false;
            }
        }

        /// <summary>
        /// Fills the static dialog model with defaults for a new period, then opens the period
        /// dialog.
        /// </summary>
        public void AddStajDate_Click()
        {
            try
            {
                StajOsn_List = StajOsn_List.OrderBy(x => x.Number).ToList(); //сортировка
                // All default dates fall inside the report year from GetReportYear.
                int yearValue = GetReportYear();
                DateTime minDate = new DateTime(yearValue, 1, 1);
                DateTime maxDate = new DateTime(yearValue, 12, 31);

                FormsOptions.Action = "add";
                FormsOptions.isSaveBtn = false;
                FormsOptions.isControl = Control;
                // The first period gets Number 1 and spans the whole report year, from 1 January
                // to 31 December.
                if (StajOsn_List.Count == 0)
                {

                    StajOsnFrmViewModelModel.Number = 1;
                    StajOsnFrmViewModelModel.DateBegin = minDate;
                    StajOsnFrmViewModelModel.DateEnd = maxDate;

                    FormsOptions.LastDate = null;
                    FormsOptions.DateBegin = minDate;
                }
                else
                {
                    // Later periods get the next Number and start the day after the latest end
                    // date among all periods, which need not be the last row.
                    long nextNumber = StajOsn_List.Max(x => x.Number ?? 0) + 1;
                    DateTime lastDateEnd = StajOsn_List.Max(x => x.DateEnd).Date;
                    DateTime nextDateBegin = lastDateEnd.AddDays(1);
                    // The end defaults to 31 December of the report year. When the start already
                    // lies past that date, the end is the day after the start. For example, a
                    // latest end of 30 June gives 1 July to 31 December, while a latest end of 31
                    // December gives 1 and 2 January of the next year.
                    DateTime nextDateEnd = nextDateBegin > maxDate ? nextDateBegin.AddDays(1) : maxDate;

                    StajOsnFrmViewModelModel.Number = nextNumber;
                    StajOsnFrmViewModelModel.DateBegin = nextDateBegin;
                    StajOsnFrmViewModelModel.DateEnd = nextDateEnd;

                    FormsOptions.LastDate = lastDateEnd;
                    FormsOptions.DateBegin = nextDateBegin;
                }

                // EditIndex -1 tells StajEdit-style lookups that there is no existing period at
                // any index.
                StajOsnFrmViewModelModel.ExistingPeriods = StajOsn_List.ToList();
                StajOsnFrmViewModelModel.EditIndex = -1;

                _dialogService.ShowDialog_StajOsnFrm(_mainWindow, After_AddStajDate_Click);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        //кнопка выбрать - список с сотрудниками
        public void SelectCrew_Click()
        {
            // Staff is handed to the dialog service as the callback for the employee dialog.
            _dialogService.ShowDialog_StaffFrm(_mainWindow, Staff);
        }

        //Функция переноса данных о сотруднике из другого окна
        public void Staff()
        {
            // Fills the employee fields and the staff field. Outside edit mode the employee comes
            // from FormsOptions.StaffID; in edit mode it comes from the loaded header's StaffID.
            // Errors are logged and the fields keep their previous values.
            try
            {
                if(action != "edit")
                {
                    long id = FormsOptions.StaffID;
                    // Single throws when no employee has this ID. The catch below then logs it,
                    // and staff stays as it was.
                    Staff st = db.Staff.Single(x => x.ID == id);
                    staff = db.Staff.FirstOrDefault(x => x.ID == id);

                    if (st != null)
                    {
                        FirstName = st.FirstName;
                        MiddleName = st.MiddleName;
                        LastName = st.LastName;
                        // SNILS is built from the insurance number and the control number, or left
                        // empty when there is no insurance number.
                        SNILS = !string.IsNullOrEmpty(st.InsuranceNumber) ? Utils.ParseSNILS(st.InsuranceNumber, (short)st.ControlNumber.Value) : "";
                        TabelNumber = st.TabelNumber.ToString() ?? "";
                    }
                }
                else
                {
                    //Определяем сотрудника по StaffID формы и заполняем форму
                    Staff st = db.Staff.Single(x => x.ID == SZV_STAJ.StaffID);
                    staff = st;

                    if (st != null)
                    {
                        MiddleName = st.MiddleName;
                        FirstName = st.FirstName;
                        LastName = st.LastName;
                        SNILS = !string.IsNullOrEmpty(st.InsuranceNumber) ? Utils.ParseSNILS(st.InsuranceNumber, (short)st.ControlNumber.Value) : "";
                        TabelNumber = st.TabelNumber.ToString() ?? "";
                    }
                }
               
            }
            catch (Exception ex)
            {
                log.LogError(base.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }
        #endregion
        #region

        public string FirstName
        {
            get => _FirstName;
            set
            {
                _FirstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }
        public string SelectCrewColor
        {
            get => _SelectCrewColor;
            set
            {
                _SelectCrewColor = value;
                OnPropertyChanged(nameof(SelectCrewColor));
            }
        }

        public string LastName
        {
            get => _LastName;
            set
            {
                _LastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }
        public string MiddleName
        {
            get => _MiddleName;
            set
            {
                _MiddleName = value;
                OnPropertyChanged(nameof(MiddleName));
            }
        }


        public int TypeOfStaj
        {
            get => _TypeOfStaj;
            set
            {
                _TypeOfStaj = value;
                OnPropertyChanged(nameof(TypeOfStaj));
            }
        }
        public string SNILS
        {
            get => _SNILS;
            set
            {
                _SNILS = value;
                OnPropertyChanged(nameof(SNILS));
            }
        }
        public string TabelNumber
        {
            get => _TabelNumber;
            set
            {
                _TabelNumber = value;
                OnPropertyChanged(nameof(TabelNumber));
            }
        }
        public string Year
        {
            get => _Year;
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        public string YearKor
        {
            get => _YearKor;
            set
            {
                _YearKor = value;
                OnPropertyChanged(nameof(YearKor));
            }
        }
        public bool KorOtm
        {
            get => _KorOtm;
            set
            {
                _KorOtm = value;
                OnPropertyChanged(nameof(KorOtm));
            }
        }
        /// <summary>
        /// Index of the information type. It is stored as Code minus 1.
        /// </summary>
        public int TypeInfo
        {
            get => _TypeInfo;
            set
            {
                _TypeInfo = value++;
                OnPropertyChanged(nameof(TypeInfo));
                // Types 2 and 3 are the two whose saved Code is 3 or 4, and those keep a
                // correction year. KorOtm follows that.
                switch (TypeInfo)
                {
                    case  2: KorOtm = true; break;
                    case  3: KorOtm = true; break;
                    default: KorOtm = false; break;
                }
            }
        }


        /// <summary>
        /// Tracks the period selected in Table1. Each new selection rebuilds the detail grid and
        /// then queues a fix-up of the detail selection.
        /// </summary>
        public FormsSZV_STAJ_2023_StajOsn SelectedAddStaj
        {
            get => _SelectedAddStaj;
            set
            {
                _SelectedAddStaj = value;

                OnPropertyChanged(nameof(SelectedAddStaj));


                //После вывода строчки с основными свед, отображает такую же строчку в гриде с доп вед.
                if (SelectedAddStaj != null)
                {
                    // Receives the same display copy from AddStaj.
                    Current = SelectedAddStaj;                    


                    // Queued, so it runs after Update_Table2 below has already rebuilt
                    // StajGrid_Col in this setter.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        //Если у выбранной стоки нету доп.свед, то индекс выбранной строки ставим на 0
                        if (StajGrid_Col.Count() > 0)
                        {
                            // If the current detail selection is at index 0, the first row is
                            // re-selected. If it is further down, the row at StajGrid_Ind is
                            // re-selected. If it is not in the collection (index -1), the first
                            // row is taken and StajGrid_Ind reset.
                            if (StajGrid_Col.IndexOf(StajGrid_ColSelected) == 0)
                            {
                                StajGrid_ColSelected = StajGrid_Col.First();
                                StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_ColSelected);
                            }

                            else
                            //Если у выбранной строки есть доп.свед, то обновляем данные , а индекс выделения не меняем.
                            if (StajGrid_Col.IndexOf(StajGrid_ColSelected) > 0) { StajGrid_ColSelected = StajGrid_Col[StajGrid_Ind]; }
                            else
                            {
                                StajGrid_ColSelected = StajGrid_Col.First();
                                StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_ColSelected);
                            }
                        }

                    }
                    , DispatcherPriority.Normal);
                }

                // Skipped only when localAction is "edit". In every other case the detail grid
                // follows the selected period at once.
                if (localAction != "edit")
                {
                    Update_Table2();
                }
            }
        }
        public bool dateControlCheckBox
        {
            get => _dateControlCheckBox;
            set
            {
                _dateControlCheckBox = value;
                OnPropertyChanged(nameof(dateControlCheckBox));
            }
        }
        public int SelectedIndex                     
        {
            get => _SelectedIndex;
            set
            {
                _SelectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }
        public int SelectedAdd_Index
        {
            get => _SelectedAdd_Index;
            set
            {
                _SelectedAdd_Index = value;
                OnPropertyChanged(nameof(SelectedAdd_Index));
            }
        }

        public bool Control
        {
            get => _Control;
            set
            {
                _Control = value;
                OnPropertyChanged(nameof(Control));
            }
        }

        public int StajGrid_Ind
        {
            get => _StajGrid_Ind;
            set
            {
                _StajGrid_Ind = value;
                OnPropertyChanged(nameof(StajGrid_Ind));
            }
        }
        public bool StaffBtnenable
        {
            get => _StaffBtnenable;
            set
            {
                _StaffBtnenable = value;
                OnPropertyChanged(nameof(StaffBtnenable));
            }
        }


        #endregion


        #region Проверка на: 
        //Проверка, что выбран сотрудник
        private bool validation()
        {
            // Only checks that an employee is chosen. Dates and period numbers are not checked
            // here.
            bool validation = true;
 

           
            // Shows a message and marks the employee button red. Save_Btn_Click then writes
            // nothing.
            if(staff == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", $"Не указан сотрудник!", "Ok");                
                SelectCrewColor = "Red";
                validation = false;
            }
 
            return validation;
        }
        #endregion

    }
}
