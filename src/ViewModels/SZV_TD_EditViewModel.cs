/*
 * Creates or edits one FormsSZV_TD_2020 record from a window. The constructor reads the mode
 * ("add" or "edit") from FormsOptions.Action. Load then fills the date and confirmer fields,
 * taking them from the stored record in "edit" mode, and ComboBoxItems builds an insurer dropdown
 * that starts with a "not selected" entry whose ID is 0. SaveBtn runs SaveBtn_Click, which
 * validates the fields and then either calls savingForm or shows the collected messages.
 * savingForm copies the bound properties onto an entity, saves it through the same pu6Entities
 * context that Load read from, and closes the window. Exceptions in the constructor, Load,
 * ComboBoxItems and savingForm are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Reflection;
using System.Collections.ObjectModel;

using Avalonia.Controls;

using PU.Models;
using PU.Classes;
using PU.Models.ModelView;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System.Reactive;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class SZV_TD_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        // Служебные переменные и объекты
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();

        public long efsID;
        public List<long> szvtdStaffListIds { get; set; }
        //команды
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ValidationService val = new ValidationService();

        // Форма
        public List<long> zpListIds { get; set; }
        public FormsSZV_TD_2020 SZV { get; set; }
        public string action { get; set; }
        private IDialogService _dialogService;
        private Window _mainWindow;

        /// <summary>
        /// The order matters: action must be set before Load, because Load and ComboBoxItems both
        /// branch on it.
        /// </summary>
        public SZV_TD_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // The mode is read once, so later changes to FormsOptions.Action do not affect
                // this instance.
                action = FormsOptions.Action;

                Load();

                this.SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            }
            catch (Exception ex)
            {
                // Log entries have the form ClassName_MethodName_message.
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); return;
            }
        }

        private ObservableCollection<Insurerlist> _ListCombo = new ObservableCollection<Insurerlist>();
        private void Load()
        {
            try
            {
                // Today is the default date; "edit" mode overwrites it with the stored value.
                DateFilling = DateTime.Now.Date;
                // First throws when no insurer has Options.InsID, and its result is discarded. The
                // catch below logs the error, and the rest of Load, including the dropdown, is
                // skipped.
                db.Insurer.First(x => x.ID == Options.InsID);

                efsID = FormsOptions.efsID;

                // Any mode other than "add" or "edit" leaves every field at its default and the
                // dropdown empty.
                switch (action)
                {
                    case "add":

                        ComboBoxItems();
                        break;
                    case "edit":

                        // If no record has this ID, FirstOrDefault returns null and the next line
                        // throws. The catch logs it.
                        SZV = db.FormsSZV_TD_2020.Where(x => x.ID == FormsOptions.efsID).FirstOrDefault();

                        ConfirmDolgn = SZV.ConfirmDolgn;
                        ConfirmLastName = SZV.ConfirmLastName;
                        ConfirmFirstName = SZV.ConfirmFirstName;
                        ConfirmMiddleName = SZV.ConfirmMiddleName;
                        DateFilling = SZV.DateFilling;

                        ComboBoxItems();
                        break;
                    default:

                        break;
                }



            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); return;
            }
        }
        public ObservableCollection<Insurerlist> ListCombo
        {
            get { return _ListCombo; }
            set
            {
                _ListCombo = value;
                this.OnPropertyChanged("ListCombo");
            }
        }
        public void ComboBoxItems()
        {
            try
            {
                // All insurers are loaded into memory and wrapped in InsurerViewModel objects, and
                // the dropdown entries are built from these.
                List<InsurerViewModel> ins = db.Insurer.ToList().Select<Insurer, InsurerViewModel>(ins => new InsurerViewModel(ins)).ToList();
                InsurerList = new ObservableCollection<InsurerViewModel>(ins);
                // ListCombo is cleared and refilled rather than replaced, so bound controls are
                // updated through collection change notifications instead of a ListCombo property
                // change.
                ListCombo.Clear();

                if (action == "add")
                {
                    ListCombo.Add(new Insurerlist { ID = 0, Drop = "Страхователь не выбран" });
                    foreach (var i in InsurerList)
                    {
                        Insurerlist listitem = new Insurerlist { ID = i.ID, Drop = i.DropDownName.ToString() };
                        ListCombo.Add(listitem);
                    }
                    // Example: with insurers 5 and 9, ListCombo holds IDs 0, 5 and 9, and "add"
                    // mode selects the placeholder with ID 0.
                    SelectedInsurerIndex = ListCombo.Where(x => x.ID == 0).FirstOrDefault();
                }
                else if (action == "edit")
                {
                    ListCombo.Add(new Insurerlist { ID = 0, Drop = "Страхователь не выбран" });
                    foreach (var i in InsurerList)
                    {
                        Insurerlist listitem = new Insurerlist { ID = i.ID, Drop = i.DropDownName.ToString() };
                        ListCombo.Add(listitem);
                    }
                    // If AssigneeID is 9, the entry with ID 9 is selected. If no entry matches,
                    // FirstOrDefault yields null, and savingForm then keeps the stored AssigneeID.
                    if (SZV.AssigneeID != null)
                    {
                        SelectedInsurerIndex = ListCombo.Where(x => x.ID == SZV.AssigneeID).FirstOrDefault();
                    }
                    else SelectedInsurerIndex = ListCombo.Where(x => x.ID == 0).FirstOrDefault();

                }


            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); return;
            }
        }

        private ObservableCollection<InsurerViewModel> _InsurerList;
        public ObservableCollection<InsurerViewModel> InsurerList
        {
            get { return _InsurerList; }
            set
            {
                _InsurerList = value;
                this.OnPropertyChanged("InsurerList");
            }
        }
        private Insurerlist _SelectedInsurerIndex;
        public Insurerlist SelectedInsurerIndex
        {
            get { return _SelectedInsurerIndex; }
            set
            {
                _SelectedInsurerIndex = value;
                this.OnPropertyChanged("SelectedInsurerIndex");
            }
        }
        /// <summary>
        /// A lightweight dropdown entry. ToString returns Drop, so anything that renders the entry
        /// as text shows the label.
        /// </summary>
        public class Insurerlist
        {
            public long ID { get; set; }
            public string Drop { get; set; }
            public override string ToString()
            {
                return Drop;
            }
        }
        public Action CloseAction { get; set; }

        private void savingForm()
        {
            try
            {
                // "edit" mode re-queries by SZV.ID. Any other mode starts a new, untracked entity.
                FormsSZV_TD_2020 form = action == "edit" ? db.FormsSZV_TD_2020.Where(x => x.ID == SZV.ID).FirstOrDefault() : new FormsSZV_TD_2020();
                // The owning insurer is always the current Options.InsID, whatever the dropdown
                // shows.
                form.InsurerID = Options.InsID;
                // The time part is dropped. The fallback to today is only reached if savingForm
                // runs without validation, because validation rejects a null date.
                form.DateFilling = DateFilling.HasValue ? DateFilling.Value.Date : DateTime.Today;

                form.ConfirmLastName = ConfirmLastName;
                form.ConfirmFirstName = ConfirmFirstName;
                form.ConfirmMiddleName = ConfirmMiddleName;
                form.ConfirmDolgn = ConfirmDolgn;

                // There are three cases: a null selection keeps the existing value (null for a new
                // form), ID 0 stores null, and any other ID is stored as the assignee.
                form.AssigneeID = SelectedInsurerIndex == null ? form.AssigneeID : (SelectedInsurerIndex.ID == 0 ? (long?)null : SelectedInsurerIndex.ID);



                // Only DbUpdateException is caught here and shown to the user. Other exceptions
                // fall through to the outer catch and are only logged. Close comes after
                // SaveChanges in both branches, so the window stays open when a save fails.
                try
                {
                    switch (action)
                    {
                        case "add":
                            {
                                db.FormsSZV_TD_2020.Add(form);

                                try
                                {
                                    db.SaveChanges();
                                    _mainWindow.Close();
                                }
                                catch (Exception) { throw; }
                                break;
                            }
                        case "edit":
                            {

                                // Setting the state to Modified marks every property as changed,
                                // so the update writes all columns, not just the edited ones.
                                db.Entry(form).State = EntityState.Modified;
                                db.SaveChanges();

                                SZV.ID = form.ID;
                                _mainWindow.Close();
                                break;
                            }
                        default:
                            break;
                    }
                }
                catch (DbUpdateException ex)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при сохранении! Код ошибки: ", ex.Message.ToString() + " \n" + ex.InnerException.Message, "Ok");

                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); return;
            }
        }
        /// <summary>
        /// validation refills val on every call. When it fails, nothing is saved and the collected
        /// messages are shown over the window.
        /// </summary>
        public void SaveBtn_Click()
        {
            if (validation())
            {
                savingForm();
            }
            else val.Show(_mainWindow);
        }

        private string _DateUnderwriteColor = "Gray";
        private string _ConfirmLastNameColor = "Gray";
        private string _ConfirmFirstNameColor = "Gray";


        /// <summary>
        /// Every rule is checked, so the user sees all problems at once rather than only the first
        /// one.
        /// </summary>
        private bool validation()
        {
            bool validate = true;
            val.Clear();
            if (DateFilling == null)
            {
                val.Add("\"Дата заполнения\" не заполнена");
                validate = false;
            }

            // null and "" both count as empty. Example: an empty last name with the first name
            // "Anna" passes, while both empty fails.
            if (string.IsNullOrEmpty(ConfirmLastName) && string.IsNullOrEmpty(ConfirmFirstName))
            {
                val.Add("Должно быть заполнено хотя бы одно из полей \"Фамилия\" или \"Имя\" руководителя");
                validate = false;
            }
            return validate;
        }
        /// <summary>
        /// Empty strings rather than null are the defaults, so in "add" mode untouched position and
        /// middle-name fields are saved as "".
        /// </summary>
        private string _ConfirmDolgn = "";
        private string _ConfirmLastName = "";
        private string _ConfirmFirstName = "";
        private string _ConfirmMiddleName = "";
        private int _Year;

        public string DateUnderwriteColor
        {
            get { return _DateUnderwriteColor; }
            set
            {
                _DateUnderwriteColor = value;
                this.OnPropertyChanged("DateUnderwriteColor");
            }
        }
        public string ConfirmLastNameColor
        {
            get { return _ConfirmLastNameColor; }
            set
            {
                _ConfirmLastNameColor = value;
                this.OnPropertyChanged("ConfirmLastNameColor");
            }
        }
        public string ConfirmFirstNameColor
        {
            get { return _ConfirmFirstNameColor; }
            set
            {
                _ConfirmFirstNameColor = value;
                this.OnPropertyChanged("ConfirmFirstNameColor");
            }
        }
        public string ConfirmDolgn
        {
            get { return _ConfirmDolgn; }
            set
            {
                _ConfirmDolgn = value;
                this.OnPropertyChanged("ConfirmDolgn");
            }
        }

        public int Year
        {
            get { return _Year; }
            set
            {
                _Year = value;
                this.OnPropertyChanged("Year");
            }
        }

        private bool _Annuled;
        public bool Annuled
        {
            get { return _Annuled; }
            set
            {
                _Annuled = value;
                this.OnPropertyChanged("Annuled");
            }
        }
        public string ConfirmLastName
        {
            get { return _ConfirmLastName; }
            set
            {
                _ConfirmLastName = value;
                this.OnPropertyChanged("ConfirmLastName");
            }
        }
        public string ConfirmFirstName
        {
            get { return _ConfirmFirstName; }
            set
            {
                _ConfirmFirstName = value;
                this.OnPropertyChanged("ConfirmFirstName");
            }
        }



        public string ConfirmMiddleName
        {
            get { return _ConfirmMiddleName; }
            set
            {
                _ConfirmMiddleName = value;
                this.OnPropertyChanged("ConfirmMiddleName");
            }
        }
        /// <summary>
        /// The date is nullable so the date control can be cleared; validation then reports it as
        /// missing.
        /// </summary>
        private DateTime? _DateFilling;
        public DateTime? DateFilling
        {
            get { return _DateFilling; }
            set
            {
                _DateFilling = value;
                this.OnPropertyChanged("DateFilling");
            }
        }
        private DateTime? _AnnulDate;

        public DateTime? AnnulDate
        {
            get { return _AnnulDate; }
            set
            {
                _AnnulDate = value;
                this.OnPropertyChanged("AnnulDate");
            }
        }


    }
}
