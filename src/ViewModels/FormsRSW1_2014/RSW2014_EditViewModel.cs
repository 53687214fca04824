/*
 * Holds the bindable state of an edit window for a contribution calculation form. It covers header
 * fields, the signer or representative and their confirming document, six section tables, and a
 * large set of row values. Setters raise PropertyChanged for their own name and, where needed, for
 * the read-only properties computed from them, so bound flags, labels and totals refresh. The
 * editLoad flag separates loading from user edits: while it is true, the CorrectionNum,
 * PeriodSelInd and ManualContributionInput setters skip their writes to RSWdata and their
 * follow-up calls. Many labels and headers switch wording when yearType is 2015.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PU.ViewModels.FormsRSW1_2014 {
    public partial class RSW2014_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged {
        private PU.Models.pu6Entities db;
        private PU.Services.IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        private PU.Services.Logging log;

        /// <summary>
        /// While true, the CorrectionNum, PeriodSelInd and ManualContributionInput setters only
        /// store the value and raise notices, so assigning properties during loading neither
        /// overwrites RSWdata nor triggers refreshes or prompts. It starts false, so every setter
        /// call on a fresh instance is treated as a user edit.
        /// </summary>
        private bool editLoad = false;
        /// <summary>
        /// The section lists start empty (a new form); in edit mode LoadSections fills them.
        /// </summary>
        private List<PU.Models.FormsRSW2014_1_Razd_2_1> RSW_2_1_List = new List<PU.Models.FormsRSW2014_1_Razd_2_1>();
        private List<PU.Models.FormsRSW2014_1_Razd_2_4> RSW_2_4_List = new List<PU.Models.FormsRSW2014_1_Razd_2_4>();
        private List<PU.Models.FormsRSW2014_1_Razd_3_4> RSW_3_4_List = new List<PU.Models.FormsRSW2014_1_Razd_3_4>();
        private List<PU.Models.FormsRSW2014_1_Razd_4> RSW_4_List = new List<PU.Models.FormsRSW2014_1_Razd_4>();
        private List<PU.Models.FormsRSW2014_1_Razd_5> RSW_5_List = new List<PU.Models.FormsRSW2014_1_Razd_5>();
        private List<PU.Models.FormsRSW2014_1_Razd_6_1> RSW_6_1_List = new List<PU.Models.FormsRSW2014_1_Razd_6_1>();
        private List<PU.Models.RaschetPeriodContainer> availPeriods, periodsOfYear;
        private List<PU.Models.TariffCode> tariffCodes;
        /// <summary>
        /// IsOtherDocument indexes this list with ConfirmDocTypeSelInd, so its order must match the
        /// entries of ConfirmDocTypeList. It must be non-null once a representative is selected and
        /// the document index is 0 or more.
        /// </summary>
        private List<PU.Models.DocumentTypes> docTypes;

        public Action CloseAction { get; set; }
        /// <summary>
        /// Only the exact string "add" makes IsAddMode true; any other value, including null, does
        /// not.
        /// </summary>
        public string action { get; set; }

        /// <summary>
        /// Target of the CorrectionNum setter's write-through; while it is null, that write and the
        /// calls after it are skipped.
        /// </summary>
        public PU.Models.FormsRSW2014_1_1 RSWdata { get; set; }
        public PU.Models.FormsRSW2014_1_1 RSWdataPrev { get; set; }

        /// <summary>
        /// These commands are get-only, so they can only be assigned in a constructor or an
        /// initializer.
        /// </summary>
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveBtn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelBtn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ClearDocTypeBtn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add2_1Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit2_1Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del2_1Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Recalc2_1Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add2_4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit2_4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del2_4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add3_4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit3_4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del3_4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Recalc4Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add5Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit5Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del5Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Add6Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Edit6Btn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Del6Btn { get; }

        private short _yearType;
        /// <summary>
        /// Raises only "yearType"; the labels, headers and the Show2014OnlySections and IsYear2015
        /// flags computed from it get no notice from this setter.
        /// </summary>
        public short yearType { get => _yearType; set { _yearType = value; OnPropertyChanged("yearType"); } }

        private decimal? _CorrectionNum;
        public decimal? CorrectionNum
        {
            get { return _CorrectionNum; }
            set
            {
                _CorrectionNum = value;
                OnPropertyChanged("CorrectionNum");
                // Both derived flags depend on this number, so they are re-announced with it.
                OnPropertyChanged("IsCorrectionTypeEnabled");
                OnPropertyChanged("CanFillSection2_1");
                // Once the number is 0 or null, the type selection is reset to -1 (no item),
                // because a type applies only to a nonzero number.
                if (!IsCorrectionTypeEnabled)
                {
                    CorrectionTypeSelInd = -1;
                }
                // The write-through is skipped during loading and while no entity is attached.
                if (!editLoad && RSWdata != null)
                {
                    // The explicit decimal-to-byte cast drops the fraction, so 2.7 is stored as 2,
                    // and null is stored as 0. A value outside 0 to 255 after truncation makes the
                    // cast throw OverflowException.
                    RSWdata.CorrectionNum = value.HasValue ? (byte)value.Value : (byte)0;
                    // These two calls run only after RSWdata.CorrectionNum holds the new value,
                    // changeUniqIdentifier first and then RefreshSection6.
                    changeUniqIdentifier();
                    RefreshSection6();
                }
            }
        }

        /// <summary>
        /// GetValueOrDefault turns null into 0, so null and 0 both give false. For example, 1 gives
        /// true.
        /// </summary>
        public bool IsCorrectionTypeEnabled => CorrectionNum.GetValueOrDefault() != 0;
        /// <summary>
        /// Section 2.1 can be filled only while CorrectionNum is 0 or null.
        /// </summary>
        public bool CanFillSection2_1 => !IsCorrectionTypeEnabled;
        public bool IsAddMode => action == "add";
        /// <summary>
        /// These flags read a static option on every get and are not cached. No setter here
        /// announces a change of that option, so the view picks up a new option value only when it
        /// reads the property again.
        /// </summary>
        public bool IsImportedFormEditable => PU.Classes.Options.inputTypeRSW1 == 2;
        public bool IsManualOrImportedFormEditable => PU.Classes.Options.inputTypeRSW1 == 0 || PU.Classes.Options.inputTypeRSW1 == 2;
        /// <summary>
        /// Re-announced from the ManualContributionInput setter, which is the only place shown that
        /// raises it.
        /// </summary>
        public bool AreContributionFieldsEditable => ManualContributionInput || IsImportedFormEditable;
        /// <summary>
        /// Any year other than 2015, including 0 before a year is set, gets the 2014 layout.
        /// </summary>
        public bool Show2014OnlySections => yearType != 2015;
        public bool IsYear2015 => yearType == 2015;

        /// <summary>
        /// A fixed two-entry list indexed by ReducedRateSelInd, so 0 and 1 are the valid selections
        /// and -1 means none.
        /// </summary>
        public ObservableCollection<string> ReducedRateList { get; } = new ObservableCollection<string>(new List<string> { "Отсутствует", "Имеет право" });

        private int _ReducedRateSelInd;
        public int ReducedRateSelInd { get => _ReducedRateSelInd; set { _ReducedRateSelInd = value; OnPropertyChanged("ReducedRateSelInd"); } }

        /// <summary>
        /// Each label below tests only for yearType 2015; every other year gets the second string.
        /// </summary>
        public string CorrectionNumberLabel => yearType == 2015 ? "Номер уточнения" : "Номер корректировки";
        public string CorrectionTypeLabel => yearType == 2015 ? "Причина уточнения" : "Тип корректировки";
        public string Section33Header => yearType == 2015 ? "Раздел 3.1" : "Раздел 3.3";
        public string Section35Header => yearType == 2015 ? "Раздел 3.2" : "Раздел 3.5";
        public string Section36Header => yearType == 2015 ? "Раздел 3.3" : "Раздел 3.6";
        public string RecalculationRowLabel => yearType == 2015 ? "Сумма перерасчета страховых взносов за предыдущие отчетные (расчетные) периоды с начала расчетного периода" : "Доначислено страховых взносов с начала расчетного периода, всего";
        public string AboveBaseRowLabel => yearType == 2015 ? "в т.ч., с сумм, превышающих предельную величину базы для начисления страховых взносов" : "в т.ч. с сумм, превышающих предельную величину базы";
        public string InsurancePensionLabel => yearType == 2015 ? "на финансирование страховой пенсии" : "страховая часть";
        public string FundedPensionLabel => yearType == 2015 ? "на финансирование накопительной пенсии" : "накопительная часть";
        public string Section4Title => yearType == 2015 ? "Раздел 4. Суммы перерасчета страховых взносов с начала расчетного периода" : "Раздел 4. Суммы доначисленных страховых взносов с начала расчетного периода";
        public string WindowTitle
        {
            get
            {
                // Falls back to the bare title whenever the index is out of range. Examples are -1
                // while nothing is selected, or an index of 4 after PeriodsList has shrunk to 3
                // items. PeriodsList must be non-null when the title is read.
                if (PeriodSelInd < 0 || PeriodSelInd >= PeriodsList.Count)
                    return "Форма расчета страховых взносов РСВ-1";
                else
                    return "Форма расчета страховых взносов РСВ-1 - [ " + PeriodsList[PeriodSelInd] + " ]";
            }
        }

        private ObservableCollection<string> _CorrectionTypeList;
        public ObservableCollection<string> CorrectionTypeList { get => _CorrectionTypeList; set { _CorrectionTypeList = value; OnPropertyChanged("CorrectionTypeList"); } }

        private int _CorrectionTypeSelInd;
        public int CorrectionTypeSelInd { get => _CorrectionTypeSelInd; set { _CorrectionTypeSelInd = value; OnPropertyChanged("CorrectionTypeSelInd"); } }

        private ObservableCollection<string> _YearsList;
        public ObservableCollection<string> YearsList { get => _YearsList; set { _YearsList = value; OnPropertyChanged("YearsList"); } }

        private int _YearSelInd;
        /// <summary>
        /// Every set calls periodsList_upd, even when the value does not change, and there is no
        /// editLoad check here, unlike in PeriodSelInd.
        /// </summary>
        public int YearSelInd { get => _YearSelInd; set { _YearSelInd = value; OnPropertyChanged("YearSelInd"); periodsList_upd(); } }

        private ObservableCollection<string> _PeriodsList;
        public ObservableCollection<string> PeriodsList { get => _PeriodsList; set { _PeriodsList = value; OnPropertyChanged("PeriodsList"); } }

        private int _PeriodSelInd;
        public int PeriodSelInd
        {
            get => _PeriodSelInd;
            set
            {
                _PeriodSelInd = value;
                OnPropertyChanged("PeriodSelInd");
                // The title embeds the selected period's text, so it is re-announced with the
                // index.
                OnPropertyChanged("WindowTitle");
                // getPrevData runs on every set, including during loading; the two calls below run
                // only on user changes, in this order.
                getPrevData();

                if (!editLoad)
                {
                    LoadPriorPeriodValues();
                    RefreshSection6();
                }
            }
        }

        private bool _WorkStop;
        public bool WorkStop { get => _WorkStop; set { _WorkStop = value; OnPropertyChanged("WorkStop"); } }

        private decimal? _CountEmployers;
        public decimal? CountEmployers { get => _CountEmployers; set { _CountEmployers = value; OnPropertyChanged("CountEmployers"); } }

        private decimal? _CountAverageEmployers;
        public decimal? CountAverageEmployers { get => _CountAverageEmployers; set { _CountAverageEmployers = value; OnPropertyChanged("CountAverageEmployers"); } }

        private decimal? _CountConfirmDoc;
        public decimal? CountConfirmDoc { get => _CountConfirmDoc; set { _CountConfirmDoc = value; OnPropertyChanged("CountConfirmDoc"); } }

        private DateTime? _DateUnderwrite;
        public DateTime? DateUnderwrite { get => _DateUnderwrite; set { _DateUnderwrite = value; OnPropertyChanged("DateUnderwrite"); } }

        private DateTime? _dateEnd;
        public DateTime? dateEnd { get => _dateEnd; set { _dateEnd = value; OnPropertyChanged("dateEnd"); } }

        private bool _ManualContributionInput;
        /// <summary>
        /// Setting this to false outside loading calls PromptRecalculateAdditionalContributions.
        /// Setting false again while it is already false prompts again. Setting true, or any set
        /// while editLoad is true, only raises the two notices.
        /// </summary>
        public bool ManualContributionInput
        {
            get => _ManualContributionInput;
            set
            {
                _ManualContributionInput = value;
                OnPropertyChanged("ManualContributionInput");
                OnPropertyChanged("AreContributionFieldsEditable");
                if (value == false)
                {
                    if (!editLoad)
                    {
                        PromptRecalculateAdditionalContributions();
                    }
                }
            }
        }
        private ObservableCollection<string> _ConfirmTypeList;
        public ObservableCollection<string> ConfirmTypeList { get => _ConfirmTypeList; set { _ConfirmTypeList = value; OnPropertyChanged("ConfirmTypeList"); } }

        private int _ConfirmTypeSelInd;
        public int ConfirmTypeSelInd
        {
            get => _ConfirmTypeSelInd;
            set
            {
                _ConfirmTypeSelInd = value;
                OnPropertyChanged("ConfirmTypeSelInd");
                // Both flags are computed from this index, so each change re-announces them.
                OnPropertyChanged("IsRepresentative");
                OnPropertyChanged("IsOtherDocument");
            }
        }

        /// <summary>
        /// Index 0 and -1 both mean not a representative; any index above 0 counts as a
        /// representative.
        /// </summary>
        public bool IsRepresentative => ConfirmTypeSelInd > 0;

        private string _ConfirmLastName;
        public string ConfirmLastName { get => _ConfirmLastName; set { _ConfirmLastName = value; OnPropertyChanged("ConfirmLastName"); } }

        private string _ConfirmFirstName;
        public string ConfirmFirstName { get => _ConfirmFirstName; set { _ConfirmFirstName = value; OnPropertyChanged("ConfirmFirstName"); } }

        private string _ConfirmMiddleName;
        public string ConfirmMiddleName { get => _ConfirmMiddleName; set { _ConfirmMiddleName = value; OnPropertyChanged("ConfirmMiddleName"); } }

        private string _ConfirmOrgName;
        public string ConfirmOrgName { get => _ConfirmOrgName; set { _ConfirmOrgName = value; OnPropertyChanged("ConfirmOrgName"); } }

        private ObservableCollection<string> _ConfirmDocTypeList;
        public ObservableCollection<string> ConfirmDocTypeList { get => _ConfirmDocTypeList; set { _ConfirmDocTypeList = value; OnPropertyChanged("ConfirmDocTypeList"); } }

        private int _ConfirmDocTypeSelInd;
        /// <summary>
        /// IsOtherDocument is re-announced because it also depends on the document-type index.
        /// </summary>
        public int ConfirmDocTypeSelInd { get => _ConfirmDocTypeSelInd; set { _ConfirmDocTypeSelInd = value; OnPropertyChanged("ConfirmDocTypeSelInd"); OnPropertyChanged("IsOtherDocument"); } }

        /// <summary>
        /// The result is true only for a representative whose selected doc type Code equals
        /// "прочее", ignoring case. An index outside docTypes gives false instead of throwing. For
        /// example, ConfirmTypeSelInd 1 and ConfirmDocTypeSelInd 3 with docTypes[3].Code "ПРОЧЕЕ"
        /// give true, while ConfirmTypeSelInd 0 gives false whatever the document type.
        /// </summary>
        public bool IsOtherDocument => IsRepresentative && ConfirmDocTypeSelInd >= 0 && ConfirmDocTypeSelInd < docTypes.Count && string.Equals(docTypes[ConfirmDocTypeSelInd].Code, "прочее", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Null incomes count as 0. The sum is rounded to 2 places with halves away from zero, then
        /// formatted with group separators in the current culture. For example, 1000.004 + 0.001 =
        /// 1000.005 rounds to 1000.01 and shows as "1,000.01" under en-US. The total is recomputed
        /// on every read, and nothing in this class announces it when RSW_3_4_List changes.
        /// </summary>
        public string IncomeTotal3_4 => Math.Round(RSW_3_4_List.Sum(x => x.Income ?? 0), 2, MidpointRounding.AwayFromZero).ToString("N2");
        /// <summary>
        /// Same rounding at 5 places; for example, 0.123455 becomes 0.12346 and shows as "0.12346"
        /// under en-US.
        /// </summary>
        public string RateIncomeTotal3_4 => Math.Round(RSW_3_4_List.Sum(x => x.RateIncome ?? 0), 5, MidpointRounding.AwayFromZero).ToString("N5");

        private string _ConfirmDocName;
        public string ConfirmDocName { get => _ConfirmDocName; set { _ConfirmDocName = value; OnPropertyChanged("ConfirmDocName"); } }

        private string _ConfirmDocSerLat;
        public string ConfirmDocSerLat { get => _ConfirmDocSerLat; set { _ConfirmDocSerLat = value; OnPropertyChanged("ConfirmDocSerLat"); } }

        private string _ConfirmDocSerRus;
        public string ConfirmDocSerRus { get => _ConfirmDocSerRus; set { _ConfirmDocSerRus = value; OnPropertyChanged("ConfirmDocSerRus"); } }

        private string _ConfirmDocNum;
        public string ConfirmDocNum { get => _ConfirmDocNum; set { _ConfirmDocNum = value; OnPropertyChanged("ConfirmDocNum"); } }

        private DateTime? _ConfirmDocDate;
        public DateTime? ConfirmDocDate { get => _ConfirmDocDate; set { _ConfirmDocDate = value; OnPropertyChanged("ConfirmDocDate"); } }

        private string _ConfirmDocKemVyd;
        public string ConfirmDocKemVyd { get => _ConfirmDocKemVyd; set { _ConfirmDocKemVyd = value; OnPropertyChanged("ConfirmDocKemVyd"); } }

        private ObservableCollection<Table2_1Class> _Table2_1;
        /// <summary>
        /// Replacing the whole collection raises this notice; adding or removing rows inside it is
        /// announced by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<Table2_1Class> Table2_1 { get => _Table2_1; set { _Table2_1 = value; OnPropertyChanged("Table2_1"); } }

        private Table2_1Class _Table2_1_Selected;
        /// <summary>
        /// The selected row for the table above; each table below has the same collection and
        /// selection pair.
        /// </summary>
        public Table2_1Class Table2_1_Selected { get => _Table2_1_Selected; set { _Table2_1_Selected = value; OnPropertyChanged("Table2_1_Selected"); } }

        private ObservableCollection<Table2_4Class> _Table2_4;
        public ObservableCollection<Table2_4Class> Table2_4 { get => _Table2_4; set { _Table2_4 = value; OnPropertyChanged("Table2_4"); } }

        private Table2_4Class _Table2_4_Selected;
        public Table2_4Class Table2_4_Selected { get => _Table2_4_Selected; set { _Table2_4_Selected = value; OnPropertyChanged("Table2_4_Selected"); } }

        private ObservableCollection<Table3_4Class> _Table3_4;
        public ObservableCollection<Table3_4Class> Table3_4 { get => _Table3_4; set { _Table3_4 = value; OnPropertyChanged("Table3_4"); } }

        private Table3_4Class _Table3_4_Selected;
        public Table3_4Class Table3_4_Selected { get => _Table3_4_Selected; set { _Table3_4_Selected = value; OnPropertyChanged("Table3_4_Selected"); } }

        private ObservableCollection<Table4Class> _Table4;
        public ObservableCollection<Table4Class> Table4 { get => _Table4; set { _Table4 = value; OnPropertyChanged("Table4"); } }

        private Table4Class _Table4_Selected;
        public Table4Class Table4_Selected { get => _Table4_Selected; set { _Table4_Selected = value; OnPropertyChanged("Table4_Selected"); } }

        private ObservableCollection<Table5Class> _Table5;
        public ObservableCollection<Table5Class> Table5 { get => _Table5; set { _Table5 = value; OnPropertyChanged("Table5"); } }

        private Table5Class _Table5_Selected;
        public Table5Class Table5_Selected { get => _Table5_Selected; set { _Table5_Selected = value; OnPropertyChanged("Table5_Selected"); } }

        private ObservableCollection<Table6Class> _Table6;
        public ObservableCollection<Table6Class> Table6 { get => _Table6; set { _Table6 = value; OnPropertyChanged("Table6"); } }

        private Table6Class _Table6_Selected;
        public Table6Class Table6_Selected { get => _Table6_Selected; set { _Table6_Selected = value; OnPropertyChanged("Table6_Selected"); } }

        private decimal? _s_100_0;
        /// <summary>
        /// Nullable, so an empty field (null) stays distinct from an entered 0.
        /// </summary>
        public decimal? s_100_0 { get => _s_100_0; set { _s_100_0 = value; OnPropertyChanged("s_100_0"); } }

        private decimal? _s_100_1;
        public decimal? s_100_1 { get => _s_100_1; set { _s_100_1 = value; OnPropertyChanged("s_100_1"); } }

        private decimal? _s_100_2;
        public decimal? s_100_2 { get => _s_100_2; set { _s_100_2 = value; OnPropertyChanged("s_100_2"); } }

        private decimal? _s_100_3;
        public decimal? s_100_3 { get => _s_100_3; set { _s_100_3 = value; OnPropertyChanged("s_100_3"); } }

        /// <summary>
        /// Backing fields for further row values, all nullable decimals except the DateTime? and
        /// string fields for 345, 351 and 501.
        /// </summary>
        private decimal? _s_100_4;
        private decimal? _s_100_5;
        private decimal? _s_110_0;
        private decimal? _s_110_3;
        private decimal? _s_110_4;
        private decimal? _s_110_5;
        private decimal? _s_111_0;
        private decimal? _s_111_3;
        private decimal? _s_111_4;
        private decimal? _s_111_5;
        private decimal? _s_112_0;
        private decimal? _s_112_3;
        private decimal? _s_112_4;
        private decimal? _s_112_5;
        private decimal? _s_113_0;
        private decimal? _s_113_3;
        private decimal? _s_113_4;
        private decimal? _s_113_5;
        private decimal? _s_114_0;
        private decimal? _s_114_3;
        private decimal? _s_114_4;
        private decimal? _s_114_5;
        private decimal? _s_120_0;
        private decimal? _s_120_1;
        private decimal? _s_120_2;
        private decimal? _s_120_3;
        private decimal? _s_120_4;
        private decimal? _s_120_5;
        private decimal? _s_121_0;
        private decimal? _s_121_1;
        private decimal? _s_130_0;
        private decimal? _s_130_1;
        private decimal? _s_130_2;
        private decimal? _s_130_3;
        private decimal? _s_130_4;
        private decimal? _s_130_5;
        private decimal? _s_140_0;
        private decimal? _s_140_1;
        private decimal? _s_140_2;
        private decimal? _s_140_3;
        private decimal? _s_140_4;
        private decimal? _s_140_5;
        private decimal? _s_141_0;
        private decimal? _s_141_1;
        private decimal? _s_141_2;
        private decimal? _s_141_3;
        private decimal? _s_141_4;
        private decimal? _s_141_5;
        private decimal? _s_142_0;
        private decimal? _s_142_1;
        private decimal? _s_142_2;
        private decimal? _s_142_3;
        private decimal? _s_142_4;
        private decimal? _s_142_5;
        private decimal? _s_143_0;
        private decimal? _s_143_1;
        private decimal? _s_143_2;
        private decimal? _s_143_3;
        private decimal? _s_143_4;
        private decimal? _s_143_5;
        private decimal? _s_144_0;
        private decimal? _s_144_1;
        private decimal? _s_144_2;
        private decimal? _s_144_3;
        private decimal? _s_144_4;
        private decimal? _s_144_5;
        private decimal? _s_150_0;
        private decimal? _s_150_1;
        private decimal? _s_150_2;
        private decimal? _s_150_3;
        private decimal? _s_150_4;
        private decimal? _s_150_5;
        private decimal? _s_220_0;
        private decimal? _s_220_1;
        private decimal? _s_220_2;
        private decimal? _s_220_3;
        private decimal? _s_221_0;
        private decimal? _s_221_1;
        private decimal? _s_221_2;
        private decimal? _s_221_3;
        private decimal? _s_223_0;
        private decimal? _s_223_1;
        private decimal? _s_223_2;
        private decimal? _s_223_3;
        private decimal? _s_224_0;
        private decimal? _s_224_1;
        private decimal? _s_224_2;
        private decimal? _s_224_3;
        private decimal? _s_225_0;
        private decimal? _s_225_1;
        private decimal? _s_225_2;
        private decimal? _s_225_3;
        private decimal? _s_230_0;
        private decimal? _s_230_1;
        private decimal? _s_230_2;
        private decimal? _s_230_3;
        private decimal? _s_231_0;
        private decimal? _s_231_1;
        private decimal? _s_231_2;
        private decimal? _s_231_3;
        private decimal? _s_233_0;
        private decimal? _s_233_1;
        private decimal? _s_233_2;
        private decimal? _s_233_3;
        private decimal? _s_234_0;
        private decimal? _s_234_1;
        private decimal? _s_234_2;
        private decimal? _s_234_3;
        private decimal? _s_235_0;
        private decimal? _s_235_1;
        private decimal? _s_235_2;
        private decimal? _s_235_3;
        private decimal? _s_321_0;
        private decimal? _s_321_1;
        private decimal? _s_321_2;
        private decimal? _s_321_3;
        private decimal? _s_322_0;
        private decimal? _s_322_1;
        private decimal? _s_322_2;
        private decimal? _s_322_3;
        private decimal? _s_331_0;
        private decimal? _s_331_1;
        private decimal? _s_331_2;
        private decimal? _s_331_3;
        private decimal? _s_332_0;
        private decimal? _s_332_1;
        private decimal? _s_332_2;
        private decimal? _s_332_3;
        private decimal? _s_334_0;
        private decimal? _s_334_1;
        private decimal? _s_334_2;
        private decimal? _s_334_3;
        private decimal? _s_335_0;
        private decimal? _s_335_1;
        private decimal? _s_335_2;
        private decimal? _s_335_3;
        private decimal? _s_341_0;
        private decimal? _s_341_1;
        private decimal? _s_342_0;
        private decimal? _s_342_1;
        private decimal? _s_344_0;
        private decimal? _s_344_1;
        /// <summary>
        /// Null here means no date was entered; the paired string field beside it starts as null as
        /// well.
        /// </summary>
        private DateTime? _s_345_0;
        private string _s_345_1;
        private DateTime? _s_351_0;
        private string _s_351_1;
        private decimal? _s_361_0;
        private decimal? _s_362_0;
        private decimal? _s_371_0;
        private decimal? _s_371_1;
        private decimal? _s_372_0;
        private decimal? _s_372_1;
        private decimal? _s_373_0;
        private decimal? _s_373_1;
        private decimal? _s_374_0;
        private decimal? _s_374_1;
        /// <summary>
        /// Four date fields and four string fields, told apart by the final digit 0 to 3.
        /// </summary>
        private DateTime? _s_501_0_0;
        private DateTime? _s_501_0_1;
        private DateTime? _s_501_0_2;
        private DateTime? _s_501_0_3;
        private string _s_501_1_0;
        private string _s_501_1_1;
        private string _s_501_1_2;
        private string _s_501_1_3;
        /// <summary>
        /// These fields follow the same nullable pattern as the rows above, so a null value stays
        /// an empty field rather than 0.
        /// </summary>
        private decimal? _s_122_0;
        private decimal? _s_122_1;
        private decimal? _s_122_2;
        private decimal? _s_122_3;
        private decimal? _s_122_4;
        private decimal? _s_122_5;
        private decimal? _s_123_0;
        private decimal? _s_123_1;

        /// <summary>
        /// A plain field with no change notice; it starts false.
        /// </summary>
        bool recalculating = false;
        /// <summary>
        /// Unlike the fields above, these are non-nullable decimals that start at 0, so they cannot
        /// represent an empty field.
        /// </summary>
        private decimal _s_323_0;
        private decimal _s_323_1;
        private decimal _s_323_2;
        private decimal _s_323_3;
        private decimal _s_333_0;
        private decimal _s_333_1;
        private decimal _s_333_2;
        private decimal _s_333_3;
        private decimal _s_336_0;
        private decimal _s_336_1;
        private decimal _s_336_2;
        private decimal _s_336_3;
        private decimal _s_343_0;
        private decimal _s_343_1;
        private decimal _s_363_0;
        private decimal _s_375_0;
        private decimal _s_375_1;
    }
}
