/*
 * A view model for a form that creates or edits one FormsSZV_DSO record, which holds signer names,
 * a position, a year, a type code and an optional assignee insurer. The constructor reads the
 * action ("add" or "edit"), then DSO_Load either fills default signer fields from the current
 * insurer or loads the existing record and copies it into the bound properties through fillData.
 * ComboBoxItems builds the assignee drop-down with a sentinel entry of ID 0. SaveBtn runs
 * validation and then savingForm, which writes the properties back into an entity, saves it
 * through the shared pu6Entities context and closes the window.
 */
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.Reflection;
using PU.Classes;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Avalonia.Controls;

namespace PU.ViewModels
{
    // модель представления для формы "Создание нового отчета"
    public class DSO_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public List<long> szvtdStaffListIds { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveBtn { get; }
        public List<long> zpListIds { get; set; }
        /// <summary>
        /// Filled from Transport.ID in DSO_Load and used only to find the record to edit.
        /// </summary>
        public long DSO_ID; // если редактирование - здесь ID
        public FormsSZV_DSO DSO { get; set; } // новый или редактируемый объект
        public string action { get; set; } // имя кнопки, вызвашей представление

        /// <summary>
        /// One context serves both loading and saving, so the record loaded in edit mode is the
        /// entity that savingForm later marks as modified.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        public ValidationService val = new ValidationService();
        IDialogService _dialogService;
        Window _mainWindow;

