/*
 * Lists the current insurer's SZV-DSO forms and the staff rows attached to the form that is
 * selected. The constructor calls Load, which calls HeaderChange. HeaderChange sets the insurer
 * caption and refills Files. Setting SelectedFile refills Files2, so choosing a form drives the
 * second grid. Most commands open dialogs through the dialog service. They hand over the target ID
 * in the static Transport.ID or FormsOptions.ID, and pass updateTable or updateTable2 as the
 * callback that refreshes the grid afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using System.Text;
using MimeKit;
using System.Reflection;
using MailKit.Net.Smtp;
using MailKit;
using Avalonia.Layout;
using Avalonia.Threading;
using System.Data;
using PU.Models;
using PU.Classes;
using PU.Services;
using DynamicData;
using ReactiveUI;

namespace PU.ViewModels
{
    public class DSO_ListViewModel : ViewModelBase
    {
        /// <summary>
        /// Row of the forms grid; updateTable fills only ID, DateFilling, Assignee, Type and Year,
        /// leaving IsSelected and RowNumber at their defaults.
        /// </summary>
        public class Table1
        {
            //таблица с грдида списка ВСЕХ СЗВ-ДСО
            public bool IsSelected { get; set; }
            public int RowNumber { get; set; }
            public long? ID { get; set; }
            public string DateFilling { get; set; }
            public string Assignee { get; set; }
            public string Type { get; set; }
            public string Year { get; set; }
            
        }
        /// <summary>
        /// Row of the staff grid, built in updateTable2 from a FormsSZV_DSO_Staff record joined
        /// with its Staff record; IsSelected and RowNumber are not set here.
        /// </summary>
        public class Table2
        {
            //таблица с грдида списка сотрудников относящихся к конкретному СЗВ-ДСО
            public bool IsSelected { get; set; }
            public int RowNumber { get; set; }
            public long? ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public string TabelNumber { get; set; }
            public string Sex { get; set; }
            public string Dismissed { get; set; }
            public string DateBirth { get; set; }
            
        }
        private IDialogService _dialogService;
        private Window _mainWindow;
        public ReactiveCommand<Unit, Unit> StaffFrm { get; }
        public ReactiveCommand<Unit, Unit> SaveToDB { get; }
        public ReactiveCommand<Unit, Unit> Add_Open { get; }
        public ReactiveCommand<Unit, Unit> DSO_Open { get; }
        public ReactiveCommand<Unit, Unit> DSO_Del { get; }
        public ReactiveCommand<Unit, Unit> DSO_Edit_Open { get; }
        public ReactiveCommand<Unit, Unit> DSO_Edit_Edit { get; }
        public ReactiveCommand<Unit, Unit> DSO_Edit_Del { get; }
        public ReactiveCommand<Unit, Unit> Create_XML { get; }
        public ReactiveCommand<Unit, Unit> PrintDSO { get; }
        public FormsSZV_DSO_Staff DSO_Staff { get; set; }
        public FormsSZV_DSO DSO { get; set; }
        public long? SZVTD_ID { get; set; }
        public long? EFS_ID { get; set; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }


        int _SelectedFileIndex;
        string _MiddleName;
        int _selecttype;

        /// <summary>
        /// Long-lived context used only by the two delete handlers; the refresh methods open their
        /// own short-lived context under the same name.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        
        string _Tabel;
        
        /// <summary>
        /// Starts as a detached grid and is replaced by the window's DataGrid1 when a window is
        /// given; updateTable uses it only to scroll the restored selection into view.
        /// </summary>
        public DataGrid grid = new DataGrid();

        /// <summary>
        /// Caption shown until HeaderChange replaces it with the text for the chosen insurer.
        /// </summary>
        string _insurerText = "Страхователь не выбран";

        string _FirstName = "";
        string _Name = "";
        string _LastName = "";
        string _SNILS = "";
        string _DATEBIRTH = "";
        bool _isStaffFrm = true;

        private ObservableCollection<Table1> _Files = new ObservableCollection<Table1>(); //СЗВ-ДСО
        /// <summary>
        /// Starts as an empty row whose ID is null, so handlers that check ID do nothing until a
        /// real row is selected.
        /// </summary>
        private Table1 _SelectedFile = new Table1();

        private ObservableCollection<Table2> _Files2 = new ObservableCollection<Table2>(); //сотрудники СЗВ-ДСО
        private Table2 _SelectedFile2 = new Table2();

        /// <summary>
        /// Commands are created before Load, so they exist even if loading fails; any exception is
        /// logged and the half-built view model is still returned.
        /// </summary>
        public DSO_ListViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SplitInsur = ReactiveCommand.Create(SplitInsur_Click);

                Add_Open = ReactiveCommand.Create(Add_Open_Click);
                DSO_Open = ReactiveCommand.Create(DSO_Open_Click);
                DSO_Del = ReactiveCommand.Create(DSO_Del_Click);

                DSO_Edit_Open = ReactiveCommand.Create(DSO_Edit_Open_Click);
                DSO_Edit_Edit = ReactiveCommand.Create(DSO_Edit_Edit_Click);
                DSO_Edit_Del = ReactiveCommand.Create(DSO_Edit_Del_Click);

                Create_XML = ReactiveCommand.Create(Create_XML_Click);
                PrintDSO = ReactiveCommand.Create(PrintDSO_Click);

                
                Load();

                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("DataGrid1");
                }

            }
            catch (Exception err)
            {
                // Log entries take the form ClassName_MethodName_message, and the error is not
                // rethrown.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
            }
        }

        /// <summary>
        /// Passes the selected form's ID through Transport.ID to the XML dialog, with no refresh
        /// callback; a row with a null ID makes the cast throw, which lands in the catch.
        /// </summary>
        public void Create_XML_Click()
        {
            

            try
            {
                if (SelectedFile != null)
                {
                    Transport.ID = (long)SelectedFile.ID;
                    _dialogService.ShowDialog_DSO_CreateXml(_mainWindow, null);
                }

            }
            catch (Exception err)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
            }
        }

        public void DT_Click()
        {
        }

        /// <summary>
        /// The report is built even when nothing is selected; in that case Transport.ID keeps
        /// whatever value an earlier action left there.
        /// </summary>
        private void PrintDSO_Click()
        {
            try
            {
                if (SelectedFile != null)
                {
                    Transport.ID = (long)SelectedFile.ID;
                }
                
                DSO_PrintViewModel rep = new DSO_PrintViewModel(_mainWindow);

                rep.createReport();

            }
            catch (Exception err)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
            }
        }

        /// <summary>
        /// Wraps each '/'-separated segment that contains a space in single quotes and rejoins them
        /// under a leading '/'. For example, "/home/my docs/a b.txt" becomes "/home/'my docs'/'a
        /// b.txt'". A path with no spaces is returned unchanged.
        /// </summary>
        public string Shielding(string path)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("/");

            string result = "";

            // A leading '/' yields an empty first element; for "/home/my docs" the split gives "",
            // "home", "my docs".
            string[] fPath = path.Split("/");

            Dictionary<int, string> newitems = new Dictionary<int, string>();

            foreach (var x in fPath.Select((value, index) => new { value, index }).Where(x => x.value.Contains(" ")))
            {
                newitems.Add(x.index, x.value);
            }

            if (newitems.Count > 0)
            {
                foreach (var newitem in newitems)
                {
                    newitems[newitem.Key] = "'" + newitem.Value + "'";
                }

                foreach (var x in fPath.Select((value, index) => new { value, index }))
                {
                    // Skips only an empty first segment, the one a leading '/' produces. Empty
                    // inner segments from "//" are kept. A relative path such as "a b/c" gains a
                    // leading '/' and becomes "/'a b'/c".
                    if (x.value != "" || x.index != 0)
                    {
                        if (newitems.ContainsKey(x.index))
                        {
                            sb.Append(newitems[x.index]);
                        }
                        else
                        {
                            sb.Append(x.value);
                        }
                        sb.Append("/");
                    }

                }

                result = sb.ToString();

                // TrimEnd removes every trailing '/', including the one from a path that itself
                // ended with '/'.
                if (result.EndsWith("/")) result = result.TrimEnd('/');
            }
            else
            {
                result = path;
            }

            return result;
        }

        /// <summary>
        /// Add mode sets no ID, so the edit dialog starts a new form and updateTable reloads the
        /// list when it closes.
        /// </summary>
        public void DSO_Edit_Open_Click()
        {
            FormsOptions.Action = "add";
            _dialogService.ShowDialog_DSO_Edit(_mainWindow, updateTable);

        }

        /// <summary>
        /// Edit mode needs a real selected ID; it is passed through Transport.ID.
        /// </summary>
        public void DSO_Edit_Edit_Click()
        {
            if (SelectedFile != null && SelectedFile.ID != null)
            {
                Transport.ID = (long)SelectedFile.ID;

                FormsOptions.Action = "edit";
                _dialogService.ShowDialog_DSO_Edit(_mainWindow, updateTable);
            }

        }

        public void DSO_Edit_Del_Click()
        {
            if (SelectedFile != null)
            {
                try
                {
                    // If no row matches, FirstOrDefault gives null and Remove throws. That
                    // failure, like any other, is swallowed without logging and the grid is not
                    // refreshed.
                    db.FormsSZV_DSO.Remove(db.FormsSZV_DSO.Where(x => x.ID == SelectedFile.ID).FirstOrDefault());
                    db.SaveChanges();

                    updateTable();
                }
                catch (Exception e)
                {

                }
            }
        }

        public void DSO_Del_Click()
        {
            if (SelectedFile2 != null)
            {
                try
                {
                    // Deletes the selected staff row from the second grid, then reloads only that
                    // grid for the current form.
                    db.FormsSZV_DSO_Staff.Remove(db.FormsSZV_DSO_Staff.Where(x => x.ID == SelectedFile2.ID).FirstOrDefault());
                    db.SaveChanges();

                    updateTable2();
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Opens the staff editor on an existing staff row: Transport.ID holds that row's own ID.
        /// Compare Add_Open_Click, which instead sends the parent form's ID.
        /// </summary>
        public void DSO_Open_Click()
        {
            if (SelectedFile2 != null && SelectedFile2.ID != null)
            {
                Transport.ID = (long)SelectedFile2.ID;

                FormsOptions.Action = "edit";
                _dialogService.ShowDialog_SZV_DSO_EditStaff(_mainWindow, updateTable2);
            }
        }

        /// <summary>
        /// updateTable reads this value, decrements it and writes it back each time it restores the
        /// selection.
        /// </summary>
        public int SelectedFileIndex
        {
            get { return _SelectedFileIndex; }
            set { _SelectedFileIndex = value; OnPropertyChanged("SelectedFileIndex"); }
        }
        /// <summary>
        /// Adding staff needs a selected form; its ID goes into FormsOptions.ID so the new staff
        /// row can be attached to it.
        /// </summary>
        public void Add_Open_Click()
        {
            if (SelectedFile != null && SelectedFile.ID != null)
            {
                FormsOptions.ID = (long)SelectedFile.ID;
                
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_SZV_DSO_EditStaff(_mainWindow, updateTable2);
            }
        }

        /// <summary>
        /// Runs after the insurer dialog closes, so the caption and the forms list follow the
        /// insurer that may have just been chosen.
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
        }

        public void SplitInsur_Click()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);
            
        }

        private void Load()
        {
            try
            {
                HeaderChange();

            }
            catch (Exception err)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
            }
        }

        public void SaveToDB_Click()
        {
            return;
        }

        public string InsurerText
        {
            get { return _insurerText; }
            set { _insurerText = value; OnPropertyChanged("InsurerText"); }
        }

        /// <summary>
        /// Order matters here: the caption is set first, then the forms are reloaded for the
        /// insurer in Classes.Options.InsID.
        /// </summary>
        public void HeaderChange()
        {
            InsurerText = Models.Methods.HeaderChange();
            updateTable();
        }

        private void updateTable()
        {
            // The clear happens outside the try, so a failed query leaves an empty grid rather
            // than stale rows.
            Files.Clear();
            try
            {
                using (var db = new pu6Entities())
                {

                    var fileData = (from x in db.FormsSZV_DSO
                                    where x.InsurerID == Classes.Options.InsID
                                    select x).ToList();

                    foreach (var item in fileData)
                    {
                        Files.Add(new Table1()
                        {
                            ID = item.ID,
                            DateFilling = item.DateFilling.ToString("dd.MM.yyyy"),
                            Assignee = item.AssigneeID.HasValue ? db.Insurer.Where(x => x.ID == item.AssigneeID).FirstOrDefault().Name : "",
                            Type = item.Type,
                            Year = item.Year.ToString(),
                        });
                    }
                    
                    // Restores the selection one index lower, clamped at zero. An index of 3
                    // becomes Files[2], and 0 becomes -1, which is then clamped to Files[0].
                    // Assigning SelectedFile then reloads the staff grid. When Files is empty, the
                    // previous SelectedFile and Files2 are left untouched.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (Files.Count() > 0)
                        {
                            SelectedFileIndex--;
                            if (SelectedFileIndex < 0)
                            {
                                SelectedFileIndex = 0;
                            }
                            SelectedFile = Files[SelectedFileIndex];
                            if (SelectedFile != null)
                            {
                                grid.ScrollIntoView(SelectedFile, null);
                            }
                        }

                    }, DispatcherPriority.Normal);

                }
            }
            catch (Exception err)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
            }
        }

        private void updateTable2()
        {
            // Cleared before the try, so a null SelectedFile or a failed query leaves the staff
            // grid empty.
            Files2.Clear();
            try
            {
                using (var db = new pu6Entities())
                {
                var fileData = (from x in db.FormsSZV_DSO_Staff
                                where x.FormsSZV_DSO_ID == SelectedFile.ID
                                select x).ToList();

                foreach (var items in fileData)
                {
                    // One query per staff row; a StaffID with no Staff record gives null, and the
                    // next line throws into the catch.
                    var st = db.Staff.Where(x => x.ID == items.StaffID).FirstOrDefault();
                    string dt = "";
                    // Uses the current culture's short date pattern, unlike the fixed dd.MM.yyyy
                    // format of the forms grid.
                    if (st.DateBirth != null) dt = st.DateBirth == null ? "" : ((DateTime)st.DateBirth).ToShortDateString();

                    // The name is joined as last, first, middle. An INN is left-padded with zeros
                    // to 12 characters, so "1234567890" becomes "001234567890", and a missing INN
                    // is shown as a single space. A Sex of 0 gives "М" and any other non-null
                    // value gives "Ж". Only a Dismissed of 1 shows "У".
                    Files2.Add(new Table2()
                    {
                        ID = (long?)items.ID,
                        FIO = st.LastName + " " + st.FirstName + " " + st.MiddleName,
                        SNILS = Utils.ParseSNILS(st.InsuranceNumber, (short?)st.ControlNumber),
                        INN = !string.IsNullOrEmpty(st.INN) ? st.INN.PadLeft(12, '0') : " ",
                        TabelNumber = st.TabelNumber.ToString(),
                        Sex = st.Sex == null ? "" : st.Sex == 0 ? "М" : "Ж",
                        Dismissed = st.Dismissed == null ? " " : st.Dismissed == 1 ? "У" : " ",
                        DateBirth = dt
                    });
                }
                }

            }
            catch (Exception err)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
            }
        }

        public string MiddleName
        {
            get { return _MiddleName; }
            set { _MiddleName = value; OnPropertyChanged("MiddleName"); }
        }

        public int selecttype
        {
            get { return _selecttype; }
            set { _selecttype = value; OnPropertyChanged("selecttype"); }
        }


        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; OnPropertyChanged("FirstName"); }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; OnPropertyChanged("LastName"); }
        }

        public string SNILS
        {
            get { return _SNILS; }
            set { _SNILS = value; OnPropertyChanged("SNILS"); }
        }

        public string DATEBIRTH
        {
            get { return _DATEBIRTH; }
            set { _DATEBIRTH = value; OnPropertyChanged("DATEBIRTH"); }
        }
        public bool isStaffFrm
        {
            get { return _isStaffFrm; }
            set { _isStaffFrm = value; OnPropertyChanged("isStaffFrm"); }
        }

        

        public string Tabel
        {
            get { return _Tabel; }
            set { _Tabel = value; OnPropertyChanged("Tabel"); }
        }



        /// <summary>
        /// updateTable changes this collection in place, so the setter's notification fires only
        /// when the whole collection is replaced.
        /// </summary>
        public ObservableCollection<Table1> Files
        {
            get { return _Files; }
            set { _Files = value; OnPropertyChanged("Files"); }
        }

        /// <summary>
        /// Every assignment, including null or the same row, reloads Files2 from the database; this
        /// is what ties the staff grid to the forms grid.
        /// </summary>
        public Table1 SelectedFile
        {
            get { return _SelectedFile; }
            set
            {
                _SelectedFile = value;
                OnPropertyChanged("SelectedFile");
                updateTable2();
            }
        }

        public ObservableCollection<Table2> Files2
        {
            get { return _Files2; }
            set { _Files2 = value; OnPropertyChanged("Files2"); }
        }

        /// <summary>
        /// Unlike SelectedFile, changing this triggers no reload; it only marks the row that the
        /// staff commands act on.
        /// </summary>
        public Table2 SelectedFile2
        {
            get { return _SelectedFile2; }
            set
            {
                _SelectedFile2 = value;
                OnPropertyChanged("SelectedFile2");
            }
        }
    }
}
