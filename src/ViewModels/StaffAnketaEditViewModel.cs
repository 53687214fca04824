/*
 * Edits an insured person and their ADW-1 questionnaire in one window. Load reads the person whose
 * ID is in Transport.ID and their latest questionnaire by filling date, or creates new ones, and
 * copies every field into bindable properties. The country and address dialogs exchange values
 * through static holders, and their callbacks write the results into those properties.
 * saveBtn_Click validates, copies the properties back to the person and the questionnaire, adds
 * whichever is new to the context, and saves both in one SaveChanges call before closing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    /// <summary>
    /// Backs StaffAnketaEdit: the questionnaire of an insured person (ADW-1) opened from the ADW-1,
    /// ADW-2 and ADW-3 lists. It keeps the person in Staff and the questionnaire in FormsADW_1.
    /// The lists hand over the task through statics: FormsOptions.Action "add" (a new person of
    /// Options.InsID) or "edit" (Transport.ID holds the Staff ID). Follows FormsADW2_EditViewModel.
    /// </summary>
    public class StaffAnketaEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// One context serves the window, so the loaded person and questionnaire stay tracked and
        /// saving writes their changes without re-attaching them.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        /// <summary>
        /// Set in Load only; saveBtn_Click tells new rows from existing ones by their ID.
        /// </summary>
        public string action;
        public Staff staff;
        public FormsADW_1 adw_1;
        public Action CloseAction { get; set; }

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> cancelBtn { get; }
        public ReactiveCommand<Unit, Unit> CountryBtn { get; }
        public ReactiveCommand<Unit, Unit> AddressEditor_Btn { get; }
        public ReactiveCommand<Unit, Unit> Fakt_Addr_Edit_btn { get; }
        public ReactiveCommand<Unit, Unit> Reg_Addr_Copy_to_Fakt_btn { get; }

        /// <summary>
        /// An item of the document-type list. ToString returns Name, so the list shows the code.
        /// </summary>
        public class DocTypeItem
        {
            public long ID { get; set; }
            public string Name { get; set; }
            public override string ToString() => Name;
        }
        /// <summary>
        /// Starts with a blank entry of ID 0 that stands for no document type.
        /// </summary>
        public ObservableCollection<DocTypeItem> ConfirmDocType { get; } = new();

        public StaffAnketaEditViewModel(Window mainWindow)
        {
            // A failing Load is only logged. The commands are created before it runs, so the
            // window still responds.
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                cancelBtn = ReactiveCommand.Create(() => Close());
                CountryBtn = ReactiveCommand.Create(CountryBtn_Click);
                AddressEditor_Btn = ReactiveCommand.Create(() => EditAddress(true));
                Fakt_Addr_Edit_btn = ReactiveCommand.Create(() => EditAddress(false));
                // Copies the registration address and index into the actual-address fields.
                Reg_Addr_Copy_to_Fakt_btn = ReactiveCommand.Create(() => { Fakt_Index = Reg_Index; Fakt_Addr = Reg_Addr; });
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void Close()
        {
            // Without a CloseAction, the window passed in is closed directly.
            if (CloseAction != null) CloseAction(); else _mainWindow?.Close();
        }

        private void Load()
        {
            // The blank entry must come first so that a questionnaire with no document type
            // selects it.
            ConfirmDocType.Add(new DocTypeItem { ID = 0, Name = "" });
            foreach (var item in db.DocumentTypes.ToList())
                ConfirmDocType.Add(new DocTypeItem { ID = item.ID, Name = item.Code });

            action = FormsOptions.Action;
            if (action == "edit")
            {
                // Transport.ID is overwritten later by the country dictionary, so the staff ID is
                // read only once, here, into a local.
                long id = Transport.ID;
                staff = db.Staff.FirstOrDefault(x => x.ID == id);
                // When a person has several questionnaires, the one with the latest DateFilling is
                // edited.
                adw_1 = db.FormsADW_1.Where(x => x.StaffID == id).OrderByDescending(x => x.DateFilling).FirstOrDefault();
            }
            // Also reached in edit mode when no person has that ID; a new person of the current
            // insurer is then created.
            if (staff == null)
                staff = new Staff { InsurerID = Options.InsID };
            // A person with no questionnaire yet gets a new one, which is linked to them on save.
            if (adw_1 == null)
                adw_1 = new FormsADW_1 { DateFilling = DateTime.Now, Type_PlaceBirth = 0 };

            LastName = staff.LastName;
            FirstName = staff.FirstName;
            MiddleName = staff.MiddleName;
            // An empty insurance number shows an empty SNILS instead of being formatted.
            Snils = string.IsNullOrEmpty(staff.InsuranceNumber) ? "" : Utils.ParseSNILS(staff.InsuranceNumber, staff.ControlNumber);
            INN = staff.INN;
            // A null Sex leaves SexF false, so the SexM option shows. 0 maps to SexM and any other
            // value to SexF.
            if (staff.Sex != null) SexF = staff.Sex != 0;
            DateBirth = staff.DateBirth;
            // Only Type_DateBirth 1 switches to a partial date; missing parts show as 0.
            DateOs = adw_1.Type_DateBirth == 1;
            DayOs = adw_1.DateBirthDay_Os ?? 0;
            MonthOs = adw_1.DateBirthMonth_Os ?? 0;
            YearOs = adw_1.DateBirthYear_Os ?? 0;
            selType_PlaceBirth = adw_1.Type_PlaceBirth ?? 0;
            Punkt = adw_1.Punkt;
            Distr = adw_1.Distr;
            Region = adw_1.Region;
            Country = adw_1.Country;
            Citizenship = adw_1.Citizenship;
            // A null Doc_Type_ID becomes 0 and selects the blank entry. An ID absent from the list
            // leaves the selection null.
            ConfirmDocTypeSelected = ConfirmDocType.FirstOrDefault(x => x.ID == (adw_1.Doc_Type_ID ?? 0));
            ConfirmDocName = adw_1.Doc_Name;
            ConfirmDocSerRus = adw_1.Ser_Rus;
            ConfirmDocSerLat = adw_1.Ser_Lat;
            ConfirmDocNum = adw_1.Doc_Num;
            ConfirmDocDate = adw_1.Doc_Date;
            ConfirmDocKemVyd = adw_1.Doc_Kem_Vyd;
            ConfirmDocKemVydPodr = adw_1.Doc_Kem_Vyd_Podr;
            Reg_Addr = adw_1.Reg_Addr;
            Reg_Index = adw_1.Reg_Index;
            Fakt_Addr = adw_1.Fakt_Addr;
            Fakt_Index = adw_1.Fakt_Index;
            Phone = adw_1.Phone;
            // A questionnaire without a filling date shows today's date.
            selDate = adw_1.DateFilling ?? DateTime.Now;
        }

        #region поля анкеты
        private string _LastName, _FirstName, _MiddleName, _Snils, _INN, _Punkt, _Distr, _Region, _Country, _Citizenship;
        private string _ConfirmDocName, _ConfirmDocSerRus, _ConfirmDocSerLat, _ConfirmDocNum, _ConfirmDocKemVyd, _ConfirmDocKemVydPodr;
        private string _Reg_Addr, _Reg_Index, _Fakt_Addr, _Fakt_Index, _Phone;
        private bool _SexF, _DateOs;
        private int _DayOs, _MonthOs, _YearOs, _selType_PlaceBirth;
        private DateTime? _DateBirth, _ConfirmDocDate, _selDate;
        private DocTypeItem _ConfirmDocTypeSelected;

        public string LastName { get => _LastName; set { _LastName = value; OnPropertyChanged(nameof(LastName)); } }
        public string FirstName { get => _FirstName; set { _FirstName = value; OnPropertyChanged(nameof(FirstName)); } }
        public string MiddleName { get => _MiddleName; set { _MiddleName = value; OnPropertyChanged(nameof(MiddleName)); } }
        public string Snils { get => _Snils; set { _Snils = value; OnPropertyChanged(nameof(Snils)); } }
        public string INN { get => _INN; set { _INN = value; OnPropertyChanged(nameof(INN)); } }
        /// <summary>
        /// Also raises SexM, which is derived from the same field.
        /// </summary>
        public bool SexF { get => _SexF; set { _SexF = value; OnPropertyChanged(nameof(SexF)); OnPropertyChanged(nameof(SexM)); } }
        /// <summary>
        /// Setting SexM sets SexF to the opposite value, so the two options stay exclusive.
        /// </summary>
        public bool SexM { get => !_SexF; set => SexF = !value; }
        public DateTime? DateBirth { get => _DateBirth; set { _DateBirth = value; OnPropertyChanged(nameof(DateBirth)); } }
        /// <summary>
        /// On: the birth date is known only in part and is kept as day, month and year (0 = unknown).
        /// </summary>
        public bool DateOs { get => _DateOs; set { _DateOs = value; OnPropertyChanged(nameof(DateOs)); } }
        public int DayOs { get => _DayOs; set { _DayOs = value; OnPropertyChanged(nameof(DayOs)); } }
        public int MonthOs { get => _MonthOs; set { _MonthOs = value; OnPropertyChanged(nameof(MonthOs)); } }
        public int YearOs { get => _YearOs; set { _YearOs = value; OnPropertyChanged(nameof(YearOs)); } }
        /// <summary>
        /// 0: place of birth given; 1: the form holds no place of birth.
        /// </summary>
        public int selType_PlaceBirth { get => _selType_PlaceBirth; set { _selType_PlaceBirth = value; OnPropertyChanged(nameof(selType_PlaceBirth)); } }
        public string Punkt { get => _Punkt; set { _Punkt = value; OnPropertyChanged(nameof(Punkt)); } }
        public string Distr { get => _Distr; set { _Distr = value; OnPropertyChanged(nameof(Distr)); } }
        public string Region { get => _Region; set { _Region = value; OnPropertyChanged(nameof(Region)); } }
        public string Country { get => _Country; set { _Country = value; OnPropertyChanged(nameof(Country)); } }
        public string Citizenship { get => _Citizenship; set { _Citizenship = value; OnPropertyChanged(nameof(Citizenship)); } }
        public DocTypeItem ConfirmDocTypeSelected { get => _ConfirmDocTypeSelected; set { _ConfirmDocTypeSelected = value; OnPropertyChanged(nameof(ConfirmDocTypeSelected)); } }
        public string ConfirmDocName { get => _ConfirmDocName; set { _ConfirmDocName = value; OnPropertyChanged(nameof(ConfirmDocName)); } }
        public string ConfirmDocSerRus { get => _ConfirmDocSerRus; set { _ConfirmDocSerRus = value; OnPropertyChanged(nameof(ConfirmDocSerRus)); } }
        public string ConfirmDocSerLat { get => _ConfirmDocSerLat; set { _ConfirmDocSerLat = value; OnPropertyChanged(nameof(ConfirmDocSerLat)); } }
        public string ConfirmDocNum { get => _ConfirmDocNum; set { _ConfirmDocNum = value; OnPropertyChanged(nameof(ConfirmDocNum)); } }
        public DateTime? ConfirmDocDate { get => _ConfirmDocDate; set { _ConfirmDocDate = value; OnPropertyChanged(nameof(ConfirmDocDate)); } }
        public string ConfirmDocKemVyd { get => _ConfirmDocKemVyd; set { _ConfirmDocKemVyd = value; OnPropertyChanged(nameof(ConfirmDocKemVyd)); } }
        public string ConfirmDocKemVydPodr { get => _ConfirmDocKemVydPodr; set { _ConfirmDocKemVydPodr = value; OnPropertyChanged(nameof(ConfirmDocKemVydPodr)); } }
        public string Reg_Addr { get => _Reg_Addr; set { _Reg_Addr = value; OnPropertyChanged(nameof(Reg_Addr)); } }
        public string Reg_Index { get => _Reg_Index; set { _Reg_Index = value; OnPropertyChanged(nameof(Reg_Index)); } }
        public string Fakt_Addr { get => _Fakt_Addr; set { _Fakt_Addr = value; OnPropertyChanged(nameof(Fakt_Addr)); } }
        public string Fakt_Index { get => _Fakt_Index; set { _Fakt_Index = value; OnPropertyChanged(nameof(Fakt_Index)); } }
        public string Phone { get => _Phone; set { _Phone = value; OnPropertyChanged(nameof(Phone)); } }
        public DateTime? selDate { get => _selDate; set { _selDate = value; OnPropertyChanged(nameof(selDate)); } }
        #endregion

        private void CountryBtn_Click()
        {
            // Reset so that a dictionary closed without a choice leaves the citizenship as it was.
            FormsOptions.isSaveBtn = false;
            _dialogService.ShowDialog_Diction2(_mainWindow, () =>
            {
                if (FormsOptions.isSaveBtn)
                    Citizenship = db.Countries.FirstOrDefault(x => x.ID == Transport.ID)?.Name;
            }, "Countries");
        }

        /// <summary>
        /// The address editor takes and gives the address through AdressEditor_Stat.
        /// </summary>
        private void EditAddress(bool reg)
        {
            // reg true edits the registration pair and false the actual-address pair. The callback
            // copies the holder's values back into the same pair.
            AdressEditor_Stat.address = reg ? Reg_Addr : Fakt_Addr;
            AdressEditor_Stat.index = reg ? Reg_Index : Fakt_Index;
            _dialogService.ShowDialog_AddressEditor(_mainWindow, () =>
            {
                if (reg) { Reg_Addr = AdressEditor_Stat.address; Reg_Index = AdressEditor_Stat.index; }
                else { Fakt_Addr = AdressEditor_Stat.address; Fakt_Index = AdressEditor_Stat.index; }
            });
        }

        /// <summary>
        /// Surname and first name are required; a СНИЛС, when given, must have 11 digits.
        /// </summary>
        public string Validate()
        {
            string msg = "";
            if (string.IsNullOrWhiteSpace(LastName)) msg += "Поле Фамилия обязательно к заполнению!\n";
            if (string.IsNullOrWhiteSpace(FirstName)) msg += "Поле Имя обязательно к заполнению!\n";
            // Only digits count, so "123-456-789 01" passes with 11, an empty field passes with 0,
            // and "12345" fails with 5.
            int snils = (Snils ?? "").Count(char.IsDigit);
            if (snils != 0 && snils != 11) msg += "СНИЛС должен состоять из 11 цифр!\n";
            // An empty string means the input is valid; otherwise there is one line per failed
            // rule.
            return msg;
        }

        public void saveBtn_Click()
        {
            try
            {
                string msg = Validate();
                if (msg != "")
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", msg, "Ok");
                    return;
                }
                // Keeps only the digits, so "123-456-789 01" becomes "12345678901".
                string digits = new string((Snils ?? "").Where(char.IsDigit).ToArray());
                // Validate has already ensured both names are non-blank, so Trim never meets null
                // here.
                staff.LastName = LastName.Trim();
                staff.FirstName = FirstName.Trim();
                staff.MiddleName = string.IsNullOrWhiteSpace(MiddleName) ? null : MiddleName.Trim();
                // The first nine digits are the number and the last two the control number:
                // "12345678901" gives "123456789" and 1. With no digits, both are cleared to null.
                staff.InsuranceNumber = digits.Length == 11 ? digits.Substring(0, 9) : null;
                staff.ControlNumber = digits.Length == 11 ? byte.Parse(digits.Substring(9)) : null;
                staff.INN = string.IsNullOrWhiteSpace(INN) ? null : INN.Trim();
                // Written as 1 when SexF is set and 0 otherwise, the same mapping Load reads back.
                staff.Sex = (byte)(SexF ? 1 : 0);
                // With a partial date the full birth date is cleared and the parts below are kept;
                // without one the parts are cleared.
                staff.DateBirth = DateOs ? null : DateBirth?.Date;

                adw_1.Type_DateBirth = (short)(DateOs ? 1 : 0);
                // Parts keep the 0 used for an unknown part, so day 0, month 5, year 1980 is
                // stored as 0, 5, 1980.
                adw_1.DateBirthDay_Os = DateOs ? (short?)DayOs : null;
                adw_1.DateBirthMonth_Os = DateOs ? (short?)MonthOs : null;
                adw_1.DateBirthYear_Os = DateOs ? (short?)YearOs : null;
                adw_1.Type_PlaceBirth = (short)selType_PlaceBirth;
                adw_1.Punkt = Punkt;
                adw_1.Distr = Distr;
                adw_1.Region = Region;
                adw_1.Country = Country;
                adw_1.Citizenship = Citizenship;
                // The blank entry and no selection both store null.
                adw_1.Doc_Type_ID = ConfirmDocTypeSelected == null || ConfirmDocTypeSelected.ID == 0 ? null : ConfirmDocTypeSelected.ID;
                adw_1.Doc_Name = ConfirmDocName;
                adw_1.Ser_Rus = ConfirmDocSerRus;
                adw_1.Ser_Lat = ConfirmDocSerLat;
                adw_1.Doc_Num = ConfirmDocNum;
                adw_1.Doc_Date = ConfirmDocDate?.Date;
                adw_1.Doc_Kem_Vyd = ConfirmDocKemVyd;
                adw_1.Doc_Kem_Vyd_Podr = ConfirmDocKemVydPodr;
                adw_1.Reg_Addr = Reg_Addr;
                adw_1.Reg_Index = Reg_Index;
                adw_1.Fakt_Addr = Fakt_Addr;
                adw_1.Fakt_Index = Fakt_Index;
                adw_1.Phone = Phone;
                adw_1.DateFilling = selDate?.Date;

                // ID 0 marks a row that was never saved. Loaded rows are already tracked and need
                // no Add.
                if (staff.ID == 0)
                    db.Staff.Add(staff);
                if (adw_1.ID == 0)
                {
                    // Linking through the navigation lets the single SaveChanges insert a new
                    // person first and give the questionnaire that person's StaffID.
                    adw_1.Staff = staff;
                    db.FormsADW_1.Add(adw_1);
                }
                db.SaveChanges();
                // The window closes only after a successful save.
                Close();
            }
            catch (Exception ex)
            {
                // A failure is logged and shown to the user, and the window stays open with the
                // input kept.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка! " + ex.Message, "Ok");
            }
        }
    }
}
