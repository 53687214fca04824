/*
 * Backs the Avalonia edit window for one employee's FormsSZV_6 record, in both "add" and "edit"
 * modes. The constructor calls Load, which fills the year, quarter and type lists and the 12×2
 * grid of monthly amounts. It reads the stored record in edit mode, or picks defaults in add mode.
 * After that, property setters drive the rest: changing the year, quarter or type re-runs getBase,
 * setPeriod and calc, which reach calcFee, and these share the static Classes.Options.mrot row and
 * the _loading flag that silences setters. Save runs validation, zeroes locked cells and then
 * savingForm, which copies the UI values into SZV_6 by reflection and writes it through the single
 * pu6Entities context.
 */
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace PU.ViewModels;

public class SZV_6_EditViewModel : ViewModelBase, INotifyPropertyChanged
{
    /// <summary>
    /// One context serves this view model for its whole life: the lookups, the duplicate checks and
    /// the final SaveChanges all go through it.
    /// </summary>
    private pu6Entities db = new pu6Entities();

    private IDialogService _dialogService;
    private Avalonia.Controls.Window _mainWindow;

    /// <summary>
    /// Feeds the Save command's canExecute; it starts true and checkAccessLevel pushes false for
    /// access level 2.
    /// </summary>
    private readonly BehaviorSubject<bool> _canSave = new(true);

    /// <summary>
    /// While true, the setters for year, quarter, type, AutoCalc and the month cells skip their
    /// side effects, so Load can assign values in a controlled order without recalculating at each
    /// step.
    /// </summary>
    private bool _loading;
    private Logging log = new Logging();
    /// <summary>
    /// Filled by validation and read by Save_Click; entries typed "error" block saving, while
    /// "warning" entries only ask for confirmation.
    /// </summary>
    private List<ErrList> errMessBox = new List<ErrList>();
    public Models.Staff staff { get; set; }
    public string action { get; set; } = "add";
    public byte period { get; set; }
    public FormsSZV_6 SZV_6 { get; set; }
    public PlatCategory PlatCat { get; set; }
    public Action<bool> OnSavedCallback { get; set; }

    /// <summary>
    /// Builds the commands. Save is enabled only while _canSave last emitted true.
    /// </summary>
    public SZV_6_EditViewModel()
    {
        Save = ReactiveCommand.Create(Save_Click, _canSave);
        Close = ReactiveCommand.Create(Close_Click);
        ReCalcFee = ReactiveCommand.Create(ReCalcFee_Click);
        CalcFeeD = ReactiveCommand.Create(CalcFeeD_Click);
        SelectPlatCat = ReactiveCommand.Create(SelectPlatCat_Click);
    }

