/*
 * Copies an existing ЕФС-1 form into a new database record, changing only the fields the user
 * edits in this dialog. The constructor loads lookup lists and the source form with the view
 * model's long-lived context. It then presets the signer fields, the assignee and the period from
 * that source. The bound properties carry the user's edits until SaveBtn runs validation() and
 * then savingForm(). savingForm rereads the source graph untracked in a fresh context, builds a
 * new FormsEFS_2023 with copied children of the kind chosen by TYPE (1, 2 or 3), and inserts it in
 * one SaveChanges call.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reactive;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    /// <summary>
    /// Each setter raises OnPropertyChanged with its own name, so the Avalonia bindings refresh.
    /// Several fields are set directly in the constructor path, before the window shows the data.
    /// </summary>
    public class EFS_CopyViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// This context lives as long as the view model. It serves the lookup lists, the source
        /// form shown at load time and the post lookups in ApplyZpPeriodAndPostSync; saving uses
        /// its own separate context.
        /// </summary>
        pu6Entities db = new pu6Entities();
        public long efsID;
        /// <summary>
        /// The dialog service and the window are kept so that message boxes can be owned by this
        /// window, and so that a successful save can close it.
        /// </summary>
        IDialogService _dialogService;
        Avalonia.Controls.Window _mainWindow;
        private DictionaryKvartal_Custom _kvartalDDL;
        private ObservableCollection<InsurerViewModel> _InsurerList;
        private Insurerlist _SelectedInsurerIndex;
        private DateTime? _DateUnderwrite;
        Logging log = new Logging();
        /// <summary>
        /// Keys 1 to 12 become Insurerlist.ID in both month lists. Case 2 of savingForm casts that
        /// ID to a byte and stores it as the month number, so the keys must stay the calendar month
        /// numbers.
        /// </summary>
        Dictionary<byte, string> months = new Dictionary<byte, string>() {
              {1, "01 - январь"},
              {2, "02 - февраль"},
              {3, "03 - март"},
              {4, "04 - апрель"},
              {5, "05 - май"},
              {6, "06 - июнь"},
              {7, "07 - июль"},
              {8, "08 - август"},
              {9, "09 - сентябрь"},
              {10, "10 - октябрь"},
              {11, "11 - ноябрь"},
              {12, "12 - декабрь"}
            };
        /// <summary>
        /// Backing collections are created up front, so EFS_Edit_Load can add to them through the
        /// getters without any null check.
        /// </summary>
        private ObservableCollection<DictionaryKvartal_Custom> _kvartalDDLItems = new ObservableCollection<DictionaryKvartal_Custom>();
        private ObservableCollection<Insurerlist> _MonthItems = new ObservableCollection<Insurerlist>();
        private ObservableCollection<Insurerlist> _ListCombo = new ObservableCollection<Insurerlist>();
        private Insurerlist _monthKODDL;
        private Insurerlist _Month;
        private string _DateUnderwriteColor = "Gray";
        private string _ConfirmLastNameColor = "Gray";
        private string _ConfirmFirstNameColor = "Gray";
        private string _ConfirmDolgn = "";
        /// <summary>
        /// The annulment date defaults to today's date with the time cut off. It is only used when
        /// Annuled_CheckBox is set during a type 1 copy.
        /// </summary>
        private DateTime? _Annuled_DateTime = DateTime.Now.Date;
        private string _ConfirmLastName = "";
        private string _ConfirmFirstName = "";
        private string _ConfirmMiddleName = "";
        /// <summary>
        /// yearKO, Year and ossYear all start at the current year. For type 3, EFS_Edit_Load may
        /// move ossYear on by one, and the user can edit any of them before saving.
        /// </summary>
        private int _yearKO = DateTime.Now.Year;
        private int _Year = DateTime.Now.Year;
        private int _ossYear = DateTime.Now.Year;
        /// <summary>
        /// The default correction number is used only if a type 3 source has no FormsOSS_2023 row.
        /// Otherwise EFS_Edit_Load replaces it with that row's KorNum.
        /// </summary>
        private string _korMaskedEditBox = "000";
        private ObservableCollection<Insurerlist> _monthKODDLItems = new ObservableCollection<Insurerlist>();
        /// <summary>
        /// typeDDL holds 1, 2 or 3 and is written into each copied Razd_1 row. This field starts at
        /// 1 without going through the setter, so korotm keeps its default false until the user
        /// changes the type.
        /// </summary>
        private int _typeDDL = 1;
        private bool _type1;
        private bool _type2;
        private bool _type3;
        private bool _korotm;
        private bool _Annuled_CheckBox;

        /// <summary>
        /// type selects which child collections get copied: 1 for SZV-TD staff, 2 for ZP Razd_1 and
        /// 3 for OSS. It must match the source form, because savingForm only loads and copies that
        /// one kind of child.
        /// </summary>
        public EFS_CopyViewModel(Avalonia.Controls.Window mainWindow, long id, int type)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                TYPE = type;
                EFS_Edit_Load(id, type);
                // The command is created after loading, so it exists even when EFS_Edit_Load has
                // logged an error and returned early.
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Copies the saved signer fields into the bindable properties, mapping null to "" so that
        /// the Length checks in validation() see strings. It then rebuilds the assignee combo list.
        /// The source's DateFilling replaces the date EFS_Edit_Load set just before this call.
        /// </summary>
        private void fillData(FormsEFS_2023 EFS)
        {
            try
            {
                DateUnderwrite = EFS.DateFilling;
                ConfirmDolgn = EFS.ConfirmDolgn ?? "";
                ConfirmLastName = EFS.ConfirmLastName ?? "";
                ConfirmFirstName = EFS.ConfirmFirstName ?? "";
                ConfirmMiddleName = EFS.ConfirmMiddleName ?? "";
                // ComboBoxItems picks its selection from the EFS property, not from the value
                // passed here, so EFS must be assigned before fillData runs.
                ComboBoxItems(EFS.AssigneeID);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the combo lists, sets visibility flags and window height for the form kind, then
        /// loads the source form. For type 3 it proposes the next reporting quarter. Any exception
        /// is logged and leaves the later steps undone.
        /// </summary>
        private void EFS_Edit_Load(long id, int type)
        {
            try
            {
                // Quarters are copied into plain DictionaryKvartal_Custom objects in the order the
                // query returns them. The "next quarter" step below depends on that list order.
                foreach (var kvartal in db.DictionaryKvartal.ToList())
                {
                    DictionaryKvartal_Custom kvrt = new DictionaryKvartal_Custom()
                    {
                        ID = kvartal.ID,
                        Code = kvartal.Code,
                        Name = kvartal.Name
                    };
                    kvartalDDLItems.Add(kvrt);
                }
                // The same Insurerlist instance is added to both month lists, so a selection in
                // either combo refers to the same object and the same month ID.
                foreach (var month in months)
                {
                    Insurerlist munthDDL = new Insurerlist { ID = month.Key, Drop = month.Value };
                    MonthItems.Add(munthDDL);
                    monthKODDLItems.Add(munthDDL);
                }

                // First() throws on an empty list. It cannot be empty here, because the months
                // dictionary always has twelve entries.
                monthKODDL = monthKODDLItems.First();
                Month = MonthItems.First();
                // type1 to type3 act as visibility flags for the window's sections. Values outside
                // 1 to 3 set no flag and leave the height unchanged.
                switch (type)
                {
                    case 1:
                        type1 = true;
                        type2 = false;
                        type3 = false;
                        _mainWindow.Height = 425;
                        break;
                    case 2:
                        type1 = false;
                        type2 = true;
                        type3 = false;
                        _mainWindow.Height = 425;
                        // Type 2 ends at 475 pixels, 50 more than the other kinds, which share
                        // 425.
                        _mainWindow.Height += 50;
                        break;
                    case 3:
                        type1 = false;
                        type2 = false;
                        type3 = true;
                        // Sets a default quarter before the source is read, so kvartalDDL is not
                        // null when the source has no OSS rows.
                        kvartalDDL = kvartalDDLItems.First();
                        _mainWindow.Height = 425;
                        break;
                }

                // First throws when no insurer has Options.InsID, and that sends control to the
                // catch before the source form is loaded. The date set here is overwritten by
                // fillData.
                DateUnderwrite = DateTime.Now.Date;              var Assignee = db.Insurer.First(x => x.ID == Options.InsID);
                // FormsOSS_2023 is eagerly included because the type 3 branch below reads its
                // first row. First throws if no form has this id, and the exception is logged.
                EFS = db.FormsEFS_2023.Include(x => x.FormsOSS_2023).First(x => x.ID == id);
                fillData(EFS);
                // Type 3 moves on one quarter from the source's first OSS row. Example: a source
                // in the last listed quarter of year Y gives year Y+1 and the first quarter; a
                // source in the second quarter gives the third quarter of the same year.
                if (type == 3)
                {
                    // With no OSS rows, the defaults stay: the "000" correction number, the
                    // current year and the first quarter.
                    if (EFS.FormsOSS_2023 != null && EFS.FormsOSS_2023.Any() && kvartalDDLItems.Count > 0)
                    {
                        var OSS = EFS.FormsOSS_2023.First();
                        korMaskedEditBox = OSS.KorNum;
                        // The year rollover compares against the last entry of kvartalDDLItems, so
                        // it depends on the quarters being listed in calendar order.
                        if (OSS.KvartalID == kvartalDDLItems.Last().ID)
                        {
                            ossYear = OSS.Year + 1;
                            kvartalDDL = kvartalDDLItems.First();
                        }
                        else
                        {
                            ossYear = OSS.Year;
                            int i = 0;
                            // A linear search for the source quarter's position. If the ID is
                            // absent, i stays 0 and the second listed quarter gets chosen.
                            for (int j = 0; j < kvartalDDLItems.Count; j++)
                            {
                                if (kvartalDDLItems[j].ID == OSS.KvartalID) { i = j; break; }
                            }
                            // The bound check keeps the index in range. If it fails, kvartalDDL
                            // keeps the first quarter set earlier in the switch.
                            if (i + 1 < kvartalDDLItems.Count) { kvartalDDL = kvartalDDLItems[i + 1]; }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public DictionaryKvartal_Custom kvartalDDL
        {
            get => _kvartalDDL;
            set
            {
                _kvartalDDL = value;
                OnPropertyChanged(nameof(kvartalDDL));
            }
        }

        public ObservableCollection<DictionaryKvartal_Custom> kvartalDDLItems
        {
            get => _kvartalDDLItems;
            set
            {

                _kvartalDDLItems = value;
                OnPropertyChanged(nameof(kvartalDDLItems));
            }
        }

        public ObservableCollection<Insurerlist> MonthItems
        {
            get => _MonthItems;
            set
            {
                _MonthItems = value;
                OnPropertyChanged(nameof(MonthItems));
            }
        }

        public ObservableCollection<Insurerlist> ListCombo
        {
            get => _ListCombo;
            set
            {
                _ListCombo = value;
                OnPropertyChanged(nameof(ListCombo));
            }
        }

        /// <summary>
        /// Rebuilds ListCombo from every insurer in the database, with the placeholder ID 0 ("not
        /// selected") first. It then selects the entry whose ID equals EFS.AssigneeID, or the
        /// placeholder when that is null.
        /// </summary>
        public void ComboBoxItems(long? id)
        {
            try
            {
                // ToList runs the query before the InsurerViewModel wrappers are built, so the
                // constructor runs in memory and not inside the database query.
                var innerJoinQuery = db.Insurer.ToList().Select(ins => { return new InsurerViewModel(ins); }).ToList();
                InsurerList = new ObservableCollection<InsurerViewModel>(innerJoinQuery);
                ListCombo.Clear();
                // ID 0 marks "no assignee". savingForm turns any selected ID of 0 or less into a
                // null AssigneeID.
                ListCombo.Add(new Insurerlist { ID = 0, Drop = "Страхователь не выбран" });
                foreach (var com in InsurerList)
                {
                    Insurerlist insItem = new Insurerlist { ID = com.ID, Drop = com.DropDownName.ToString() };
                    ListCombo.Add(insItem);
                }

                // If the stored assignee ID is not among the loaded insurers, FirstOrDefault
                // returns null and nothing is shown as selected. savingForm then also saves a null
                // assignee.
                SelectedInsurerIndex = EFS.AssigneeID == null ? ListCombo.Where(x => x.ID == 0).FirstOrDefault() : ListCombo.Where(x => x.ID == EFS.AssigneeID.Value).FirstOrDefault();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        public ObservableCollection<InsurerViewModel> InsurerList
        {
            get => _InsurerList;
            set
            {

                _InsurerList = value;
                OnPropertyChanged(nameof(InsurerList));
            }
        }

        /// <summary>
        /// Despite its name, this holds the selected Insurerlist object, not an index.
        /// </summary>
        public Insurerlist SelectedInsurerIndex
        {
            get { return _SelectedInsurerIndex; }
            set
            {
                _SelectedInsurerIndex = value;
                OnPropertyChanged(nameof(SelectedInsurerIndex));
            }
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveBtn { get; }
        public Action CloseAction { get; set; }
        public List<long> szvtdStaffListIds { get; set; }
        public List<long> zpListIds { get; set; }

        /// <summary>
        /// Holds the source form loaded by EFS_Edit_Load. savingForm uses only its ID and reloads
        /// the full graph elsewhere.
        /// </summary>
        public FormsEFS_2023 EFS
        {
            get; set;
        }
        public string action { get; set; }
        public int TYPE { get; set; }

        /// <summary>
        /// Reloads the source form untracked with only the children for TYPE. It builds a new
        /// FormsEFS_2023 from the dialog fields and attaches copied children. Then it inserts
        /// everything with one SaveChanges and closes the window. Database update errors are shown
        /// in a message box; any other exception is only logged.
        /// </summary>
        private void savingForm()
        {
            try
            {
                // A fresh context, disposed at the end of this block, keeps the insert apart from
                // the long-lived db used for display.
                using (var dbSaving = new pu6Entities())
                {
                    // With lazy loading off, only the collections named in the Include chains
                    // below are filled. Any other navigation of the source stays unloaded and is
                    // not copied.
                    dbSaving.ChangeTracker.LazyLoadingEnabled = false;

                    // AsNoTracking means the loaded entities are not attached to dbSaving. That
                    // lets case 3 reuse them as new rows and case 2 change them without writing
                    // anything back to the source.
                    IQueryable<FormsEFS_2023> rep = dbSaving.FormsEFS_2023.AsNoTracking();
                    // Each Include path must reach every level the matching copy branch walks. A
                    // missing ThenInclude would leave that level empty, and the copy would
                    // silently lose those rows.
                    switch (TYPE)
                    {
                        case 1:
                            rep = rep.Include(x => x.FormsSZV_TD_2020_Staff)
                                     .ThenInclude(x => x.FormsSZV_TD_2020_Staff_Events)
                                     .Include(x => x.FormsSZV_TD_2020_Staff)
                                     .ThenInclude(x => x.FormsSZV_TD_2020_Staff_AnnuledEvents);
                            break;
                        case 2:
                            rep = rep.Include(x => x.FormsZP_Razd_1)
                                     .ThenInclude(x => x.FormsZP_Razd_1_Staff)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP_schr)
                                     .Include(x => x.FormsZP_Razd_1)
                                     .ThenInclude(x => x.FormsZP_Razd_1_Staff)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP_souz)
                                     .Include(x => x.FormsZP_Razd_1)
                                     .ThenInclude(x => x.FormsZP_Razd_1_Staff)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP_vipl)
                                     .Include(x => x.FormsZP_Razd_1)
                                     .ThenInclude(x => x.FormsZP_Razd_1_Staff)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP_zvan)
                                     .Include(x => x.FormsZP_Razd_1)
                                     .ThenInclude(x => x.FormsZP_Razd_1_Staff)
                                     .ThenInclude(x => x.FormsZP_Razd_1_ZP)
                                     .ThenInclude(x => x.DictionaryPost)
                                     .Include(x => x.FormsZP_Razd_1)
                                     .ThenInclude(x => x.FormsZP_Razd_1_Staff)
                                     .ThenInclude(x => x.Staff);
                            break;
                        case 3:
                            rep = rep.Include(x => x.FormsOSS_2023)
                                     .ThenInclude(x => x.FormsOSS_2023_ISV)
                                     .Include(x => x.FormsOSS_2023)
                                     .ThenInclude(x => x.FormsOSS_2023_RPO)
                                     .Include(x => x.FormsOSS_2023)
                                     .ThenInclude(x => x.FormsOSS_2023_VED);
                            break;
                    }
                    // The source is looked up by EFS.ID, so the copy reflects the database at save
                    // time, not what the window loaded earlier.
                    var prevDetReport = rep.FirstOrDefault(x => x.ID == EFS.ID);
                    if (prevDetReport == null)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при копировании Формы ЕФС-1!", "Исходная форма ЕФС-1 не найдена в базе данных.", "Ok");
                        return;
                    }
                    // The new form takes InsurerID from the source and everything else from the
                    // dialog. DateUnderwrite.Value is safe here only because validation() rejects
                    // a null date before savingForm runs.
                    var cat = new FormsEFS_2023
                    {
                        InsurerID = prevDetReport.InsurerID,
                        DateFilling = DateUnderwrite.Value,
                        ConfirmLastName = ConfirmLastName ?? "",
                        ConfirmFirstName = ConfirmFirstName ?? "",
                        ConfirmMiddleName = ConfirmMiddleName ?? "",
                        ConfirmDolgn = ConfirmDolgn ?? "",
                        AssigneeID = ((SelectedInsurerIndex == null) || (SelectedInsurerIndex.ID <= 0)) ? null : SelectedInsurerIndex.ID
                    };
                    try
                    {
                        // All three branches add children to cat's collections only. The single
                        // Add(cat) below then inserts the whole graph.
                        switch (TYPE)
                        {
                            case 1:
                                // Type 1 builds new staff and event objects field by field. The
                                // foreign keys are left null so the new rows attach only through
                                // cat's collection.
                                foreach (var item in prevDetReport.FormsSZV_TD_2020_Staff)
                                {
                                    var staff = new FormsSZV_TD_2020_Staff
                                    {
                                        FormsSZV_TD_2020_ID = null,
                                        FormsEFS_2023_ID = null,
                                        StaffID = item.StaffID,
                                        ZayavOProdoljDate = item.ZayavOProdoljDate,
                                        ZayavOProdoljState = item.ZayavOProdoljState,
                                        ZayavOPredostDate = item.ZayavOPredostDate,
                                        ZayavOPredostState = item.ZayavOPredostState
                                    };

                                    // Every event is copied, including ones already annulled.
                                    // Their flags are kept unless the annul option below applies.
                                    foreach (var item1 in item.FormsSZV_TD_2020_Staff_Events)
                                    {
                                        // A null Annuled counts as not annulled.
                                        var wasDeleted1 = (item1.Annuled != null && item1.Annuled.Value);
                                        // With Annuled_CheckBox set, each event not yet annulled
                                        // is marked annulled in the copy. Events already annulled
                                        // keep their original flag and date.
                                        var willBeDeleted1 = (Annuled_CheckBox && !wasDeleted1);
                                        // AnnuleDate uses the date part of Annuled_DateTime, or
                                        // today if it is null. PrichinaID and GPHID values of 0 or
                                        // less become null, so they do not point at a missing
                                        // dictionary row.
                                        var staff1 = new FormsSZV_TD_2020_Staff_Events()
                                        {
                                            UUID = item1.UUID,
                                            TypesOfEvents_ID = item1.TypesOfEvents_ID,
                                            DateOfEvent = item1.DateOfEvent,
                                            Sovmestitel = item1.Sovmestitel,
                                            Svedenia = item1.Svedenia,
                                            Dolgn = item1.Dolgn,
                                            Department = item1.Department,
                                            Statya = item1.Statya,
                                            Punkt = item1.Punkt,
                                            OsnUvolName = item1.OsnUvolName,
                                            OsnUvolStartya = item1.OsnUvolStartya,
                                            OsnUvolChyast = item1.OsnUvolChyast,
                                            OsnUvolPunkt = item1.OsnUvolPunkt,
                                            OsnUvolPodPunkt = item1.OsnUvolPodPunkt,
                                            OsnUvolParagraph = item1.OsnUvolParagraph,
                                            Prichina = item1.Prichina,
                                            DateFrom = item1.DateFrom,
                                            Annuled = willBeDeleted1 ? true : item1.Annuled,
                                            AnnuleDate = willBeDeleted1 ? Annuled_DateTime?.Date ?? DateTime.Now.Date : item1.AnnuleDate,
                                            OsnName1 = item1.OsnName1,
                                            OsnDate1 = item1.OsnDate1,
                                            OsnNum1 = item1.OsnNum1,
                                            OsnSer1 = item1.OsnSer1,
                                            OsnName2 = item1.OsnName2,
                                            OsnDate2 = item1.OsnDate2,
                                            OsnNum2 = item1.OsnNum2,
                                            OsnSer2 = item1.OsnSer2,
                                            VydPoruchRaboty = item1.VydPoruchRaboty,
                                            KodVypFunc = item1.KodVypFunc,
                                            NorthRegion = item1.NorthRegion,
                                            KodVypFuncOKZ = item1.KodVypFuncOKZ,
                                            PrichinaID = item1.PrichinaID.HasValue ? (item1.PrichinaID.Value > 0 ? item1.PrichinaID : null) : null,
                                            GPHID = item1.GPHID.HasValue ? (item1.GPHID.Value > 0 ? item1.GPHID : null) : null,
                                            DateTo = item1.DateTo,
                                            RegNum1 = item1.RegNum1,
                                            RegNum2 = item1.RegNum2
                                        };
                                        staff.FormsSZV_TD_2020_Staff_Events.Add(staff1);
                                    }
                                    // Annulment records are copied with only their UUID and date.
                                    foreach (var item2 in item.FormsSZV_TD_2020_Staff_AnnuledEvents)
                                    {
                                        staff.FormsSZV_TD_2020_Staff_AnnuledEvents.Add(new FormsSZV_TD_2020_Staff_AnnuledEvents() { UUID_Annuled = item2.UUID_Annuled, Date_Annuled = item2.Date_Annuled });
                                    }
                                    cat.FormsSZV_TD_2020_Staff.Add(staff);
                                }

                                break;
                            case 2:
                                // Type 2 writes the dialog's period into the loaded source rows
                                // before cloning. Because the query was untracked, these changes
                                // exist only in memory.
                                foreach (var item in prevDetReport.FormsZP_Razd_1)
                                {
                                    // typeDDL 1 clears the Year_KO/Month_KO pair. Types 2 and 3
                                    // fill it from yearKO and monthKODDL. ApplyZpPeriodAndPostSync
                                    // relies on that pair being set whenever Type is not 1.
                                    item.Type = (byte)typeDDL;
                                    item.Year = (short)Year;
                                    item.Month = (byte)Month.ID;
                                    if (item.Type == 1) { item.Year_KO = null; item.Month_KO = null; }
                                    else if (item.Type == 2 || item.Type == 3)
                                    {
                                        item.Year_KO = (short)yearKO;
                                        item.Month_KO = (byte)monthKODDL.ID;
                                    }

                                    // Синхронизация периода и обработка должностей
                                    ApplyZpPeriodAndPostSync(item);

                                    // Клонируем Razd_1 для новой формы (после синхронизации)
                                    var zp1 = item.Clone();
                                    // After cloning, ID fields of 0 or less on each ZP row and on
                                    // its zvan rows are turned into null references. The cleanup
                                    // runs on the clone, so the source rows are not changed.
                                    foreach (var staff in zp1.FormsZP_Razd_1_Staff)
                                    {
                                        foreach (var zp in staff.FormsZP_Razd_1_ZP)
                                        {
                                            if (zp.DepartmentID.HasValue && zp.DepartmentID.Value <= 0)
                                                zp.DepartmentID = null;
                                            if (zp.PostID.HasValue && zp.PostID.Value <= 0)
                                                zp.PostID = null;
                                            if (zp.CategoryID.HasValue && zp.CategoryID.Value <= 0)
                                                zp.CategoryID = null;
                                            if (zp.VredID.HasValue && zp.VredID.Value <= 0)
                                                zp.VredID = null;
                                            if (zp.KY.HasValue && zp.KY.Value <= 0)
                                                zp.KY = null;

                                            foreach (var zvan in zp.FormsZP_Razd_1_ZP_zvan)
                                            {
                                                if (zvan.UchID.HasValue && zvan.UchID.Value <= 0)
                                                    zvan.UchID = null;
                                                if (zvan.PochID.HasValue && zvan.PochID.Value <= 0)
                                                    zvan.PochID = null;
                                            }
                                        }
                                    }

                                    // Only the clone is attached to the new form. The changed
                                    // source row itself is never added to dbSaving.
                                    cat.FormsZP_Razd_1.Add(zp1);
                                }

                                break;
                            case 3:
                                // Type 3 reuses the loaded OSS rows and their ISV, RPO and VED
                                // children as the new rows. It does not build fresh objects.
                                foreach (var item in prevDetReport.FormsOSS_2023)
                                {
                                    // Primary keys and the parent key are reset to 0, so the rows
                                    // are inserted with new keys and not the source's keys.
                                    item.ID = 0;
                                    item.FormsEFS_2023_ID = 0;
                                    // The parent navigation is cleared so the row attaches only
                                    // through cat's collection, not to the source form.
                                    item.FormsEFS_2023 = null;
                                    // The copy takes the correction number, year and quarter from
                                    // the dialog. kvartalDDL must be non-null here, and
                                    // EFS_Edit_Load sets it for type 3.
                                    item.KorNum = korMaskedEditBox;
                                    item.Year = (short)(ossYear);
                                    // The reference navigations are cleared, so only the KvartalID
                                    // scalar decides the quarter. The DictionaryOBType link is
                                    // dropped as well.
                                    item.KvartalID = kvartalDDL.ID;
                                    item.DictionaryKvartal = null;
                                    item.DictionaryOBType = null;
                                    // Each child's key and parent link are reset, so it is
                                    // inserted with a new key and tied to the new OSS row only
                                    // through the collection it sits in.
                                    foreach (var item1 in item.FormsOSS_2023_ISV)
                                    {
                                        item1.FormsOSS_2023_ID = 0;
                                        item1.FormsOSS_2023 = null;
                                        item1.ID = 0;
                                    }
                                    foreach (var item2 in item.FormsOSS_2023_RPO)
                                    {
                                        item2.FormsOSS_2023_ID = 0;
                                        item2.FormsOSS_2023 = null;
                                        item2.ID = 0;
                                    }
                                    foreach (var item3 in item.FormsOSS_2023_VED)
                                    {
                                        item3.FormsOSS_2023_ID = 0;
                                        item3.FormsOSS_2023 = null;
                                        item3.ID = 0;
                                    }
                                    cat.FormsOSS_2023.Add(item);
                                }
                                break;
                        }


                        // Add marks cat and every reachable untracked child as Added, so one
                        // SaveChanges inserts the whole graph.
                        dbSaving.FormsEFS_2023.Add(cat);
                        dbSaving.SaveChanges();
                        // The window closes only after a successful save. A DbUpdateException
                        // skips this line and keeps the dialog open.
                        _mainWindow.Close();
                    }
                    catch (Microsoft.EntityFrameworkCore.DbUpdateException ex)
                    {
                        // The inner exception message is appended on a new line when present,
                        // because it usually carries the database's own error text.
                        var _innerErrors = ex.InnerException != null ? ex.InnerException.Message : "";
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при копировании Формы ЕФС-1! Код ошибки: ", ex.Message + (string.IsNullOrEmpty(_innerErrors) ? "" : " \n" + _innerErrors), "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Saves only when validation() passes. Otherwise the failing inputs are marked in red
        /// where a color property exists, and nothing is written.
        /// </summary>
        public void SaveBtn_Click()
        {
            if (validation())
            {
                savingForm();
            }
        }

        /// <summary>
        /// Checks every rule and does not stop at the first failure, so all the red markers show at
        /// once. It returns false if any rule fails.
        /// </summary>
        private bool validation()
        {
            bool result = true;
            // A null date fails because savingForm reads DateUnderwrite.Value.
            if (DateUnderwrite == null)
            {
                DateUnderwriteColor = "Red";
                result = false;
            }
            // At least one of last name or first name is required. Only when both are empty are
            // both marked red.
            if ((string.IsNullOrEmpty(ConfirmLastName)) && (string.IsNullOrEmpty(ConfirmFirstName)))
            {
                ConfirmLastNameColor = "Red";
                ConfirmFirstNameColor = "Red";
                result = false;
            }
            // Annulling without a date fails, but no color property is changed for it.
            if (Annuled_CheckBox)
            {
                if (Annuled_DateTime == null)
                {
                    result = false;
                }
            }

            // A field may be empty, but a non-empty value made only of whitespace fails. For
            // example, "" passes, while "  " fails.
            if (ConfirmDolgn != null && ConfirmDolgn.Length > 0 && string.IsNullOrWhiteSpace(ConfirmDolgn)) result = false;
            if (ConfirmLastName != null && ConfirmLastName.Length > 0 && string.IsNullOrWhiteSpace(ConfirmLastName)) result = false;
            if (ConfirmFirstName != null && ConfirmFirstName.Length > 0 && string.IsNullOrWhiteSpace(ConfirmFirstName)) result = false;
            if (ConfirmMiddleName != null && ConfirmMiddleName.Length > 0 && string.IsNullOrWhiteSpace(ConfirmMiddleName)) result = false;
            return result;
        }

        /// <summary>
        /// The color properties hold color names as strings for the view to bind to. They start as
        /// "Gray" and validation() only ever sets them to "Red".
        /// </summary>
        public string DateUnderwriteColor
        {
            get => _DateUnderwriteColor;
            set
            {
                _DateUnderwriteColor = value;
                OnPropertyChanged(nameof(DateUnderwriteColor));
            }
        }

        public string ConfirmLastNameColor
        {
            get => _ConfirmLastNameColor;
            set
            {
                _ConfirmLastNameColor = value;
                OnPropertyChanged(nameof(ConfirmLastNameColor));
            }
        }

        public string ConfirmFirstNameColor
        {
            get => _ConfirmFirstNameColor;
            set
            {
                _ConfirmFirstNameColor = value;
                OnPropertyChanged(nameof(ConfirmFirstNameColor));
            }
        }

        public string ConfirmDolgn
        {
            get => _ConfirmDolgn;
            set
            {
                _ConfirmDolgn = value;
                OnPropertyChanged(nameof(ConfirmDolgn));
            }
        }

        public DateTime? Annuled_DateTime
        {
            get => _Annuled_DateTime;
            set
            {
                _Annuled_DateTime = value;
                OnPropertyChanged(nameof(Annuled_DateTime));
            }
        }

        public string ConfirmLastName
        {
            get => _ConfirmLastName;
            set
            {
                _ConfirmLastName = value;
                OnPropertyChanged(nameof(ConfirmLastName));
            }
        }

        public string ConfirmFirstName
        {
            get => _ConfirmFirstName;
            set
            {
                _ConfirmFirstName = value;
                OnPropertyChanged(nameof(ConfirmFirstName));
            }
        }

        public string ConfirmMiddleName
        {
            get => _ConfirmMiddleName;
            set
            {
                _ConfirmMiddleName = value;
                OnPropertyChanged(nameof(ConfirmMiddleName));
            }
        }

        public DateTime? DateUnderwrite
        {
            get => _DateUnderwrite;
            set
            {
                _DateUnderwrite = value;
                OnPropertyChanged(nameof(DateUnderwrite));
            }
        }

        /// <summary>
        /// yearKO and monthKODDL supply Year_KO and Month_KO only for ZP types 2 and 3.
        /// </summary>
        public int yearKO
        {
            get => _yearKO;
            set
            {
                _yearKO = value;
                OnPropertyChanged(nameof(yearKO));
            }
        }

        public int Year
        {
            get => _Year;
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }

        /// <summary>
        /// ossYear is cast to short when it is written to the OSS copy.
        /// </summary>
        public int ossYear
        {
            get => _ossYear;
            set
            {
                _ossYear = value;
                OnPropertyChanged(nameof(ossYear));
            }
        }

        /// <summary>
        /// korMaskedEditBox is bound to the correction-number editor and becomes KorNum of every
        /// copied OSS row.
        /// </summary>
        public string korMaskedEditBox
        {
            get => _korMaskedEditBox;
            set
            {
                _korMaskedEditBox = value;
                OnPropertyChanged(nameof(korMaskedEditBox));
            }
        }

        public ObservableCollection<Insurerlist> monthKODDLItems
        {
            get => _monthKODDLItems;
            set
            {
                _monthKODDLItems = value;
                OnPropertyChanged(nameof(monthKODDLItems));
            }
        }

        /// <summary>
        /// monthKODDL must not be null for ZP types 2 and 3, because savingForm reads its ID.
        /// </summary>
        public Insurerlist monthKODDL
        {
            get => _monthKODDL;
            set
            {
                _monthKODDL = value;
                OnPropertyChanged(nameof(monthKODDL));
            }
        }

        public Insurerlist Month
        {
            get => _Month;
            set
            {
                _Month = value;
                OnPropertyChanged(nameof(Month));
            }
        }

        /// <summary>
        /// Changing the type also notifies TypeDdlIndex, so the 0-based combo stays in step, and
        /// sets korotm. Type 1 hides the correction period; types 2 and 3 show it. Other values
        /// leave korotm as it is.
        /// </summary>
        public int typeDDL
        {
            get => _typeDDL;
            set
            {
                _typeDDL = value;
                OnPropertyChanged(nameof(typeDDL));
                OnPropertyChanged(nameof(TypeDdlIndex));
                switch (typeDDL)
                {
                    case 1:
                        korotm = false;
                        break;
                    case 2:
                        korotm = true;
                        break;
                    case 3:
                        korotm = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Индекс выбранного типа формы ЗП для ComboBox (0-базированный)
        /// </summary>
        public int TypeDdlIndex
        {
            // Maps the combo's 0-based index to typeDDL. For example, index 2 gives type 3, and
            // type 1 gives index 0.
            get => typeDDL - 1;
            set => typeDDL = value + 1;
        }

        public bool type1
        {
            get => _type1;
            set
            {
                _type1 = value;
                OnPropertyChanged(nameof(type1));
            }
        }

        public bool type2
        {
            get => _type2;
            set
            {
                _type2 = value;
                OnPropertyChanged(nameof(type2));
            }
        }

        public bool type3
        {
            get => _type3;
            set
            {
                _type3 = value;
                OnPropertyChanged(nameof(type3));
            }
        }

        /// <summary>
        /// korotm is the visibility flag for the correction-period inputs and is set only through
        /// typeDDL.
        /// </summary>
        public bool korotm
        {
            get => _korotm;
            set
            {
                _korotm = value;
                OnPropertyChanged(nameof(korotm));
            }
        }

        /// <summary>
        /// When set, a type 1 copy marks every event that is not yet annulled as annulled, and
        /// validation() then requires Annuled_DateTime.
        /// </summary>
        public bool Annuled_CheckBox
        {
            get => _Annuled_CheckBox;
            set
            {
                _Annuled_CheckBox = value;
                OnPropertyChanged(nameof(Annuled_CheckBox));
            }
        }

        /// <summary>
        /// Синхронизация периода сотрудников с периодом формы
        /// и замена должностей с буквенным кодом (с июля 2026 года)
        /// </summary>
        private void ApplyZpPeriodAndPostSync(FormsZP_Razd_1 newItem)
        {
            // Если нет сотрудников, ничего не делаем
            if (newItem.FormsZP_Razd_1_Staff == null) return;

            // Синхронизация периода сотрудников с периодом формы
            foreach (var staff in newItem.FormsZP_Razd_1_Staff)
            {
                // Расчёт дней в месяце для обработки переходящих дней (например, 30 февраля -> 28 февраля)
                if (newItem.Type != 1)
                {
                    // Moves both staff period dates into the form's month and keeps the day but
                    // clamps it to the month's length. For example, a Period_S on the 31st moved
                    // to February 2025 becomes 28 February. Year_KO and Month_KO must be set here,
                    // or .Value throws.
                    int daysInMonth = DateTime.DaysInMonth(newItem.Year_KO.Value, (int)newItem.Month_KO.Value);
                    staff.Period_S = new DateTime(newItem.Year_KO.Value, (int)newItem.Month_KO.Value, daysInMonth < staff.Period_S.Day ? daysInMonth : staff.Period_S.Day);
                    staff.Period_PO = new DateTime(newItem.Year_KO.Value, (int)newItem.Month_KO.Value, daysInMonth < staff.Period_PO.Day ? daysInMonth : staff.Period_PO.Day);
                }
                else
                {
                    // Type 1 uses the form's own Year and Month, with the same clamping.
                    int daysInMonth = DateTime.DaysInMonth(newItem.Year, (int)newItem.Month);
                    staff.Period_S = new DateTime(newItem.Year, (int)newItem.Month, daysInMonth < staff.Period_S.Day ? daysInMonth : staff.Period_S.Day);
                    staff.Period_PO = new DateTime(newItem.Year, (int)newItem.Month, daysInMonth < staff.Period_PO.Day ? daysInMonth : staff.Period_PO.Day);
                }
            }

            // С июля 2026 года: замена должностей с буквенным кодом на аналог из справочника
            if ((newItem.Year > 2026) || ((newItem.Year == 2026) && (newItem.Month >= 7)))
            {
                // Сбор всех проблемных сотрудников для отчета
                var problematicPosts = new List<string>();

                // Перебираем всех сотрудников в текущем документе
                foreach (var staff in newItem.FormsZP_Razd_1_Staff)
                {
                    // The post sync runs only for periods from July 2026 on. For example, 2026/6
                    // skips it and 2026/7 runs it. Staff with no ZP collection are skipped.
                    if (staff.FormsZP_Razd_1_ZP == null) continue;

                    // Перебираем все записи сотрудника
                    foreach (var zp in staff.FormsZP_Razd_1_ZP)
                    {
                        // Ищем должности с буквами в Code
                        if (zp.DictionaryPost != null && zp.DictionaryPost.Code != null &&
                            zp.DictionaryPost.Code.Any(char.IsLetter))
                        {
                            // Ищем записи с таким же Name в справочнике
                            var matchingPostsList = db.DictionaryPost
                                .Where(x => x.Name == zp.DictionaryPost.Name)
                                .ToList();

                            // The match list includes the current post itself, so a count of 2 or
                            // more means at least one other post has the same name. The first such
                            // post whose code has no letters replaces it. If none qualifies, the
                            // row is left unchanged and not reported.
                            if (matchingPostsList != null && matchingPostsList.Count >= 2)
                            {
                                // Ищем запись без букв в Code
                                var replacement = matchingPostsList
                                    .FirstOrDefault(x => !(x.Code.Any(char.IsLetter)));

                                // PostID and the navigation are both set, so the clone taken later
                                // carries the new post.
                                if (replacement != null)
                                {
                                    // Заменяем должность на найденный аналог
                                    zp.PostID = replacement.ID;
                                    zp.DictionaryPost = replacement;
                                }
                            }
                            else
                            {
                                // Записей нет либо всего одна запись. Добавляем в отчет, не изменяя документ
                                if (staff.Staff != null)
                                {
                                    // Only rows whose staff record is loaded are reported. Rows
                                    // with a lettered post and no alternative are left unchanged.
                                    string lastName = staff.Staff.LastName ?? "";
                                    string middleName = staff.Staff.MiddleName ?? "";
                                    string firstName = staff.Staff.FirstName ?? "";
                                    // Each report line reads "LastName FirstName MiddleName,
                                    // Code-Name". Trim removes the leading space left when the
                                    // last name is empty.
                                    string entry = $"{lastName} {firstName} {middleName}, {zp.DictionaryPost.Code}-{zp.DictionaryPost.Name}".Trim();
                                    
                                    // Проверяем дубликаты
                                    if (!problematicPosts.Contains(entry))
                                    {
                                        // Duplicates are skipped, so a person with the same post
                                        // on several ZP rows appears once.
                                        problematicPosts.Add(entry);
                                    }
                                }
                            }
                        }
                    }
                }

                // Записываем отчет с проблемными сотрудниками
                if (problematicPosts.Count > 0)
                {
                    try
                    {
                        // The report is written to the user's desktop folder.
                        var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        // The timestamp in the file name gives each run its own file instead of
                        // overwriting an earlier report.
                        var reportFileName = $"Отчет_НеСинхронизированные_{DateTime.Now:yyyyMMdd_HHmmss}.txt";
                        var reportPath = System.IO.Path.Combine(desktopPath, reportFileName);
                        // The lines are written as UTF-8 so the Cyrillic names stay readable, then
                        // a message box shows the full path.
                        System.IO.File.WriteAllLines(reportPath, problematicPosts, System.Text.Encoding.UTF8);
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Отчет готов", 
                            $"Сформирован отчет о несинхронизированных сотрудниках.\nФайл сохранен по пути: \n{reportPath}", "Ok");
                    }
                    catch (Exception ex)
                    {
                        // A failure to write the report is only shown to the user. It does not
                        // stop the copy, and savingForm goes on to save the form.
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", 
                            $"Ошибка при сохранении отчета: {ex.Message}", "Ok");
                    }
                }
            }
        }

        /// <summary>
        /// A combo entry pairing an ID with display text. It is used for insurers, where ID 0 means
        /// none, and for months, where ID is the month number.
        /// </summary>
        public class Insurerlist
        {
            public long ID { get; set; }
            public string Drop { get; set; }

            /// <summary>
            /// The combo shows an item through ToString, so the text it displays is Drop.
            /// </summary>
            public override string ToString()
            {
                return Drop;
            }
        }

        /// <summary>
        /// A detached copy of a quarter dictionary row, so the combo does not hold entities from
        /// the context.
        /// </summary>
        public class DictionaryKvartal_Custom
        {
            public long ID { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }

            /// <summary>
            /// The quarter combo shows Name, while savingForm stores only ID.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }
    }
}
