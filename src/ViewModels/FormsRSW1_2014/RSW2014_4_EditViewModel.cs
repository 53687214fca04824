/*
 * Edits one section-4 record held in shared static state. The constructor reads the action, year
 * type and record from RSW2014_Stat and copies the record into bindable properties through
 * LoadFields. ApplyYearPerRules then enables either the 2014-side or the 2013-side contribution
 * fields and clears the others. After loading, edits to YearPer or CodeBaseSelInd re-run those
 * rules, and the _loading flag holds them off while fields are being filled. Save rejects a
 * duplicate order number, writes the properties back with ApplyFields, stores the record with
 * Saved set to true and closes through CloseAction; Cancel sets Saved to false and closes.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views.FormsRSW1_2014;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    public class RSW2014_4_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private pu6Entities db = new pu6Entities();
        private IDialogService _dialogService;
        public Action CloseAction { get; set; }
        private Window _mainWindow;
        private Logging log = new Services.Logging();

        public string action { get; set; }
        public short yearType { get; set; }
        public FormsRSW2014_1_Razd_4 formData { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        /// <summary>
        /// While true, the YearPer and CodeBaseSelInd setters skip their rules, so LoadFields can
        /// fill every field first and the rules run once on the complete set.
        /// </summary>
        private bool _loading;

        // ---------- биндинг свойств ----------
        private decimal? _NumOrd;
        public decimal? NumOrd { get => _NumOrd; set { _NumOrd = value; OnPropertyChanged(nameof(NumOrd)); } }

        private byte _Base = 1;
        /// <summary>
        /// Notifies the four BaseIsN flags too, so every radio button bound to them refreshes when
        /// Base changes.
        /// </summary>
        public byte Base { get => _Base; set { _Base = value; OnPropertyChanged(nameof(Base)); OnPropertyChanged(nameof(BaseIs1)); OnPropertyChanged(nameof(BaseIs2)); OnPropertyChanged(nameof(BaseIs3)); OnPropertyChanged(nameof(BaseIs4)); } }
        /// <summary>
        /// A false value is ignored, so unchecking one radio button leaves Base alone; only the
        /// newly checked button sets it.
        /// </summary>
        public bool BaseIs1 { get => Base == 1; set { if (value) Base = 1; } }
        public bool BaseIs2 { get => Base == 2; set { if (value) Base = 2; } }
        public bool BaseIs3 { get => Base == 3; set { if (value) Base = 3; } }
        public bool BaseIs4 { get => Base == 4; set { if (value) Base = 4; } }

        /// <summary>
        /// The fourth base option is shown only when yearType is 2015.
        /// </summary>
        public bool IsBase4Visible => yearType == 2015;

        public string BaseGroupTitle => yearType == 2015
            ? "Основание для перерасчета страховых взносов"
            : "Основание для доначисления страховых взносов";

        public string PeriodGroupTitle => yearType == 2015
            ? "Период, за который производится перерасчет страховых взносов"
            : "Период, за который доначислены страховые взносы";

        // ---------- год и доступность полей взносов ----------
        private decimal? _YearPer;
        public decimal? YearPer
        {
            get => _YearPer;
            // After loading, each year change re-decides which contribution fields are enabled,
            // and it clears the fields that are disabled.
            set { _YearPer = value; OnPropertyChanged(nameof(YearPer)); if (!_loading) ApplyYearPerRules(); }
        }

        private bool _IsYear2014FieldsEnabled;
        public bool IsYear2014FieldsEnabled { get => _IsYear2014FieldsEnabled; set { _IsYear2014FieldsEnabled = value; OnPropertyChanged(nameof(IsYear2014FieldsEnabled)); } }

        private bool _IsYear2013FieldsEnabled;
        public bool IsYear2013FieldsEnabled { get => _IsYear2013FieldsEnabled; set { _IsYear2013FieldsEnabled = value; OnPropertyChanged(nameof(IsYear2013FieldsEnabled)); } }

        private bool _IsDop21Enabled;
        public bool IsDop21Enabled { get => _IsDop21Enabled; set { _IsDop21Enabled = value; OnPropertyChanged(nameof(IsDop21Enabled)); } }

        // ---------- суммы взносов ----------
        private decimal? _Strah2014;
        public decimal? Strah2014 { get => _Strah2014; set { _Strah2014 = value; OnPropertyChanged(nameof(Strah2014)); } }
        private decimal? _StrahMoreBase2014;
        public decimal? StrahMoreBase2014 { get => _StrahMoreBase2014; set { _StrahMoreBase2014 = value; OnPropertyChanged(nameof(StrahMoreBase2014)); } }

        private decimal? _Strah2013;
        public decimal? Strah2013 { get => _Strah2013; set { _Strah2013 = value; OnPropertyChanged(nameof(Strah2013)); } }
        private decimal? _StrahMoreBase2013;
        public decimal? StrahMoreBase2013 { get => _StrahMoreBase2013; set { _StrahMoreBase2013 = value; OnPropertyChanged(nameof(StrahMoreBase2013)); } }
        private decimal? _Nakop2013;
        public decimal? Nakop2013 { get => _Nakop2013; set { _Nakop2013 = value; OnPropertyChanged(nameof(Nakop2013)); } }

        private decimal? _Dop1;
        public decimal? Dop1 { get => _Dop1; set { _Dop1 = value; OnPropertyChanged(nameof(Dop1)); } }
        private decimal? _Dop2;
        public decimal? Dop2 { get => _Dop2; set { _Dop2 = value; OnPropertyChanged(nameof(Dop2)); } }
        private decimal? _Dop21;
        public decimal? Dop21 { get => _Dop21; set { _Dop21 = value; OnPropertyChanged(nameof(Dop21)); } }
        private decimal? _OMS;
        public decimal? OMS { get => _OMS; set { _OMS = value; OnPropertyChanged(nameof(OMS)); } }

        // ---------- выпадающие списки ----------
        private ObservableCollection<string> _MonthPerList =
            new ObservableCollection<string>(new[] { "Январь","Февраль","Март","Апрель","Май","Июнь","Июль","Август","Сентябрь","Октябрь","Ноябрь","Декабрь" });
        public ObservableCollection<string> MonthPerList { get => _MonthPerList; set { _MonthPerList = value; OnPropertyChanged(nameof(MonthPerList)); } }

        private int _MonthPerSelInd;
        /// <summary>
        /// Zero-based index into MonthPerList, while the stored MonthPer is 1-based.
        /// </summary>
        public int MonthPerSelInd { get => _MonthPerSelInd; set { _MonthPerSelInd = value; OnPropertyChanged(nameof(MonthPerSelInd)); } }

        private ObservableCollection<string> _CodeBaseList =
            new ObservableCollection<string>(new[] { "Не требуется", "1 - пп.1 п.1 ст.27 №173 - ФЗ", "2 - пп.2-18 п.1 ст.27 №173 - ФЗ" });
        public ObservableCollection<string> CodeBaseList { get => _CodeBaseList; set { _CodeBaseList = value; OnPropertyChanged(nameof(CodeBaseList)); } }

        private int _CodeBaseSelInd;
        /// <summary>
        /// Index 0 is the "Не требуется" entry; changing it re-checks whether Dop21 is allowed.
        /// </summary>
        public int CodeBaseSelInd { get => _CodeBaseSelInd; set { _CodeBaseSelInd = value; OnPropertyChanged(nameof(CodeBaseSelInd)); if (!_loading) UpdateDop21Enabled(); } }

        // ---------- конструктор ----------
        public RSW2014_4_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                action = RSW2014_Stat.Action;
                yearType = RSW2014_Stat.yearType;
                formData = RSW2014_Stat.Razd_4 ?? new FormsRSW2014_1_Razd_4();

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveCommand.Create(CancelBtn_Click);

                // Converts the stored 1-based month to an index: MonthPer 3 gives 2 (March), and
                // null or 0 gives 0 (January).
                MonthPerSelInd = formData.MonthPer.HasValue && formData.MonthPer.Value > 0 ? formData.MonthPer.Value - 1 : 0;
                // This setter runs before LoadFields while YearPer is still null, so
                // UpdateDop21Enabled only disables Dop21 here; LoadFields later reloads Dop21 and
                // re-applies the rules.
                CodeBaseSelInd = formData.CodeBase ?? 0;

                LoadFields();
            }
            catch (Exception ex)
            {
                log.LogError($"{GetType().Name}_{MethodInfo.GetCurrentMethod().Name}_{ex.Message}");
            }
        }

        // ---------- загрузка / привязка ----------
        private void LoadFields()
        {
            // Used when the record has no YearPer; 2010 is below 2014, so the 2013-side fields
            // start enabled.
            int rep_year = 2010;
            _loading = true;

            NumOrd = formData.NumOrd.HasValue ? formData.NumOrd.Value : (decimal?)null;

            // A record without a base defaults to option 1.
            Base = formData.Base ?? 1;
            YearPer = formData.YearPer.HasValue ? formData.YearPer.Value : rep_year;

            Strah2014 = formData.Strah2014;
            StrahMoreBase2014 = formData.StrahMoreBase2014;
            Strah2013 = formData.Strah2013;
            StrahMoreBase2013 = formData.StrahMoreBase2013;
            Nakop2013 = formData.Nakop2013;

            Dop1 = formData.Dop1;
            Dop2 = formData.Dop2;
            Dop21 = formData.Dop21;
            OMS = formData.OMS;

            _loading = false;
            // Runs after _loading is reset, so loaded amounts that belong to the disabled year are
            // cleared once.
            ApplyYearPerRules();
        }

        private void ApplyYearPerRules()
        {
            // A null YearPer makes the comparison false and is treated as pre-2014. For example,
            // 2015 keeps Strah2014 and clears the 2013 amounts, while 2013 does the reverse and
            // also clears Dop21.
            bool isY2014 = YearPer >= 2014;
            if (!isY2014) { Strah2014 = null; StrahMoreBase2014 = null; Dop21 = null; }
            else { Strah2013 = null; StrahMoreBase2013 = null; Nakop2013 = null; }

            IsYear2014FieldsEnabled = isY2014;
            IsYear2013FieldsEnabled = !isY2014;
            // Dop21 depends on both the year and the code base, so it is re-checked after every
            // year change.
            UpdateDop21Enabled();
        }

        private void UpdateDop21Enabled()
        {
            // For example, CodeBaseSelInd 1 with YearPer 2015 enables Dop21, while index 0 or any
            // year before 2014 clears and disables it.
            bool b = CodeBaseSelInd != 0 && YearPer >= 2014;
            if (!b) Dop21 = null;
            IsDop21Enabled = b;
        }

        private static decimal MoneyOrZero(decimal? value) => value ?? 0m;

        private void ApplyFields()
        {
            // The explicit decimal-to-long conversion drops any fractional part, and it throws
            // OverflowException if the value is out of range.
            formData.NumOrd = NumOrd.HasValue ? (long)NumOrd.Value : (long?)null;
            formData.Base = Base;
            formData.YearPer = YearPer.HasValue ? (short)YearPer.Value : (short?)null;
            // A selection index of -1 (nothing chosen) is stored as month 1; otherwise the index
            // is shifted back to 1-based, so index 11 gives 12.
            formData.MonthPer = (byte)(MonthPerSelInd < 0 ? 1 : MonthPerSelInd + 1);
            // A negative index is clamped to 0, so the stored code base is never negative.
            formData.CodeBase = (byte)Math.Max(0, CodeBaseSelInd);

            // Null amounts, including those cleared by the year rules, are stored as 0 rather than
            // null.
            formData.Strah2014 = MoneyOrZero(Strah2014);
            formData.StrahMoreBase2014 = MoneyOrZero(StrahMoreBase2014);
            formData.Strah2013 = MoneyOrZero(Strah2013);
            formData.StrahMoreBase2013 = MoneyOrZero(StrahMoreBase2013);
            formData.Nakop2013 = MoneyOrZero(Nakop2013);

            formData.Dop1 = MoneyOrZero(Dop1);
            formData.Dop2 = MoneyOrZero(Dop2);
            formData.Dop21 = MoneyOrZero(Dop21);
            formData.OMS = MoneyOrZero(OMS);
        }

        public void SaveBtn_Click()
        {
            try
            {
                // With no list in shared state, nothing can be a duplicate.
                var list = RSW2014_Stat.RSW_4_List ?? new List<FormsRSW2014_1_Razd_4>();

                // An empty order number is compared as 0.
                long numOrd = NumOrd.HasValue ? (long)NumOrd.Value : 0;
                // In edit mode the record's own entry (same ID) is skipped so it does not clash
                // with itself; for any other action every match counts as a duplicate.
                bool dupNumOrd = action == "edit"
                    ? list.Any(x => x.NumOrd == numOrd && x.ID != formData.ID)
                    : list.Any(x => x.NumOrd == numOrd);

                if (dupNumOrd)
                {
                    // The warning has an empty callback, and the return that follows leaves the
                    // window open with nothing written.
                    _dialogService.ShowDialog_MessageBox(
                        _mainWindow,
                        "Внимание!",
                        "Дублирование ключу уникальности. Исправьте порядковый номер.",
                        "warning",
                        () => { });
                    return;
                }

                // Fields are written into formData before it is published, so Razd_4 holds the
                // edited values by the time Saved is set.
                ApplyFields();
                RSW2014_Stat.Razd_4 = formData;
                RSW2014_Stat.Saved = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                // An exception is only logged: the window stays open, and Saved is unchanged if
                // the failure happened before it was set.
                log.LogError($"{GetType().Name}_{MethodInfo.GetCurrentMethod().Name}_{ex.Message}");
            }
        }

        public void CancelBtn_Click()
        {
            // Marks in shared state that the edit was abandoned; formData may still hold its
            // loaded values, but nothing from ApplyFields is written.
            RSW2014_Stat.Saved = false;
            CloseAction?.Invoke();
        }
    }
}