    /// <summary>
    /// Stores the owner window, mode, employee, record and callback before calling Load, because
    /// Load reads all of them; any exception is logged and the window is left as built.
    /// </summary>
    public SZV_6_EditViewModel(Avalonia.Controls.Window owner, string action, Models.Staff staff, Models.FormsSZV_6 szv, Action<bool> onSavedCallback = null) : this()
    {
        try
        {
            _mainWindow = owner;
            _dialogService = new DialogService();

            this.action = action;
            this.staff = staff;
            this.SZV_6 = szv;
            this.OnSavedCallback = onSavedCallback;
            Load();
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    // Список доступных отчетных периодов
    private List<RaschetPeriodContainer> avail_periods_all = new List<RaschetPeriodContainer>();

    /// <summary>
    /// Loads in a fixed order: header and lists, then the mode-specific selections, then getBase,
    /// then the ID-only reset and the access check. _loading is cleared in finally so the setters
    /// work again even if a step throws.
    /// </summary>
    private void Load()
    {
        try
        {
            _loading = true;

            // A control number of 5 becomes "05"; without a value the suffix is empty.
            string controlNum = (staff.ControlNumber.HasValue) ? staff.ControlNumber.Value.ToString().PadLeft(2, '0') : "";
            // Example: InsuranceNumber "123456789" with control 5 gives "123-456-789 05"; numbers
            // shorter than 9 characters show an empty bracket.
            string insurNumFormatted = (!string.IsNullOrEmpty(staff.InsuranceNumber) && staff.InsuranceNumber.Length >= 9)
                ? staff.InsuranceNumber.Substring(0, 3) + "-" + staff.InsuranceNumber.Substring(3, 3) + "-" + staff.InsuranceNumber.Substring(6, 3)
                  + " " + controlNum
                : "";
            FioLabel = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName + "   [" + insurNumFormatted + "]";

            // Shows the alert when the employee has no birth date, since calcFee then falls back
            // to the pre-1967 rate.
            IsDateBirthAlertVisible = !staff.DateBirth.HasValue;

            // Заполнение списка типов отчетной информации
            TypeInfoList = new ObservableCollection<TypeInfoItem>(
                db.TypeInfo.ToList().Select(t => new TypeInfoItem { ID = t.ID, Name = t.Name }));
            // Picks the first type by default; the edit and add branches below may replace it.
            if (TypeInfoList.Count > 0)
                SelectedTypeInfo = TypeInfoList.First();

            // Заполнение avail_periods_all
            // Только 2014+ и 2010-2012
            avail_periods_all.Clear();
            // Periods from 2014 on are added first, then those up to 2012 from the second table,
            // each ascending by year, so 2013 appears in neither list.
            foreach (var item in PU.Classes.Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year))
                avail_periods_all.Add(item);
            foreach (var item in PU.Classes.Options.RaschetPeriodInternal2010_2013.Where(x => x.Year <= 2012).OrderBy(x => x.Year))
                avail_periods_all.Add(item);

            // Years are distinct strings in the order collected, so 2014+ years come before
            // 2010–2012.
            YearList = new ObservableCollection<string>(
                avail_periods_all.Select(x => x.Year).Distinct().Select(y => y.ToString()));

            if (action == "edit")
            {
                // Загрузка сохраненных данных
                DateFilling = SZV_6.DateFilling;
                // A null stored AutoCalc counts as false.
                AutoCalc = SZV_6.AutoCalc ?? false;

                // Год и квартал
                if (YearList.Contains(SZV_6.Year.ToString()))
                    SelectedYear = SZV_6.Year.ToString();

                // Квартал
                RebuildQuarterList();
                // RebuildQuarterList has already chosen a default quarter; this replaces it with
                // the stored one when the list has it.
                if (SZV_6.Quarter > 0 || QuarterList.Any(q => q.Value == SZV_6.Quarter))
                {
                    var q = QuarterList.FirstOrDefault(x => x.Value == SZV_6.Quarter);
                    if (q != null) SelectedQuarter = q;
                }

                // ТИП ОТЧЕТНОЙ ИНФОРМАЦИИ
                if (SZV_6.TypeInfoID > 0)
                {
                    var ti = TypeInfoList.FirstOrDefault(x => x.ID == SZV_6.TypeInfoID);
                    if (ti != null) SelectedTypeInfo = ti;
                }
                // Called explicitly because the SelectedTypeInfo setter skips change_TypeInfo
                // while _loading is true; this fills the correction year list before the stored
                // correction quarter is looked up.
                change_TypeInfo();

                // Корректирующие год / квартал
                if (SZV_6.QuarterKorr.HasValue)
                {
                    // KorrQuarterList was rebuilt by change_TypeInfo through
                    // KorrYear_SelectedIndexChanged, so the stored correction quarter can be
                    // matched here.
                    var q = KorrQuarterList.FirstOrDefault(x => x.Value == SZV_6.QuarterKorr.Value);
                    if (q != null) SelectedKorrQuarter = q;
                }

                // Категория плательщика
                PlatCat = SZV_6.PlatCategoryID > 0
                    ? db.PlatCategory.Include(x => x.TariffPlat).FirstOrDefault(x => x.ID == SZV_6.PlatCategoryID)
                    : SZV_6.PlatCategory;
                // Shows "Code   Name" of the chosen category, or the prompt text when none is set.
                UpdatePlatCatButtonText();

                // Сотрудник из записи
                this.staff = SZV_6.Staff ?? this.staff;

                // Период
                setPeriod();

                // Заполнить месячные поля из сохранённого объекта
                updateTextBoxes();
            }
            else if (action == "add")
            {
                // A new empty record; savingForm later fills it and adds it to the context.
                SZV_6 = new FormsSZV_6();
                DateFilling = DateTime.Now;
                AutoCalc = true;

                // Обновить данные сотрудника из БД
                long staffid = staff.ID;
                // Re-reads the employee from the database by ID so later checks see current data,
                // keeping the passed object if no row is found.
                this.staff = db.Staff.Where(x => x.ID == staffid).FirstOrDefault() ?? this.staff;

                // Текущий год
                if (YearList.Contains(DateTime.Now.Year.ToString()))
                    SelectedYear = DateTime.Now.Year.ToString();
                else if (YearList.Count > 0)
                    SelectedYear = YearList.OrderByDescending(y => y).First();

                // Квартал: ищем по текущей дате - 45 дней
                RebuildQuarterList();
                // The date 45 days back picks the quarter: on 10 May it is 26 March, so the period
                // covering March is chosen if it belongs to the selected year. In early January
                // the date falls in the previous year, nothing matches, and the highest quarter
                // value is chosen instead.
                var now = DateTime.Now.AddDays(-45);
                var yAdd = short.TryParse(SelectedYear, out short ay) ? ay : (short)0;
                var rp = avail_periods_all.FirstOrDefault(x => x.DateBegin <= now && x.DateEnd >= now && x.Year == yAdd);
                if (rp != null)
                {
                    var q = QuarterList.FirstOrDefault(c => c.Value == rp.Kvartal);
                    if (q != null) SelectedQuarter = q;
                }
                else if (QuarterList.Count > 0)
                    SelectedQuarter = QuarterList.OrderByDescending(q => q.Value).First();

                // Called directly because the quarter setter does nothing while _loading is true.
                setPeriod();

                // Тип отчетной информации — элемент "Исходная"
                var ti = TypeInfoList.FirstOrDefault(t => t.Name == "Исходная");
                if (ti != null) SelectedTypeInfo = ti;
            }

            // Runs once both modes have set year and type, so the MROT row and the max-base label
            // match the final selection.
            getBase();

            if (action == "edit")
            {
                // In edit mode SZV_6 is replaced by a fresh object that keeps only the ID.
                // getValues and savingForm later fill it, and the edit branch of savingForm uses
                // the ID to find the stored row.
                long idbackup = SZV_6.ID;
                SZV_6 = new FormsSZV_6 { ID = idbackup };
            }

            // Runs last, so a closing dialog for level 3 appears only after the form is filled.
            checkAccessLevel();
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
        finally
        {
            _loading = false;
        }
    }

    // -------------------------------------------------------
    // ПРОВЕРКА ДОСТУПА
    // -------------------------------------------------------
    private void checkAccessLevel()
    {
        try
        {
            // Level 2 keeps the form open but disables Save; level 3 shows a warning and closes
            // the window after it is acknowledged; any other value changes nothing.
            long access = Models.Methods.checkUserAccessLevel("SZV_6_Edit");
            switch (access)
            {
                case 2L:
                    _canSave.OnNext(false);
                    break;
                case 3L:
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Доступ запрещен!", "warning", () =>
                    {
                        // Closing is posted to the UI dispatcher rather than done inside the
                        // dialog callback, so the window closes after the message box has
                        // finished.
                        Avalonia.Threading.Dispatcher.UIThread.Post(() => _mainWindow?.Close(), Avalonia.Threading.DispatcherPriority.Normal);
                    });
                    break;
            }
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    // -------------------------------------------------------
    // ВЛОЖЕННЫЕ ТИПЫ
    // -------------------------------------------------------
    /// <summary>Элемент списка кварталов (ComboBox ItemsSource)</summary>
    public class QuarterItem
    {
        /// <summary>
        /// Quarter number matched against the period's Kvartal field.
        /// </summary>
        public byte Value { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// ComboBoxes display items through ToString, so Text is what the user sees, for example "2
        /// - name of the period".
        /// </summary>
        public override string ToString() => Text;
    }

    /// <summary>Элемент списка TypeInfo (ComboBox ItemsSource)</summary>
    public class TypeInfoItem
    {
        public long ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Displays the type name in the ComboBox.
        /// </summary>
        public override string ToString() => Name;
    }

    // -------------------------------------------------------
    // СВОЙСТВА — ПРИВЯЗКА UI
    // -------------------------------------------------------
    private string _fioLabel = "";
    public string FioLabel
    {
        get => _fioLabel;
        set { _fioLabel = value; OnPropertyChanged("FioLabel"); }
    }

    private bool _isDateBirthAlertVisible = false;
    public bool IsDateBirthAlertVisible
    {
        get => _isDateBirthAlertVisible;
        set { _isDateBirthAlertVisible = value; OnPropertyChanged("IsDateBirthAlertVisible"); }
    }

    // ---- Отчетный период ----
    private ObservableCollection<string> _yearList = new();
    public ObservableCollection<string> YearList
    {
        get => _yearList;
        set { _yearList = value; OnPropertyChanged("YearList"); }
    }

    private string _selectedYear = "";
    public string SelectedYear
    {
        get => _selectedYear;
        set
        {
            // The equality check stops re-selecting the same year from reloading MROT and
            // rebuilding the quarter list.
            if (_selectedYear == value) return;
            _selectedYear = value;
            OnPropertyChanged("SelectedYear");
            // A user change reloads the MROT row, rebuilds the quarter list and recomputes which
            // months are enabled.
            if (!_loading) Year_SelectedIndexChanged();
        }
    }

    // Квартал: список фильтруется по выбранному году
    private ObservableCollection<QuarterItem> _quarterList = new();
    public ObservableCollection<QuarterItem> QuarterList
    {
        get => _quarterList;
        set { _quarterList = value; OnPropertyChanged("QuarterList"); }
    }

    private QuarterItem _selectedQuarter;
    public QuarterItem SelectedQuarter
    {
        get => _selectedQuarter;
        set
        {
            // There is no equality check, so even re-assigning the same item re-runs setPeriod
            // once loading is over; null selections skip it.
            _selectedQuarter = value;
            OnPropertyChanged("SelectedQuarter");
            if (!_loading && value != null)
                setPeriod();
        }
    }

    // Тип отчетной информации
    private ObservableCollection<TypeInfoItem> _typeInfoList = new();
    public ObservableCollection<TypeInfoItem> TypeInfoList
    {
        get => _typeInfoList;
        set { _typeInfoList = value; OnPropertyChanged("TypeInfoList"); }
    }

    private TypeInfoItem _selectedTypeInfo;
    public TypeInfoItem SelectedTypeInfo
    {
        get => _selectedTypeInfo;
        set
        {
            _selectedTypeInfo = value;
            OnPropertyChanged("SelectedTypeInfo");
            // Runs change_TypeInfo, which switches the correction block and the fee and payout
            // groups on or off.
            if (!_loading) change_TypeInfo();
        }
    }

    // Корректирующие год / квартал
    private ObservableCollection<string> _korrYearList = new();
    public ObservableCollection<string> KorrYearList
    {
        get => _korrYearList;
        set { _korrYearList = value; OnPropertyChanged("KorrYearList"); }
    }

    private string _selectedKorrYear = "";
    public string SelectedKorrYear
    {
        get => _selectedKorrYear;
        set
        {
            // Equality check as for SelectedYear, so setting the same correction year does not
            // reload MROT or rebuild its quarters.
            if (_selectedKorrYear == value) return;
            _selectedKorrYear = value;
            OnPropertyChanged("SelectedKorrYear");
            if (!_loading) KorrYear_SelectedIndexChanged();
        }
    }

    private ObservableCollection<QuarterItem> _korrQuarterList = new();
    public ObservableCollection<QuarterItem> KorrQuarterList
    {
        get => _korrQuarterList;
        set { _korrQuarterList = value; OnPropertyChanged("KorrQuarterList"); }
    }

    private QuarterItem _selectedKorrQuarter;
    public QuarterItem SelectedKorrQuarter
    {
        get => _selectedKorrQuarter;
        set
        {
            _selectedKorrQuarter = value;
            OnPropertyChanged("SelectedKorrQuarter");
            // Recomputes the enabled months and totals after a correction quarter is chosen;
            // setPeriod itself reads only the main year and quarter.
            if (!_loading && value != null)
                setPeriod();
        }
    }

    // Видимость блока корректировки
    private bool _isKorrEnabled = false;
    public bool IsKorrEnabled
    {
        get => _isKorrEnabled;
        set { _isKorrEnabled = value; OnPropertyChanged("IsKorrEnabled"); }
    }

    private bool _isKorrFeeGroupEnabled = false;
    public bool IsKorrFeeGroupEnabled
    {
        get => _isKorrFeeGroupEnabled;
        set { _isKorrFeeGroupEnabled = value; OnPropertyChanged("IsKorrFeeGroupEnabled"); }
    }

    // Дата формирования
    private DateTime? _dateFilling = DateTime.Now;
    public DateTime? DateFilling
    {
        get => _dateFilling;
        set { _dateFilling = value; OnPropertyChanged("DateFilling"); }
    }

    // Категория плательщика - кнопка
    private string _platCatButtonText = "Категория плательщика - не определена... Нажмите для выбора";
    public string PlatCatButtonText
    {
        get => _platCatButtonText;
        set { _platCatButtonText = value; OnPropertyChanged("PlatCatButtonText"); }
    }

    private void UpdatePlatCatButtonText()
    {
        PlatCatButtonText = PlatCat != null
            ? PlatCat.Code + "   " + PlatCat.Name
            : "Категория плательщика - не определена... Нажмите для выбора";
    }

    // Доступность вкладки выплат и группы взносов
    private bool _isPayoutsTabEnabled = true;
    public bool IsPayoutsTabEnabled
    {
        get => _isPayoutsTabEnabled;
        set { _isPayoutsTabEnabled = value; OnPropertyChanged("IsPayoutsTabEnabled"); }
    }

    private bool _isFeeGroupEnabled = true;
    public bool IsFeeGroupEnabled
    {
        get => _isFeeGroupEnabled;
        set { _isFeeGroupEnabled = value; OnPropertyChanged("IsFeeGroupEnabled"); }
    }

    // Автоматический расчет
    private bool _autoCalc = true;
    public bool AutoCalc
    {
        get => _autoCalc;
        set
        {
            _autoCalc = value;
            OnPropertyChanged("AutoCalc");
            // Toggling AutoCalc after loading re-runs both column totals; with AutoCalc true, calc
            // and calc2 return at once and the totals stay as they are.
            if (!_loading) { calc(); calc2(); }
        }
    }

    // Подпись максимальной базы для начисления взносов
    private string _maxBaseLabelText = "Макс. база для начисления взносов";
    public string MaxBaseLabelText
    {
        get => _maxBaseLabelText;
        set { _maxBaseLabelText = value; OnPropertyChanged("MaxBaseLabelText"); }
    }

    // Итоговая сумма выплат
    private decimal _sumTaxYear;
    public decimal SUMTAXYEAR
    {
        get => _sumTaxYear;
        set { _sumTaxYear = value; OnPropertyChanged("SUMTAXYEAR"); }
    }

    private decimal _sumFeePFR_Strah;
    public decimal SumFeePFR_Strah
    {
        get => _sumFeePFR_Strah;
        set { _sumFeePFR_Strah = value; OnPropertyChanged("SumFeePFR_Strah"); }
    }

    private decimal _sumFeePFR_Nakop;
    public decimal SumFeePFR_Nakop
    {
        get => _sumFeePFR_Nakop;
        set { _sumFeePFR_Nakop = value; OnPropertyChanged("SumFeePFR_Nakop"); }
    }

    private decimal _sumPayPFR_Strah;
    public decimal SumPayPFR_Strah
    {
        get => _sumPayPFR_Strah;
        set { _sumPayPFR_Strah = value; OnPropertyChanged("SumPayPFR_Strah"); }
    }

    private decimal _sumPayPFR_Nakop;
    public decimal SumPayPFR_Nakop
    {
        get => _sumPayPFR_Nakop;
        set { _sumPayPFR_Nakop = value; OnPropertyChanged("SumPayPFR_Nakop"); }
    }

    private decimal _sumFeePFR_Strah_D;
    public decimal SumFeePFR_Strah_D
    {
        get => _sumFeePFR_Strah_D;
        set { _sumFeePFR_Strah_D = value; OnPropertyChanged("SumFeePFR_Strah_D"); }
    }

    private decimal _sumFeePFR_Nakop_D;
    public decimal SumFeePFR_Nakop_D
    {
        get => _sumFeePFR_Nakop_D;
        set { _sumFeePFR_Nakop_D = value; OnPropertyChanged("SumFeePFR_Nakop_D"); }
    }

    // Итоги по столбцам
    private string _opsLabelAll = "0.00";
    public string OPSLabel_All
    {
        get => _opsLabelAll;
        set { _opsLabelAll = value; OnPropertyChanged("OPSLabel_All"); }
    }

    private string _opsLabelMoreBase = "0.00";
    public string OPSLabel_MoreBase
    {
        get => _opsLabelMoreBase;
        set { _opsLabelMoreBase = value; OnPropertyChanged("OPSLabel_MoreBase"); }
    }

    // -------------------------------------------------------
    // MONTH S-FIELDS (2D MODEL → зеркальные свойства для UI)
    // -------------------------------------------------------
    private readonly decimal[,] _s = new decimal[13, 2]; // [1..12][0/1]
    /// <summary>
    /// Set only by setPeriod; a cell is enabled only if its month lies inside the selected period.
    /// </summary>
    private readonly bool[,] _sEnabled = new bool[13, 2]; // [1..12][0/1]

    /// <summary>
    /// Each SMJ property maps month M and column J onto _s, so bindings can reach the array by
    /// name; SetS raises the matching change notification.
    /// </summary>
    public decimal S10 { get => GetS(1, 0); set => SetS(1, 0, value); }
    public decimal S11 { get => GetS(1, 1); set => SetS(1, 1, value); }
    public decimal S20 { get => GetS(2, 0); set => SetS(2, 0, value); }
    public decimal S21 { get => GetS(2, 1); set => SetS(2, 1, value); }
    public decimal S30 { get => GetS(3, 0); set => SetS(3, 0, value); }
    public decimal S31 { get => GetS(3, 1); set => SetS(3, 1, value); }
    public decimal S40 { get => GetS(4, 0); set => SetS(4, 0, value); }
    public decimal S41 { get => GetS(4, 1); set => SetS(4, 1, value); }
    public decimal S50 { get => GetS(5, 0); set => SetS(5, 0, value); }
    public decimal S51 { get => GetS(5, 1); set => SetS(5, 1, value); }
    public decimal S60 { get => GetS(6, 0); set => SetS(6, 0, value); }
    public decimal S61 { get => GetS(6, 1); set => SetS(6, 1, value); }
    public decimal S70 { get => GetS(7, 0); set => SetS(7, 0, value); }
    public decimal S71 { get => GetS(7, 1); set => SetS(7, 1, value); }
    public decimal S80 { get => GetS(8, 0); set => SetS(8, 0, value); }
    public decimal S81 { get => GetS(8, 1); set => SetS(8, 1, value); }
    public decimal S90 { get => GetS(9, 0); set => SetS(9, 0, value); }
    public decimal S91 { get => GetS(9, 1); set => SetS(9, 1, value); }
    public decimal S100 { get => GetS(10, 0); set => SetS(10, 0, value); }
    public decimal S101 { get => GetS(10, 1); set => SetS(10, 1, value); }
    public decimal S110 { get => GetS(11, 0); set => SetS(11, 0, value); }
    public decimal S111 { get => GetS(11, 1); set => SetS(11, 1, value); }
    public decimal S120 { get => GetS(12, 0); set => SetS(12, 0, value); }
    public decimal S121 { get => GetS(12, 1); set => SetS(12, 1, value); }

    /// <summary>
    /// Read-only views of _sEnabled; they do not raise change events themselves, so
    /// NotifyMonthEnabled announces them after setPeriod.
    /// </summary>
    public bool S10Enabled => _sEnabled[1, 0];
    public bool S11Enabled => _sEnabled[1, 1];
    public bool S20Enabled => _sEnabled[2, 0];
    public bool S21Enabled => _sEnabled[2, 1];
    public bool S30Enabled => _sEnabled[3, 0];
    public bool S31Enabled => _sEnabled[3, 1];
    public bool S40Enabled => _sEnabled[4, 0];
    public bool S41Enabled => _sEnabled[4, 1];
    public bool S50Enabled => _sEnabled[5, 0];
    public bool S51Enabled => _sEnabled[5, 1];
    public bool S60Enabled => _sEnabled[6, 0];
    public bool S61Enabled => _sEnabled[6, 1];
    public bool S70Enabled => _sEnabled[7, 0];
    public bool S71Enabled => _sEnabled[7, 1];
    public bool S80Enabled => _sEnabled[8, 0];
    public bool S81Enabled => _sEnabled[8, 1];
    public bool S90Enabled => _sEnabled[9, 0];
    public bool S91Enabled => _sEnabled[9, 1];
    public bool S100Enabled => _sEnabled[10, 0];
    public bool S101Enabled => _sEnabled[10, 1];
    public bool S110Enabled => _sEnabled[11, 0];
    public bool S111Enabled => _sEnabled[11, 1];
    public bool S120Enabled => _sEnabled[12, 0];
    public bool S121Enabled => _sEnabled[12, 1];

    // -------------------------------------------------------
    // COMMANDS
    // -------------------------------------------------------
    public ReactiveCommand<Unit, Unit> Save { get; }
    public ReactiveCommand<Unit, Unit> Close { get; }
    public ReactiveCommand<Unit, Unit> ReCalcFee { get; }
    public ReactiveCommand<Unit, Unit> CalcFeeD { get; }
    public ReactiveCommand<Unit, Unit> SelectPlatCat { get; }

    // -------------------------------------------------------
    // LOGIC: YEAR / QUARTER / TYPE
    // -------------------------------------------------------

    /// <summary>Пересобирает список кварталов для выбранного года</summary>
    private void RebuildQuarterList()
    {
        // 20 marks "no previous selection", so the first quarter is taken; otherwise the same
        // quarter number is kept if the new year has it.
        byte prevQ = SelectedQuarter?.Value ?? 20;
        // Clearing the bound list may push a null SelectedQuarter back from the ComboBox; prevQ
        // was read before that happens.
        QuarterList.Clear();

        // A missing or non-numeric year leaves the list empty and the previous selection
        // untouched.
        if (string.IsNullOrEmpty(SelectedYear) || !short.TryParse(SelectedYear, out short y))
            return;

        var quarters = avail_periods_all.Where(x => x.Year == y);
        foreach (var p in quarters)
            QuarterList.Add(new QuarterItem { Value = p.Kvartal, Text = $"{p.Kvartal} - {p.Name}" });

        if (QuarterList.Count > 0)
        {
            // Example: quarter 3 selected and the new year also has quarter 3, so quarter 3 is
            // kept; if it lacks it, the first quarter is used.
            var pick = prevQ == 20 ? QuarterList.First() : (QuarterList.FirstOrDefault(q => q.Value == prevQ) ?? QuarterList.First());
            SelectedQuarter = pick;
        }
        else
            SelectedQuarter = null;
    }

    /// <summary>Пересобирает список корректируемых кварталов</summary>
    private void RebuildKorrQuarterList()
    {
        // Same sentinel rule as RebuildQuarterList, applied to the correction quarter.
        byte prevQ = SelectedKorrQuarter?.Value ?? 20;
        KorrQuarterList.Clear();

        if (string.IsNullOrEmpty(SelectedKorrYear) || !short.TryParse(SelectedKorrYear, out short y))
            return;

        // Correction periods are limited to 2010–2012 entries even if the year string names
        // another year.
        var quarters = avail_periods_all.Where(x => x.Year >= 2010 && x.Year <= 2012).Where(x => x.Year == y);
        foreach (var p in quarters)
            KorrQuarterList.Add(new QuarterItem { Value = p.Kvartal, Text = $"{p.Kvartal} - {p.Name}" });

        if (KorrQuarterList.Count > 0)
        {
            var pick = prevQ == 20 ? KorrQuarterList.First() : (KorrQuarterList.FirstOrDefault(q => q.Value == prevQ) ?? KorrQuarterList.First());
            SelectedKorrQuarter = pick;
        }
        else
            SelectedKorrQuarter = null;
    }

    /// <summary>
    /// Order matters: MROT for the new year first, then the quarter list, then the enabled months
    /// and totals.
    /// </summary>
    private void Year_SelectedIndexChanged()
    {
        getBase();
        RebuildQuarterList();
        setPeriod();
    }

    /// <summary>
    /// The correction year can change the MROT row, because getBase uses it for non-original types.
    /// </summary>
    private void KorrYear_SelectedIndexChanged()
    {
        getBase();
        RebuildKorrQuarterList();
        setPeriod();
    }

    private void setPeriod()
    {
        // All 24 cells are locked first, so months outside the new period end up disabled.
        for (int i = 1; i <= 12; i++)
        {
            _sEnabled[i, 0] = false;
            _sEnabled[i, 1] = false;
        }

        if (SelectedYear != null && short.TryParse(SelectedYear, out short y) && SelectedQuarter != null)
        {
            byte q = SelectedQuarter.Value;
            // Keeps the chosen quarter in the public period field.
            period = q;
            var prc = avail_periods_all.FirstOrDefault(x => x.Year == y && x.Kvartal == q);
            if (prc != null)
            {
                // Example: a period from 1 April to 30 June enables months 4 to 6 in both columns.
                int mBegin = prc.DateBegin.Month;
                int mEnd   = prc.DateEnd.Month;
                for (int i = mBegin; i <= mEnd; i++)
                {
                    _sEnabled[i, 0] = true;
                    _sEnabled[i, 1] = true;
                }
            }
        }

        // Recalculates after the enabled set changes, since calc and calc2 sum only enabled
        // months.
        NotifyMonthEnabled();
        calc();
        calc2();
    }

    private void change_TypeInfo()
    {
        if (SelectedTypeInfo == null) return;

        // The list position decides the mode: 0 original, 1 correcting, 2 cancelling. When the
        // item is not in the list, ID 1 maps to 0, ID 2 to 1 and any other ID to 2.
        int idx = TypeInfoList.IndexOf(SelectedTypeInfo);
        if (idx < 0)
            idx = SelectedTypeInfo.ID == 1 ? 0 : SelectedTypeInfo.ID == 2 ? 1 : 2;

        if (idx == 0) // Исходная
        {
            // The original type needs no correction period, so the lists and selections are
            // cleared and both fee and payout groups are enabled.
            KorrYearList.Clear();
            KorrQuarterList.Clear();
            SelectedKorrYear = "";
            SelectedKorrQuarter = null;
            IsKorrEnabled = false;
            IsKorrFeeGroupEnabled = false;
            IsFeeGroupEnabled = true;
            IsPayoutsTabEnabled = true;
        }
        else // Корректирующая / отменяющая
        {
            IsKorrEnabled = true;
            IsKorrFeeGroupEnabled = true;
            if (idx == 1) // Корректирующая
            {
                IsPayoutsTabEnabled = true;
                IsFeeGroupEnabled = true;
            }
            else // Отменяющая
            {
                // A cancelling record hides payouts and fees; Save_Click also zeroes every cell
                // for this type.
                IsPayoutsTabEnabled = false;
                IsFeeGroupEnabled = false;
            }

            var korrYears = avail_periods_all.Where(x => x.Year >= 2010 && x.Year <= 2012)
                .Select(x => x.Year).Distinct().OrderBy(x => x).Select(x => x.ToString()).ToList();
            KorrYearList.Clear();
            foreach (var kYear in korrYears) KorrYearList.Add(kYear);

            // The current year is preferred only if it lies in the 2010–2012 list, otherwise the
            // first (earliest) year is taken.
            if (action == "add")
            {
                if (KorrYearList.Contains(DateTime.Now.Year.ToString()))
                    SelectedKorrYear = DateTime.Now.Year.ToString();
                else if (KorrYearList.Count > 0)
                    SelectedKorrYear = KorrYearList.First();
            }
            else if (action == "edit")
            {
                // In edit mode the stored correction year wins when it is in the list.
                if (SZV_6?.YearKorr != null && SZV_6.YearKorr > 0 && KorrYearList.Contains(SZV_6.YearKorr.Value.ToString()))
                    SelectedKorrYear = SZV_6.YearKorr.Value.ToString();
                else if (KorrYearList.Contains(DateTime.Now.Year.ToString()))
                    SelectedKorrYear = DateTime.Now.Year.ToString();
                else if (KorrYearList.Count > 0)
                    SelectedKorrYear = KorrYearList.First();
            }

            // Called explicitly because the SelectedKorrYear setter returns early when the value
            // is unchanged and does nothing during loading.
            KorrYear_SelectedIndexChanged();
        }
    }

    private void getBase()
    {
        try
        {
            // Type position 0 or no type means the main year picks the MROT row; any other type
            // uses the correction year.
            int tIdx = SelectedTypeInfo != null ? TypeInfoList.IndexOf(SelectedTypeInfo) : 0;
            if (tIdx < 0) tIdx = 0;

            if (tIdx == 0 && !string.IsNullOrEmpty(SelectedYear) && short.TryParse(SelectedYear, out short y))
            {
                // The row is kept in the static Options.mrot, which calcFee later reads to cap the
                // taxable sum.
                Classes.Options.mrot = db.MROT.Any(x => x.Year == y) ? db.MROT.First(x => x.Year == y) : null;
            }
            else if (tIdx > 0 && !string.IsNullOrEmpty(SelectedKorrYear) && short.TryParse(SelectedKorrYear, out short yk))
            {
                Classes.Options.mrot = db.MROT.Any(x => x.Year == yk) ? db.MROT.First(x => x.Year == yk) : null;
            }
            else
            {
                // No usable year clears the row, so calcFee then computes fees on a zero sum.
                Classes.Options.mrot = null;
            }

            MaxBaseLabelText = Classes.Options.mrot != null
                ? $"Максимальная база: {Classes.Options.mrot.NalogBase} рублей в {Classes.Options.mrot.Year} году"
                : "Максимальная база - не определена...";
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    private void calc()
    {
        // Totals are recomputed only when AutoCalc is off.
        if (AutoCalc) return;
        decimal total = 0;
        // Example: months 4–6 enabled with 10000, 12000 and 0 in column 0 give 22000, shown as
        // "22000.00"; values in locked months are ignored.
        for (int m = 1; m <= 12; m++)
            if (_sEnabled[m, 0])
                total += _s[m, 0];
        SUMTAXYEAR = total;
        OPSLabel_All = total != 0 ? total.ToString("0.00") : "0.00";
        // The fee depends on SUMTAXYEAR, so it is recomputed right after the total.
        calcFee();
    }

    private void calc2()
    {
        // Same rule as calc: nothing changes while AutoCalc is on.
        if (AutoCalc) return;
        decimal total2 = 0;
        // Sums the enabled months of column 1 for the "more than base" label; it does not feed the
        // fee.
        for (int m = 1; m <= 12; m++)
            if (_sEnabled[m, 1])
                total2 += _s[m, 1];
        OPSLabel_MoreBase = total2 != 0 ? total2.ToString("0.00") : "0.00";
    }

    // -------------------------------------------------------
    // ФОРМУЛЫ ПОСЛЕ ИЗМЕНЕНИЯ ЯЧЕЙКИ
    // -------------------------------------------------------
    private decimal GetS(int m, int j) => _s[m, j];

    private void SetS(int m, int j, decimal value)
    {
        // Skipping equal values avoids a notification and recalculation when a binding writes back
        // an unchanged number.
        if (_s[m, j] == value) return;
        _s[m, j] = value;
        // The name matches the mirror property: m=10, j=1 raises "S101".
        OnPropertyChanged($"S{m}{j}");
        if (!_loading)
        {
            // Column 0 changes the main total and the fee, column 1 only the second label.
            if (j == 0) calc();
            else calc2();
        }
    }

    private void NotifyMonthEnabled()
    {
        // Announces all 24 enabled flags, because they are computed from the array and have no
        // setters.
        for (int m = 1; m <= 12; m++)
        {
            OnPropertyChanged($"S{m}0Enabled");
            OnPropertyChanged($"S{m}1Enabled");
        }
    }

    private void calcFee()
    {
        try
        {
            // Runs only with AutoCalc off; ReCalcFee_Click clears the flag briefly to force a run.
            if (AutoCalc) return;

            // Both fees stay 0 when there is no category or year, or no usable tariff; they are
            // still written out below.
            decimal strahFee = 0;
            decimal nakopFee = 0;

            if (PlatCat != null && !string.IsNullOrEmpty(SelectedYear))
            {
                short y = short.Parse(SelectedYear);
                // For type ID 2 the tariff year follows the correction year when one is parsed.
                if (SelectedTypeInfo != null && SelectedTypeInfo.ID.ToString() == "2")
                {
                    if (!string.IsNullOrEmpty(SelectedKorrYear) && short.TryParse(SelectedKorrYear, out short yk))
                        y = yk;
                }

                // Loads the tariff rows when the category was assigned without them, keeping the
                // old object if the reload finds nothing.
                if (PlatCat.TariffPlat == null || !PlatCat.TariffPlat.Any())
                    PlatCat = db.PlatCategory.Include(x => x.TariffPlat).FirstOrDefault(x => x.ID == PlatCat.ID) ?? PlatCat;

                // Uses the tariff row for exactly the chosen year; all three rates must be present
                // or the warning below is shown.
                var tariff = PlatCat.TariffPlat?.FirstOrDefault(x => (int?)x.Year == (int?)y);
                if (tariff != null && tariff.StrahPercant1966.HasValue && tariff.StrahPercent1967.HasValue && tariff.NakopPercant.HasValue)
                {
                    // The taxable sum is capped at the MROT base: a total of 700000 with NalogBase
                    // 624000 is charged on 624000. Without an MROT row the sum becomes 0.
                    decimal summa = SUMTAXYEAR;
                    if (Classes.Options.mrot != null)
                        summa = summa <= Classes.Options.mrot.NalogBase ? summa : Classes.Options.mrot.NalogBase;
                    else
                        summa = 0;

                    // Birth year before 1967 charges only the first rate; later years charge the
                    // second rate plus the nakop rate. Example: sum 100000 at 20% gives 20000.
                    if (staff?.DateBirth.HasValue == true)
                    {
                        if (staff.DateBirth.Value.Year < 1967)
                            strahFee = (decimal)summa * tariff.StrahPercant1966.Value / 100;
                        else
                        {
                            strahFee = (decimal)summa * tariff.StrahPercent1967.Value / 100;
                            nakopFee = (decimal)summa * tariff.NakopPercant.Value / 100;
                        }
                    }
                    else
                    {
                        // With no birth date the pre-1967 rate is used and the nakop fee stays 0.
                        strahFee = (decimal)summa * tariff.StrahPercant1966.Value / 100;
                    }
                }
                else
                {
                    // The warning runs on every recalculation while the tariff is missing.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Категория плательщика: " + PlatCat.Code + "\r\nНе определен тариф Страховых взносов\r\nРасчет взносов по этой категории производиться не будет!", "warning", () => { });
                }
            }

            SumFeePFR_Strah = strahFee;
            SumFeePFR_Nakop = nakopFee;
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    /// <summary>
    /// Computes the difference between the current fees and those of the original (TypeInfoID 1)
    /// record for the same employee, category and correction period.
    /// </summary>
    private void CalcFeeD_Click()
    {
        try
        {
            // Both differences reset to 0 first, so each early return leaves zeros rather than old
            // values.
            SumFeePFR_Strah_D = 0;
            SumFeePFR_Nakop_D = 0;

            if (PlatCat == null || string.IsNullOrEmpty(SelectedKorrYear) || SelectedKorrQuarter == null)
                return;

            if (!short.TryParse(SelectedKorrYear, out short y)) return;
            byte q = SelectedKorrQuarter.Value;
            var szv6Origin = db.FormsSZV_6.FirstOrDefault(x => x.Year == y && x.Quarter == q && x.TypeInfoID == 1 && x.StaffID == staff.ID && x.PlatCategoryID == PlatCat.ID);
            if (szv6Origin == null) return;

            // Example: current fee 12000 and original 10000 give a difference of 2000; a null
            // original field leaves its difference at 0.
            if (szv6Origin.SumFeePFR_Strah.HasValue)
                SumFeePFR_Strah_D = SumFeePFR_Strah - szv6Origin.SumFeePFR_Strah.Value;
            if (szv6Origin.SumFeePFR_Nakop.HasValue)
                SumFeePFR_Nakop_D = SumFeePFR_Nakop - szv6Origin.SumFeePFR_Nakop.Value;
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    private void ReCalcFee_Click()
    {
        // Writes the backing field, not the property, so the AutoCalc setter's calc/calc2 side
        // effects do not run; the old value is restored afterwards.
        bool prev = _autoCalc;
        _autoCalc = false;
        calcFee();
        _autoCalc = prev;
    }

    // -------------------------------------------------------
    // ОБНОВИТЬ TEXTBOXES ИЗ СУЩЕСТВУЮЩИХ ДАННЫХ
    // Заполняет свойства формы из SZV_6
    // -------------------------------------------------------
    private void updateTextBoxes()
    {
        try
        {
            // Copies the stored record into the UI properties by matching names.
            if (SZV_6 == null) return;

            // Only properties whose setter is not virtual are taken; leading underscores are
            // trimmed.
            foreach (var prop in typeof(FormsSZV_6).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Where(p => p.GetSetMethod()?.IsVirtual == false).ToArray())
            {
                string propName = prop.Name.TrimStart('_');
                // Month fields map by dropping underscores and upper-casing, so "s_1_0" becomes
                // "S10"; sum fields keep their name, and the "SUM" prefix also admits SUMTAXYEAR.
                bool isMonth = propName.StartsWith("s_");
                bool isSum = propName.StartsWith("Sum") || propName.ToUpper().StartsWith("SUM");

                if (!isMonth && !isSum) continue;

                string uiName = isMonth ? propName.Replace("_", "").ToUpper() : propName;
                var uiProp = GetType().GetProperty(uiName);
                if (uiProp == null) continue;

                // Only nullable decimal fields are copied; a null becomes 0. Under _loading the S
                // setters do not recalculate.
                object val = prop.GetValue(SZV_6, null);
                if (val != null && prop.PropertyType == typeof(decimal?))
                    uiProp.SetValue(this, (decimal)val);
                else if (prop.PropertyType == typeof(decimal?))
                    uiProp.SetValue(this, 0m);
            }
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    // -------------------------------------------------------
    // ОБНУЛИТЬ НЕДОСТУПНЫЕ ПОЛЯ
    // -------------------------------------------------------
    private void updateTextBoxesSetZero(bool setZeroAll)
    {
        // Writes _s directly instead of through SetS, so zeroing does not trigger calc or calc2.
        for (int m = 1; m <= 12; m++)
            for (int j = 0; j <= 1; j++)
            {
                // With setZeroAll every cell is cleared; otherwise only cells outside the selected
                // period.
                if (setZeroAll || !_sEnabled[m, j])
                {
                    _s[m, j] = 0;
                    OnPropertyChanged($"S{m}{j}");
                }
            }

        if (setZeroAll)
        {
            // The cancelling case also clears the totals and fees, so the saved record carries
            // zeros.
            SUMTAXYEAR = 0;
            SumPayPFR_Strah = 0; SumPayPFR_Nakop = 0;
            SumFeePFR_Strah = 0; SumFeePFR_Nakop = 0;
        }
    }

    // -------------------------------------------------------
    // ВЫБОР КАТЕГОРИИ ПЛАТЕЛЬЩИКА
    // -------------------------------------------------------
    private void SelectPlatCat_Click()
    {
        try
        {
            // After the category dialog returns, the selected ID is read from
            // Classes.Transport.TrasnportID and the category is reloaded with its tariffs.
            _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, () =>
            {
                PlatCat = db.PlatCategory.Include(x => x.TariffPlat).FirstOrDefault(x => x.ID == Classes.Transport.TrasnportID);
                UpdatePlatCatButtonText();
                // Only calc is re-run; it refreshes SUMTAXYEAR and then calcFee with the new
                // category's tariff.
                calc();
            });
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    // -------------------------------------------------------
    // СОХРАНЕНИЕ
    // -------------------------------------------------------
    private void Save_Click()
    {
        try
        {
            // Without a category the selector opens first; saving stops if PlatCat is still null
            // afterwards.
            if (PlatCat == null)
            {
                SelectPlatCat_Click();
                if (PlatCat == null) return;
            }

            if (validation())
            {
                // Очистка ячеек: тип "Отменяющая" — все ячейки очищаем, остальные — только заблокированные
                if (TypeInfoList.IndexOf(SelectedTypeInfo) == 2)
                    updateTextBoxesSetZero(true);
                else
                    updateTextBoxesSetZero(false);

                savingForm();
            }
            else if (errMessBox.Count > 0)
            {
                // Any error-type entry blocks saving and only its text is shown; with warnings
                // only, the first warning is shown and saving continues if the user confirms.
                var cancelErr = errMessBox.FirstOrDefault(x => x.type == "error");
                if (cancelErr != null)
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", cancelErr.name, "warning", () => { });
                else
                    _dialogService.ShowConfirmDialog(_mainWindow, errMessBox[0].name + "\r\nСохранить \"как есть\"?", "Внимание!", (bool confirmed) =>
                    {
                        if (confirmed)
                        {
                            // Repeats the same zeroing rule as the validated path before saving.
                            updateTextBoxesSetZero(TypeInfoList.IndexOf(SelectedTypeInfo) == 2);
                            savingForm();
                        }
                    });
            }
        }
        catch (Exception ex)
        {
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    private void Close_Click()
    {
        // Reports "not saved" to the caller before closing.
        OnSavedCallback?.Invoke(false);
        _mainWindow?.Close();
    }

    // Перенос значений из свойств формы в SZV_6
    private void getValues()
    {
        // The reverse of updateTextBoxes: the UI values go into SZV_6 under the same name mapping,
        // except that only the "Sum" prefix counts, so SUMTAXYEAR is set separately in savingForm.
        foreach (var prop in typeof(FormsSZV_6).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
            .Where(p => p.GetSetMethod()?.IsVirtual == false).ToArray())
        {
            string propName = prop.Name.TrimStart('_');
            bool isMonth = propName.StartsWith("s_");
            bool isSum = propName.StartsWith("Sum");

            if (!isMonth && !isSum) continue;

            string uiName = isMonth ? propName.Replace("_", "").ToUpper() : propName;
            var uiProp = GetType().GetProperty(uiName);
            if (uiProp == null) continue;
            // Only nullable decimal fields are written; the matching UI property is expected to
            // return a decimal for the cast below.
            if (prop.PropertyType != typeof(decimal?)) continue;

            decimal val = (decimal)uiProp.GetValue(this);
            // Rounds to two places away from zero: 10.005 becomes 10.01, -10.005 becomes -10.01.
            prop.SetValue(SZV_6, Math.Round(val, 2, MidpointRounding.AwayFromZero));
        }
    }

    private void savingForm()
    {
        // Собрать данные из UI в SZV_6
        bool gotValues = false;
        // gotValues gates each stage, so a failure in one stage shows its own error and stops
        // before the database is touched.
        try { getValues(); gotValues = true; }
        catch (Exception ex)
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка. Ошибка при сборе данных формы СЗВ-6-4. Код ошибки: " + ex.Message, "error", () => { });
        }

        if (!gotValues) return;

        // Установить общие поля
        try
        {
            // The insurer comes from the static Options.InsID, not from the employee.
            SZV_6.InsurerID = Classes.Options.InsID;
            SZV_6.StaffID = staff.ID;
            SZV_6.Year = short.Parse(SelectedYear);
            // A null SelectedQuarter throws here; the catch below turns it into the error dialog
            // and stops the save.
            SZV_6.Quarter = byte.Parse(SelectedQuarter.Value.ToString());
            SZV_6.DateFilling = (DateFilling ?? DateTime.Now).Date;
            SZV_6.PlatCategoryID = PlatCat.ID;
            // A missing type is stored as ID 0.
            SZV_6.TypeInfoID = SelectedTypeInfo?.ID ?? 0;
            SZV_6.SUMTAXYEAR = Math.Round(SUMTAXYEAR, 2, MidpointRounding.AwayFromZero);
            SZV_6.AutoCalc = AutoCalc;

            // Корректировка
            if (TypeInfoList.IndexOf(SelectedTypeInfo) != 0)
            {
                SZV_6.YearKorr = short.Parse(SelectedKorrYear);
                SZV_6.QuarterKorr = SelectedKorrQuarter?.Value ?? (byte)0;
            }

            gotValues = true;
        }
        catch (Exception ex)
        {
            gotValues = false;
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка. Ошибка во время сохранения данных с главного окна редактирования формы СЗВ-6-4. Код ошибки: " + ex.Message, "error", () => { });
        }

        if (!gotValues) return;

        switch (action)
        {
            case "add":
                try
                {
                    // A new record is added and saved; on success the callback gets true and the
                    // window closes, while on failure the window stays open with the error.
                    db.FormsSZV_6.Add(SZV_6);
                    db.SaveChanges();
                    OnSavedCallback?.Invoke(true);
                    _mainWindow?.Close();
                }
                catch (Exception ex)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка. Код ошибки: " + ex.Message, "error", () => { });
                }
                break;

            case "edit":
                // Looks up the stored row by the ID kept in Load when SZV_6 was replaced.
                var zap = db.FormsSZV_6.FirstOrDefault(x => x.ID == SZV_6.ID);
                if (zap == null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Запись не найдена в БД.", "error", () => { });
                    return;
                }
                try
                {
                    // Every non-virtual property of SZV_6 is copied onto the tracked row by name,
                    // including fields still at their default values, and the row is then marked
                    // Modified so all its columns are written.
                    foreach (var prop in typeof(FormsSZV_6).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                        .Where(p => p.GetSetMethod()?.IsVirtual == false).ToArray())
                    {
                        string propName = prop.Name.TrimStart('_');
                        var uiProp = zap.GetType().GetProperty(propName);
                        if (uiProp != null)
                            uiProp.SetValue(zap, prop.GetValue(SZV_6, null), null);
                    }
                    db.Entry(zap).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                    db.SaveChanges();
                    OnSavedCallback?.Invoke(true);
                    _mainWindow?.Close();
                }
                catch (Exception ex)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении основных данных произошла ошибка. Код ошибки: " + ex.Message, "error", () => { });
                }
                break;
        }
    }

    // -------------------------------------------------------
    // ВАЛИДАЦИЯ
    // -------------------------------------------------------
    private bool validation()
    {
        // Cleared on every call, so Save_Click only sees messages from this run.
        errMessBox.Clear();

        if (string.IsNullOrEmpty(SelectedYear))
        {
            // Without a year nothing else can be checked, so validation stops at this error.
            errMessBox.Add(new ErrList { name = "Не выбран отчетный период", control = "Year", type = "error" });
            return false;
        }

        // A zero insurance fee is only a warning; the user may still save.
        if (SumFeePFR_Strah == 0)
            errMessBox.Add(new ErrList { name = "Не внесены страховые взносы", control = "SumFeePFR_Strah", type = "warning" });

        short year = short.Parse(SelectedYear);
        byte quarter = SelectedQuarter?.Value ?? 0;
        // List position selects the key: 0 uses employee, year, quarter and category; other types
        // add the correction year and quarter.
        int typeIdx = SelectedTypeInfo != null ? TypeInfoList.IndexOf(SelectedTypeInfo) : 0;
        if (typeIdx < 0) typeIdx = 0;

        switch (action)
        {
            case "add":
                if (typeIdx == 0)
                {
                    // In add mode any existing row with the same key counts as a duplicate.
                    if (db.FormsSZV_6.Any(x => x.StaffID == staff.ID && x.Year == year && x.Quarter == quarter && x.PlatCategoryID == PlatCat.ID))
                        errMessBox.Add(new ErrList { name = "Дублирование записи по ключу уникальности (сотрудник, отчетный период, категория плательщика, тип договора)", control = "Year", type = "error" });
                }
                else
                {
                    // Correcting and cancelling records need both correction fields; each missing
                    // one returns at once with its error.
                    if (string.IsNullOrEmpty(SelectedKorrYear))
                    {
                        errMessBox.Add(new ErrList { name = "Не выбран корректируемый отчетный период", control = "KorrYear", type = "error" });
                        return false;
                    }
                    if (SelectedKorrQuarter == null)
                    {
                        errMessBox.Add(new ErrList { name = "Не выбран корректируемый отчетный период", control = "KorrQuarter", type = "error" });
                        return false;
                    }
                    short korrYear = short.Parse(SelectedKorrYear);
                    byte korrQuarter = SelectedKorrQuarter.Value;
                    if (db.FormsSZV_6.Any(x => x.StaffID == staff.ID && x.Year == year && x.Quarter == quarter && x.PlatCategoryID == PlatCat.ID && x.YearKorr == korrYear && x.QuarterKorr == korrQuarter))
                        errMessBox.Add(new ErrList { name = "Дублирование записи по ключу уникальности (сотрудник, отчетный период, корректируемый отчетный период, категория плательщика, тип договора)", control = "Year", type = "error" });
                }
                break;

            case "edit":
                if (typeIdx == 0)
                {
                    // In edit mode the record's own ID is excluded, so it does not match itself.
                    if (db.FormsSZV_6.Any(x => x.StaffID == staff.ID && x.Year == year && x.Quarter == quarter && x.PlatCategoryID == PlatCat.ID && x.ID != SZV_6.ID))
                        errMessBox.Add(new ErrList { name = "Дублирование записи по ключу уникальности (сотрудник, отчетный период, категория плательщика, тип договора)", control = "Year", type = "error" });
                }
                else
                {
                    if (string.IsNullOrEmpty(SelectedKorrYear))
                    {
                        errMessBox.Add(new ErrList { name = "Не выбран корректируемый отчетный период", control = "KorrYear", type = "error" });
                        return false;
                    }
                    if (SelectedKorrQuarter == null)
                    {
                        errMessBox.Add(new ErrList { name = "Не выбран корректируемый отчетный период", control = "KorrQuarter", type = "error" });
                        return false;
                    }
                    short korrYear = short.Parse(SelectedKorrYear);
                    byte korrQuarter = SelectedKorrQuarter.Value;
                    if (db.FormsSZV_6.Any(x => x.StaffID == staff.ID && x.Year == year && x.Quarter == quarter && x.PlatCategoryID == PlatCat.ID && x.YearKorr == korrYear && x.QuarterKorr == korrQuarter && x.ID != SZV_6.ID))
                        errMessBox.Add(new ErrList { name = "Дублирование записи по ключу уникальности (сотрудник, отчетный период, корректируемый отчетный период, категория плательщика, тип договора)", control = "Year", type = "error" });
                }
                break;
        }

        // True only when no message was added; a warning alone also returns false, and Save_Click
        // then asks for confirmation.
        return errMessBox.Count == 0;
    }
}
