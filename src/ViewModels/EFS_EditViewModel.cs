/*
 * Backs an Avalonia edit window for one FormsEFS_2023 record: it loads the record through the
 * pu6Entities context, exposes its filling date, signer name and position, and an assignee combo
 * box to bindings, and writes them back on save. The constructor takes the mode from
 * FormsOptions.Action. EFS_Edit_Load then prepares a new form (blank, copied from another form, or
 * prefilled from the current insurer) or loads an existing one, and each of these branches builds
 * the combo box through ComboBoxItems. SaveBtn runs validation first and calls savingForm only
 * when it passes; otherwise the collected messages are shown. On add, the new form can receive
 * clones of chosen SZV-TD staff rows and ZP section 1 rows, and a successful save closes the
 * window and copies the ID back into EFS.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using ReactiveUI;
using PU.Classes;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;

namespace PU.ViewModels
{
    public class EFS_EditViewModel : ViewModelBase
    {
        /// <summary>
        /// Key of the form to edit or to copy from, read from FormsOptions.efsID during load.
        /// </summary>
        public long efsID = 0;

        /// <summary>
        /// One context serves the whole view model, so entities loaded in EFS_Edit_Load stay
        /// tracked by it and savingForm saves through the same instance.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        private IDialogService _dialogService;
        private Window _mainWindow;

        private ObservableCollection<InsurerViewModel> _InsurerList;
        /// <summary>
        /// Created once and refilled in place by ComboBoxItems, so a bound combo box keeps the same
        /// collection object.
        /// </summary>
        private ObservableCollection<Insurerlist> _ListCombo = new ObservableCollection<Insurerlist>();
        private Insurerlist _SelectedInsurerIndex;
        private DateTime? _DateUnderwrite;

        private string _DateUnderwriteColor = "Gray";
        private string _ConfirmLastNameColor = "Gray";
        private string _ConfirmFirstNameColor = "Gray";
        private string _ConfirmDolgn = "";
        private string _ConfirmLastName = "";
        private string _ConfirmFirstName = "";
        private string _ConfirmMiddleName = "";

        /// <summary>
        /// Ids of SZV-TD staff rows; when non-null in add mode, savingForm clones these rows and
        /// their events into the new form.
        /// </summary>
        public List<long> szvtdStaffListIds { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        /// <summary>
        /// Ids of ZP section 1 rows that savingForm clones into a new form on add.
        /// </summary>
        public List<long> zpListIds { get; set; }
        /// <summary>
        /// Form being edited; on add it is a new instance whose ID is filled in after a successful
        /// save.
        /// </summary>
        public FormsEFS_2023 EFS { get; set; }
        /// <summary>
        /// Mode switch for load and save: only "add" and "edit" are handled, and any other value
        /// leaves EFS unset, the combo empty and makes saving do nothing.
        /// </summary>
        public string action { get; set; }

        public EFS_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                // A freshly built instance has no action yet, so the mode comes from the shared
                // FormsOptions.Action.
                if (action is null)
                {
                    action = FormsOptions.Action;
                }

                EFS_Edit_Load();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        /// <summary>
        /// Copies the stored date, position and signer name into the bound properties and rebuilds
        /// the combo from the form's AssigneeID; used for both edit and copy, so it overwrites the
        /// today date set at the start of load.
        /// </summary>
        private void fillData(FormsEFS_2023 EFS)
        {
            try
            {
                DateUnderwrite = EFS.DateFilling;
                ConfirmDolgn = EFS.ConfirmDolgn;
                ConfirmLastName = EFS.ConfirmLastName;
                ConfirmFirstName = EFS.ConfirmFirstName;
                ConfirmMiddleName = EFS.ConfirmMiddleName;
                ComboBoxItems(EFS.AssigneeID);
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        private void EFS_Edit_Load()
        {
            try
            {
                // Default for new forms; fillData replaces it when editing or copying.
                DateUnderwrite = DateTime.Now.Date; //дата регистрации - текущая 
                // First throws when no insurer has Options.InsID; the catch at the end logs it and
                // the switch is skipped, leaving EFS unset.
                var owner = db.Insurer.First(x => x.ID == Options.InsID);
                efsID = FormsOptions.efsID;
                switch (action)
                {
                    case "add":
                        // Add has three sources: given staff ids, a copy of another form, or a
                        // prefill from the current insurer.
                        if (szvtdStaffListIds != null && szvtdStaffListIds.Count > 0)
                        {
                            ComboBoxItems(null);
                        }
                        else
                        if (FormsOptions.copyEfs)
                        {
                            // The flag is cleared at once so that a later add window does not copy
                            // again.
                            FormsOptions.copyEfs = false;
                            ComboBoxItems(null);
                            var sourceEFS = db.FormsEFS_2023.First(x => x.ID == efsID);
                            // The copy takes the source's date, signer and assignee, but EFS is
                            // still set to a new instance below, so savingForm inserts a new row
                            // rather than changing the source.
                            fillData(sourceEFS);
                        }
                        else
                        {
                            ComboBoxItems(null);
                            //Фамилия руководителя организации или уполномоч..
                            try
                            {
                                // A nonzero TypePayer takes the insurer's own name fields; zero
                                // parses BossFIO and also takes BossDolgn. Any exception in this
                                // block is discarded, keeping whatever names were set before it.
                                if (owner.TypePayer != 0)
                                {
                                    ConfirmLastName = !string.IsNullOrEmpty(owner.LastName) ? owner.LastName : "";
                                    ConfirmFirstName = !string.IsNullOrEmpty(owner.FirstName) ? owner.FirstName : "";
                                    ConfirmMiddleName = !string.IsNullOrEmpty(owner.MiddleName) ? owner.MiddleName : "";
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(owner.BossFIO))
                                    {
                                        // Splits on single spaces: "A B C" gives last A, first B,
                                        // middle C; with two words the middle name stays empty;
                                        // words past the third are ignored; a doubled space yields
                                        // an empty part, which is stored as "".
                                        var fioArray = owner.BossFIO.Split(' ');
                                        ConfirmLastName = fioArray[0] != null ? (!string.IsNullOrEmpty(fioArray[0]) ? fioArray[0] : "") : "";
                                        if (fioArray.Length > 1)
                                        {
                                            ConfirmFirstName = fioArray[1] != null ? (!string.IsNullOrEmpty(fioArray[1]) ? fioArray[1] : "") : "";
                                        }
                                        if (fioArray.Length > 2)
                                        {
                                            ConfirmMiddleName = fioArray[2] != null ? (!string.IsNullOrEmpty(fioArray[2]) ? fioArray[2] : "") : "";
                                        }
                                    }

                                    ConfirmDolgn = !string.IsNullOrEmpty(owner.BossDolgn) ? owner.BossDolgn : "";
                                }
                            }
                            catch
                            {

                            }
                        }

                        EFS = new FormsEFS_2023();
                        break;
                    case "edit":
                        // First throws if no form has efsID; the outer catch logs it.
                        EFS = db.FormsEFS_2023.First(x => x.ID == efsID);
                        fillData(EFS);
                        break;
                }

            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }

        }

        public ObservableCollection<Insurerlist> ListCombo
        {
            get { return _ListCombo; }
            set
            {
                _ListCombo = value;
                OnPropertyChanged(nameof(ListCombo));
            }
        }

        /// <summary>
        /// Reloads all insurers, then rebuilds ListCombo as a "not selected" entry with ID 0
        /// followed by one entry per insurer, and picks the selection. In add mode it uses the id
        /// argument; in edit mode it ignores the argument and uses EFS.AssigneeID; for any other
        /// action the list stays empty.
        /// </summary>
        public void ComboBoxItems(long? id)
        {
            try
            {
                // ToList loads every insurer first, so the InsurerViewModel projection runs in
                // memory rather than being translated into a query.
                var localInsurerList = db.Insurer.ToList().Select((ins => new InsurerViewModel(ins))).ToList();
                InsurerList = new ObservableCollection<InsurerViewModel>(localInsurerList);

                ListCombo.Clear();

                if (action == "add")
                {
                    ListCombo.Add(new Insurerlist()
                    {
                        ID = 0,
                        Drop = " не выбран"
                    });                    
                    foreach (var ins in InsurerList)
                    {
                        var new_cmb = new Insurerlist ()
                        {
                            ID = ins.ID,
                            Drop = ins.DropDownName.ToString()
                        };
                        ListCombo.Add(new_cmb);
                    }
                    // A null id, or one not in the list, falls back to the ID 0 entry: with id 7
                    // and no insurer 7, "not selected" is chosen.
                    SelectedInsurerIndex = ListCombo.Where(x => x.ID == (id ?? 0)).FirstOrDefault() ?? ListCombo.Where(x => x.ID == 0).FirstOrDefault();
                }
                else if (action == "edit")
                {
                    ListCombo.Add(new Insurerlist()
                    {
                        ID = 0,
                        Drop = " не выбран"
                    });
                    foreach (var ins in InsurerList)
                    {
                        var new_cmb = new Insurerlist()
                        {
                            ID = ins.ID,
                            Drop = ins.DropDownName.ToString()
                        };
                        ListCombo.Add(new_cmb);
                    }
                    // Unlike add, an AssigneeID that is missing from the list leaves the selection
                    // null, and savingForm then keeps the stored AssigneeID.
                    SelectedInsurerIndex = EFS.AssigneeID != null
                        ? ListCombo.Where(x => x.ID == EFS.AssigneeID.Value).FirstOrDefault()
                        : ListCombo.Where(x => x.ID == 0).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        public ObservableCollection<InsurerViewModel> InsurerList
        {
            get { return _InsurerList; }
            set
            {
                _InsurerList = value;
                OnPropertyChanged(nameof(InsurerList));
            }
        }

        public Insurerlist SelectedInsurerIndex
        {
            get { return _SelectedInsurerIndex; }
            set
            {
                _SelectedInsurerIndex = value;
                OnPropertyChanged(nameof(SelectedInsurerIndex));
            }
        }

        /// <summary>
        /// Combo item: ID 0 marks the "not selected" entry, and ToString returns Drop as the
        /// displayed text.
        /// </summary>
        public class Insurerlist
        {
            public long ID { get; set; }
            public string Drop { get; set; }
            public override string ToString() => Drop;
        }

        public Action CloseAction { set; get; }

        /// <summary>
        /// Builds or refetches the entity, copies the bound values into it, attaches cloned child
        /// rows on add, saves, and closes the window. A DbUpdateException shows a message box and
        /// leaves the window open; any other exception is only logged.
        /// </summary>
        private void savingForm()
        {
            try
            {
                #region EFS

                // The local EFS hides the property. In edit mode it is fetched by this.EFS.ID
                // through the same context, which resolves to the instance already tracked since
                // load; in add mode it is a new entity.
                var EFS = action == "edit" ? db.FormsEFS_2023.FirstOrDefault(x => x.ID == this.EFS.ID) : new FormsEFS_2023();
                EFS.InsurerID = Options.InsID;
                // Validation rejects a missing date before this method runs, so Value holds a date
                // here.
                EFS.DateFilling = DateUnderwrite.Value;
                EFS.ConfirmLastName = ConfirmLastName;
                EFS.ConfirmFirstName = ConfirmFirstName;
                EFS.ConfirmMiddleName = ConfirmMiddleName;
                EFS.ConfirmDolgn = ConfirmDolgn;
                // A null selection keeps the current AssigneeID, ID 0 stores null, and any other
                // ID is stored: selecting 15 sets AssigneeID to 15.
                EFS.AssigneeID = SelectedInsurerIndex == null ? EFS.AssigneeID : (SelectedInsurerIndex.ID == 0 ? (long?)null : SelectedInsurerIndex.ID); //ID = 0 - в выпадающем списке это значение присутствует всегда и означает "не выбран"
                try //сохраняем свмо отчетную форму
                {
                    switch (action)
                    {
                        case "add":
                            if (szvtdStaffListIds is not null) //добавление работников СЗВ-ТД
                            {
                                // Each chosen staff row is cloned, its events are cloned one by
                                // one onto the clone, and only the clone is added to the new form,
                                // so the rows read here are not attached to it themselves.
                                var szvtdStaff = db.FormsSZV_TD_2020_Staff.Where(x => szvtdStaffListIds.Contains(x.ID)).ToList();
                                foreach (var staff in szvtdStaff)
                                {
                                    var newStaff = Utils.Clone(staff);

                                    var szTdStaffEvents = staff.FormsSZV_TD_2020_Staff_Events.ToList();
                                    foreach (var szTdStaffEvent in szTdStaffEvents)
                                    {
                                        var newStaffEvent = Utils.Clone(szTdStaffEvent);
                                        newStaff.FormsSZV_TD_2020_Staff_Events.Add(newStaffEvent);
                                    }
                                    EFS.FormsSZV_TD_2020_Staff.Add(newStaff);
                                }
                            }
                            if (zpListIds != null) //добавление работников Раздела 1 ЗП
                            {
                                // Section 1 rows are attached as copies made by the entity's own
                                // Clone method.
                                var zpRazd1 = db.FormsZP_Razd_1.Where(x => zpListIds.Contains(x.ID)).ToList();
                                foreach (var staff in zpRazd1)
                                {
                                    EFS.FormsZP_Razd_1.Add(staff.Clone());
                                }
                            }
                            try
                            {
                                db.FormsEFS_2023.Add(EFS);
                                db.SaveChanges();
                                // Copies the saved key back to the property so code holding this
                                // view model can read the new form's ID.
                                this.EFS.ID = EFS.ID;
                                
                                _mainWindow.Close();
                            }
                            catch (Exception)
                            {
                                // Rethrown so that a DbUpdateException reaches the message box
                                // below and other errors reach the outer log.
                                throw;
                            }
                            break;
                        case "edit":
                            // Marking the whole entity Modified makes SaveChanges update all of
                            // its columns, not only the changed ones.
                            db.Entry(EFS).State = EntityState.Modified;
                            db.SaveChanges();
                            this.EFS.ID = EFS.ID;
                            _mainWindow.Close();
                            break;
                    }

                }
                catch (DbUpdateException ex)
                {
                    // Shows the update error and its inner message; the window stays open, so the
                    // user can correct the data and save again.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при сохранении Формы ЕФС-1! Код ошибки: ",
                    ex.Message.ToString() + " \n" + ex.InnerException.Message, "Ok");
                }

                #endregion
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        /// <summary>
        /// Bound to SaveBtn: saves only when validation passes, otherwise shows every message
        /// collected in val.
        /// </summary>
        public void SaveBtn_Click()
        {
            if (validation())
            {
                savingForm();
            }
            else
            {
                val.Show(_mainWindow);
            }
        }

        /// <summary>
        /// Clears val and then checks every rule without stopping at the first failure, so all
        /// messages are gathered together and the result is false if any rule failed.
        /// </summary>
        private bool validation()
        {
            bool returnFlag = true;
            val.Clear();
            if (!DateUnderwrite.HasValue)
            {
                val.Add("\"Дата заполнения\" не заполнена");
                returnFlag = false;
            }

            // Either the last or the first name is enough; the middle name and position may be
            // empty.
            if (string.IsNullOrEmpty(ConfirmLastName) && string.IsNullOrEmpty(ConfirmFirstName))
            {
                val.Add("Необходимо заполнить хотя бы одно из полей \"Фамилия\" или \"Имя\" руководителя!");
                returnFlag = false;
            }

            // Whitespace-only checks: null and "" pass, "   " fails, " A " passes. A last name of
            // "   " passes the rule above but fails its own check below.
            if (ConfirmDolgn != null && ConfirmDolgn.Length > 0 && string.IsNullOrWhiteSpace(ConfirmDolgn))
            {
                val.Add("Поле \"Должность\" не должно содержать одни пробелы!");
                returnFlag = false;
            }
            if (ConfirmLastName != null && ConfirmLastName.Length > 0 && string.IsNullOrWhiteSpace(ConfirmLastName))
            {
                val.Add("Поле \"Фамилия руководителя\" не должно содержать одни пробелы!");
                returnFlag = false;
            }
            if (ConfirmFirstName != null && ConfirmFirstName.Length > 0 && string.IsNullOrWhiteSpace(ConfirmFirstName))
            {
                val.Add("Поле \"Имя руководителя\" не должно содержать одни пробелы!");
                returnFlag = false;
            }
            if (ConfirmMiddleName != null && ConfirmMiddleName.Length > 0 && string.IsNullOrWhiteSpace(ConfirmMiddleName))
            {
                val.Add("Поле \"Отчество руководителя\" не должно содержать одни пробелы!");
                returnFlag = false;
            }
            return returnFlag;
        }

        #region Свойства для binding

        public string DateUnderwriteColor
        {
            get { return _DateUnderwriteColor; }
            set
            {
                _DateUnderwriteColor = value;
                OnPropertyChanged(nameof(DateUnderwriteColor));
            }
        }

        public string ConfirmLastNameColor
        {
            get { return _ConfirmLastNameColor; }
            set
            {
                _ConfirmLastNameColor = value;
                OnPropertyChanged(nameof(ConfirmLastNameColor));
            }
        }

        public string ConfirmFirstNameColor
        {
            get { return _ConfirmFirstNameColor; }
            set
            {
                _ConfirmFirstNameColor = value;
                OnPropertyChanged(nameof(ConfirmFirstNameColor));
            }
        }

        public string ConfirmDolgn
        {
            get { return _ConfirmDolgn; }
            set
            {
                _ConfirmDolgn = value;
                OnPropertyChanged(nameof(ConfirmDolgn));
            }
        }

        public string ConfirmLastName
        {
            get { return _ConfirmLastName; }
            set
            {
                _ConfirmLastName = value;
                OnPropertyChanged(nameof(ConfirmLastName));
            }
        }

        public string ConfirmFirstName
        {
            get { return _ConfirmFirstName; }
            set
            {
                _ConfirmFirstName = value;
                OnPropertyChanged(nameof(ConfirmFirstName));
            }
        }

        public string ConfirmMiddleName
        {
            get { return _ConfirmMiddleName; }
            set
            {
                _ConfirmMiddleName = value;
                OnPropertyChanged(nameof(ConfirmMiddleName));
            }
        }

        /// <summary>
        /// Null means no date; validation then reports it and savingForm is not reached.
        /// </summary>
        public DateTime? DateUnderwrite
        {
            get { return _DateUnderwrite; }
            set
            {
                _DateUnderwrite = value;
                OnPropertyChanged(nameof(DateUnderwrite));
            }
        }

        #endregion
    }
}