        /// <summary>
        /// Any exception here is logged and swallowed, so the form can still open with default
        /// values.
        /// </summary>
        public DSO_EditViewModel(Window mainWindow)
        {
            try // режим нормальной работы
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                if (action == null) action = FormsOptions.Action;
                // DSO_Load runs before SaveBtn is created, and it needs action to be set first
                // because the action chooses its branch.
                DSO_Load();
                SaveBtn = ReactiveCommand.Create(() => { SaveBtn_Click(); });
            }
            catch (Exception ex) // режим ошибки
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Copies a stored record into the bound properties, and maps its type code to the
        /// SelectType index that savingForm maps back.
        /// </summary>
        private void fillData(FormsSZV_DSO dso)
        {
            try
            {
                DateUnderwrite = dso.DateFilling;
                ConfirmDolgn = dso.ConfirmDolgn;
                ConfirmLastName = dso.ConfirmLastName;
                ConfirmFirstName = dso.ConfirmFirstName;
                ConfirmMiddleName = dso.ConfirmMiddleName;
                year = dso.Year;
                // The mapping is ИСХД 0, КОРР 1, ОТМН 2, ПЕНС 3; any other code leaves SelectType
                // at its current value. Setting SelectType also sets VISBLEKORR.
                switch (dso.Type)
                {
                    case "ИСХД":
                        SelectType = 0;
                        break;
                    case "КОРР":
                        // Only the two correction types carry a correction year.
                        yearkorr = dso.YearKor.Value;
                        SelectType = 1;
                        break;
                    case "ОТМН":
                        yearkorr = dso.YearKor.Value;
                        SelectType = 2;
                        break;
                    case "ПЕНС":
                        SelectType = 3;
                        break;
                    default:
                        break;
                }
                // This rebuilds the drop-down and selects the assignee saved in DSO, so it must
                // run after DSO has been assigned.
                ComboBoxItems(dso.AssigneeID);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Sets defaults, takes the record ID from Transport, and branches on action; any action
        /// other than "add" or "edit" leaves DSO unassigned.
        /// </summary>
        private void DSO_Load() 
        {
            try 
            {
                // A new report defaults to today's date with no time part; in edit mode fillData
                // later overwrites it with the stored date.
                DateUnderwrite = DateTime.Now.Date;
                // First throws when Options.InsID matches no insurer, and the outer catch then
                // logs the error and skips the rest of the load.
                var ins = db.Insurer.First(x => x.ID == Options.InsID);
                DSO_ID = Transport.ID;
                switch (action) 
                {
                    case "add":
                        ComboBoxItems(null);
                        try
                        {
                            var typePayer = ins.TypePayer;
                            // A nonzero TypePayer takes the signer from the insurer's own name
                            // fields. Zero takes it from the head's full name and position.
                            if (typePayer != 0) {
                                ConfirmLastName = !string.IsNullOrEmpty(ins.LastName) ? ins.LastName:"";
                                ConfirmFirstName = !string.IsNullOrEmpty(ins.FirstName) ? ins.FirstName : "";
                                ConfirmMiddleName = !string.IsNullOrEmpty(ins.MiddleName) ? ins.MiddleName : "";
                            }
                            else
                            {
                                // The name is split on single spaces: "A B C" gives last A, first
                                // B, middle C, and "A B" leaves the middle name as it was. With a
                                // double space, "A  B" gives an empty first name and B as the
                                // middle name.
                                var bossarray = ins.BossFIO.Split(' ');
                                ConfirmLastName = bossarray[0] != null ? (!string.IsNullOrEmpty(bossarray[0])? bossarray[0] : "") : "";
                                ConfirmFirstName = bossarray.Length > 1 && bossarray[1] != null ? (!string.IsNullOrEmpty(bossarray[1]) ? bossarray[1] : "") : "";
                                if (bossarray.Length > 2)
                                {
                                    ConfirmMiddleName = bossarray[2] != null ? (!string.IsNullOrEmpty(bossarray[2]) ? bossarray[2] : "") : "";
                                }
                                ConfirmDolgn = !string.IsNullOrEmpty(ins.BossDolgn) ? ins.BossDolgn : "";
                            }
                        }
                        catch
                        {

                        }
                        // Any failure in the default-filling block above is swallowed, and
                        // whatever fields were set before the failure are kept.
                        DSO = new FormsSZV_DSO();
                        break;
                    case "edit":
                        // First throws if the ID is missing, which the outer catch logs. fillData
                        // is not reached in that case.
                        DSO = db.FormsSZV_DSO.First(x => x.ID == DSO_ID);
                        fillData(DSO);
                        break;
                }
            }
            catch (Exception ex) 
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// The items bound to the assignee drop-down. ComboBoxItems refills this same collection in
        /// place with Clear and Add instead of replacing it.
        /// </summary>
        private ObservableCollection<Insurerlist> _ListCombo = new ObservableCollection<Insurerlist>();
        public ObservableCollection<Insurerlist> ListCombo
        { 
            get { return _ListCombo; }
            set
            {
                _ListCombo = value;
                OnPropertyChanged("ListCombo");
            }
        }
        /// <summary>
        /// Loads every insurer in the database and lists them after a sentinel "not selected" item
        /// with ID 0. In "add" mode it selects the sentinel; in "edit" mode it selects the item
        /// matching DSO.AssigneeID. If action is anything else, the list is cleared and left empty.
        /// </summary>
        public void ComboBoxItems(long? id) 
        {
            try 
            {
                // берем всех СЗ в текущей базе и делаем модели представления
                var inslist = db.Insurer.ToList().Select(ins => new InsurerViewModel(ins)).ToList();
                InsurerList = new ObservableCollection<InsurerViewModel>(inslist);
                ListCombo.Clear();
                switch (action)
                {
                    case "add":
                        // ID 0 stands for "no assignee", and savingForm turns it back into a null
                        // AssigneeID.
                        ListCombo.Add(new Insurerlist() { ID = 0, Drop = "Страхователь не выбран" });
                        foreach (var DropItem in InsurerList)
                        {
                            var localdrop = new Insurerlist() { ID = DropItem.ID, Drop = DropItem.DropDownName.ToString() };
                            ListCombo.Add(localdrop);
                        }
                        // Selects the sentinel, so a new report starts with no assignee.
                        SelectedInsurerIndex = ListCombo.Where(x => x.ID == 0).FirstOrDefault();
                        break;
                    case "edit":
                        ListCombo.Add(new Insurerlist() { ID = 0, Drop = "Страхователь не выбран" });
                        foreach (var DropItem in InsurerList)
                        {
                            var localdrop = new Insurerlist() { ID = DropItem.ID, Drop = DropItem.DropDownName.ToString() };
                            ListCombo.Add(localdrop);
                        }
                        // If no insurer has the saved AssigneeID, FirstOrDefault returns null and
                        // nothing is selected. savingForm then keeps the record's existing
                        // AssigneeID.
                        if (DSO.AssigneeID.HasValue)
                            SelectedInsurerIndex = ListCombo.Where(x => x.ID == DSO.AssigneeID.Value).FirstOrDefault();
                        else
                            SelectedInsurerIndex = ListCombo.Where(x => x.ID == 0).FirstOrDefault();
                        break;
                }

            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        private ObservableCollection<InsurerViewModel> _InsurerList;
        public ObservableCollection<InsurerViewModel> InsurerList 
        {
            get { return _InsurerList; }
            set
            {
                _InsurerList = value;
                OnPropertyChanged("InsurerList");
            }
        }
        private Insurerlist _SelectedInsurerIndex;
        public Insurerlist SelectedInsurerIndex
        {
            get { return _SelectedInsurerIndex; }
            set
            {
                _SelectedInsurerIndex = value;
                OnPropertyChanged("SelectedInsurerIndex");
            }
        }
        /// <summary>
        /// A drop-down entry that pairs an insurer ID with its display text.
        /// </summary>
        public class Insurerlist
        {
            public long ID { get; set; }
            public string Drop { get; set; }
            /// <summary>
            /// The drop-down shows Drop as each item's text.
            /// </summary>
            public override string ToString() => Drop;
        }
        #region Button _OKButton
        public Action CloseAction { get; set; }
        /// <summary>
        /// Both years start at the current year and are cast to short when saved.
        /// </summary>
        private int _yearkorr = DateTime.Now.Year;
        private int _year = DateTime.Now.Year;
        public int yearkorr
        {
            get { return _yearkorr; }
            set
            {
                _yearkorr = value;
                OnPropertyChanged("yearkorr");
            }
        }
        public int year
        {
            get { return _year; }
            set
            {
                _year = value;
                OnPropertyChanged("year");
            }
        }
        /// <summary>
        /// Copies the bound properties into the entity and adds it or saves it as modified,
        /// according to action. Database update errors are shown in a message box and the window
        /// stays open. Any other exception is only logged.
        /// </summary>
        private void savingForm()
        {
            try
            {
                FormsSZV_DSO dso;
                // In edit mode the record is looked up again by DSO.ID; otherwise a new entity is
                // created.
                if (action == "edit") dso = db.FormsSZV_DSO.FirstOrDefault(x => x.ID == DSO.ID);
                else dso = new FormsSZV_DSO();

                // The report always belongs to the current insurer (Options.InsID), and the chosen
                // assignee is stored separately.
                dso.InsurerID = Options.InsID;
                dso.DateFilling = DateUnderwrite.Value;
                dso.ConfirmLastName = ConfirmLastName;
                dso.ConfirmFirstName = ConfirmFirstName;
                dso.ConfirmMiddleName = ConfirmMiddleName;
                dso.ConfirmDolgn = ConfirmDolgn;
                // No selection keeps the stored value, the sentinel stores null, and any other
                // item stores its ID: selecting ID 15 stores 15, and selecting ID 0 stores null.
                dso.AssigneeID = SelectedInsurerIndex == null ? dso.AssigneeID : (SelectedInsurerIndex.ID == 0 ? null : SelectedInsurerIndex.ID as long?);
                dso.Year = (short)year;
                // Inverse of the mapping in fillData. Types 0 and 3 clear YearKor, and types 1 and
                // 2 store the correction year.
                switch (SelectType)
                {
                    case 0:
                        dso.Type = "ИСХД";
                        dso.YearKor = null;
                        break;
                    case 1:
                        dso.Type = "КОРР";
                        dso.YearKor = (short)this.yearkorr;
                        break;
                    case 2:
                        dso.Type = "ОТМН";
                        dso.YearKor = (short)this.yearkorr;
                        break;
                    case 3:
                        dso.Type = "ПЕНС";
                        dso.YearKor = null;
                        break;
                    default:
                        break;
                }

                try
                {
                    // The window is closed only after SaveChanges succeeds.
                    switch (action)
                    {
                        case "add":
                            {
                                // Errors on add are passed on to the handlers below and the window
                                // stays open.
                                try
                                {
                                    db.FormsSZV_DSO.Add(dso);
                                    db.SaveChanges();
                                    _mainWindow.Close();
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                                break;
                            }
                        case "edit":
                            {
                                // Marking the whole entity as Modified makes SaveChanges write
                                // every column, not just those that changed.
                                db.Entry(dso).State = EntityState.Modified;
                                db.SaveChanges();
                                _mainWindow.Close();
                                break;
                            }
                    }
                }
                catch (DbUpdateException ex)
                {
                    // For each failed entry the loop reads the table name and key and column names
                    // into locals that nothing later reads. Only the message box below shows
                    // anything to the user.
                    foreach (var entry in ex.Entries)
                    {
                        IEntityType entityType = entry.Metadata;
                        if (entry.Entity != null)
                        {
                            string tableName = entityType.GetTableName();
                            string errorMessage = ex.Message;
                            string errorCode = entityType.FindPrimaryKey().Properties.Select(p => p.Name).FirstOrDefault();
                            DbUpdateException request = ex;
                            EntityEntry entity = request.Entries.FirstOrDefault();
                            if (entity != null)
                            {
                                string errorColumn = entity.Properties.Select(p =>p.Metadata.Name).FirstOrDefault();
                            }
                        }
                    }
                    // Shows both the exception message and its inner exception message.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при сохранении Формы ЕФС-1! Код ошибки: ", $"{ex.Message.ToString()} \n{ex.InnerException.Message}", "Ok", null);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Bound to SaveBtn. It saves only when validation passes; otherwise it shows the messages
        /// that validation collected in val.
        /// </summary>
        public void SaveBtn_Click()
        {
            if (validation())
            {
                savingForm();
            }
            else val.Show(_mainWindow);
        }
        #endregion
        #region Validation
        /// <summary>
        /// Clears earlier messages and checks every rule without stopping at the first failure, so
        /// all errors are shown together.
        /// </summary>
        private bool validation()
        {
            val.Clear();
            bool Valid = true;
            if (!DateUnderwrite.HasValue)
            {
                val.Add("\"Дата заполнения\" не заполнена");
                Valid = false;
            }
            // One of the two names is enough: last name "A" with an empty first name passes.
            if (string.IsNullOrEmpty(ConfirmLastName) && string.IsNullOrEmpty(ConfirmFirstName))
            {
                val.Add("Должно быть заполнено хотя бы одно из полей \"Фамилия\" или \"Имя\" руководителя");
                Valid = false;
            }
            return Valid;
        }
        #endregion

        /// <summary>
        /// Controls whether the correction-year input is shown, and is set only by the SelectType
        /// setter.
        /// </summary>
        private bool _VISBLEKORR;
        public bool VISBLEKORR
        {
            get { return _VISBLEKORR; }
            set
            {
                _VISBLEKORR = value;
                OnPropertyChanged("VISBLEKORR");
            }
        }
        private int _SelectType;
        public int SelectType
        {
            get { return _SelectType; }
            set
            {
                _SelectType = value;
                OnPropertyChanged("SelectType");

                // Values 1 and 2 show the correction year and 0 and 3 hide it. Any other value
                // leaves visibility unchanged.
                if (SelectType == 1 || SelectType == 2) VISBLEKORR = true;
                else if (SelectType == 0 || SelectType == 3) VISBLEKORR = false;
            }
        }

        #region Привязывание foreground
        /// <summary>
        /// Colour names exposed as strings for binding text foregrounds, starting as "Gray".
        /// </summary>
        private string _DateUnderwriteColor = "Gray";
        public string DateUnderwriteColor
        {
            get { return _DateUnderwriteColor; }
            set
            {
                _DateUnderwriteColor = value;
                OnPropertyChanged("DateUnderwriteColor");
            }
        }
        private string _ConfirmLastNameColor = "Gray";
        public string ConfirmLastNameColor
        {
            get { return _ConfirmLastNameColor; }
            set
            {
                _ConfirmLastNameColor = value;
                OnPropertyChanged("ConfirmLastNameColor");
            }
        }
        private string _ConfirmFirstNameColor = "Gray";
        public string ConfirmFirstNameColor
        {
            get { return _ConfirmFirstNameColor; }
            set
            {
                _ConfirmFirstNameColor = value;
                OnPropertyChanged("ConfirmFirstNameColor");
            }
        }

        private string _ConfirmDolgn = "";
        public string ConfirmDolgn
        {
            get { return _ConfirmDolgn; }
            set
            {
                _ConfirmDolgn = value;
                OnPropertyChanged("ConfirmDolgn");
            }
        }
        private string _ConfirmLastName = "";
        public string ConfirmLastName
        {
            get { return _ConfirmLastName; }
            set
            {
                _ConfirmLastName = value;
                OnPropertyChanged("ConfirmLastName");
            }
        }        
        private string _ConfirmFirstName = "";
        public string ConfirmFirstName
        {
            get { return _ConfirmFirstName; }
            set
            {
                _ConfirmFirstName = value;
                OnPropertyChanged("ConfirmFirstName");
            }
        }
        private string _ConfirmMiddleName = "";
        public string ConfirmMiddleName
        {
            get { return _ConfirmMiddleName; }
            set
            {
                _ConfirmMiddleName = value;
                OnPropertyChanged("ConfirmMiddleName");
            }
        }
        #endregion
        private DateTime? _DateUnderwrite;
        /// <summary>
        /// Null means no date has been entered, and validation rejects saving in that state.
        /// </summary>
        public DateTime? DateUnderwrite
        {
            get { return _DateUnderwrite; }
            set
            {
                _DateUnderwrite = value;
                OnPropertyChanged("DateUnderwrite");
            }
        }
    }
}
