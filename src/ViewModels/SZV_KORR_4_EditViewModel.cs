/*
 * Edits one SZV_KORR_4 record held in the shared Classes.ODV_Stat.KORR2017 collection, shown in a
 * dialog window. The constructor reads the mode from Classes.FormsOptions.Action and then calls
 * Load. For "add", Load starts a new record; for "edit", it takes the record at
 * Classes.ODV_Stat.INDEX and copies its month and sums into the bindable properties. The view
 * edits only those properties. saveBtn_Click copies them all back, appends the record only in add
 * mode and closes the window, while the close command leaves the record untouched.
 */
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using System.Reflection;
using System.Linq;
using System;
using System.Collections.Generic;
using ReactiveUI;
using static PU.ViewModels.SZV_KORR_4_EditViewModel;
using System.Runtime.InteropServices;

namespace PU.ViewModels
{
    public class SZV_KORR_4_EditViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;
        private readonly Window _mainWindow;
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> saveBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> closeBtn { get; }
        public Action CloseAction { get; set; }
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        public FormsSZV_KORR_4_2017 formData { get; set; }
        private FormsSZV_KORR_4_2017 korr4 { get; set; }
        /// <summary>
        /// Mode copied from Classes.FormsOptions.Action in the constructor. Load and saveBtn_Click
        /// compare it with "add" and "edit", and any other value leaves korr4 null.
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Twelve month entries with codes 1 to 12 and their Russian names.
        /// </summary>
        List<MonthesDict> Monthes = new List<MonthesDict>()
        {
            new MonthesDict(){Code=1,Name="Январь"},
            new MonthesDict(){Code=2,Name="Февраль"},
            new MonthesDict(){Code=3,Name="Март"},
            new MonthesDict(){Code=4,Name="Апрель"},
            new MonthesDict(){Code=5,Name="Май"},
            new MonthesDict(){Code=6,Name="Июнь"},
            new MonthesDict(){Code=7,Name="Июль"},
            new MonthesDict(){Code=8,Name="Август"},
            new MonthesDict(){Code=9,Name="Сентябрь"},
            new MonthesDict(){Code=10,Name="Октябрь"},
            new MonthesDict(){Code=11,Name="Ноябрь"},
            new MonthesDict(){Code=12,Name="Декабрь"},
        };
        public class MonthesDict
        {
            public byte Code { get; set; }
            public string Name { get; set; }
        }
        /// <summary>
        /// Starts at 1, so a new record is saved with Month 1 unless the user changes it. An edited
        /// one with a null Month is also saved with Month 1.
        /// </summary>
        private int _MonthesDDL_Ind = 1;
        private string _MonthesDDL;
        private decimal _SumFeePFR;
        private decimal _BaseALL;
        private decimal _BaseGPD;
        private decimal _SumPrevBaseALL;
        private decimal _SumPrevBaseGPD;
        private decimal _SumFeeBefore2001Insurer;
        private decimal _SumFeeBefore2001Staff;
        private decimal _SumFeeAfter2001STRAH;
        private decimal _SumFeeAfter2001NAKOP;
        private decimal _SumFeeTarSV;
        private decimal _SumPaySTRAH;
        private decimal _SumPayNAKOP;

        /// <summary>
        /// Action must be set before Load, because Load branches on it. Any exception, including
        /// one from Load, is caught and logged as the type name, ".ctor" and the message joined by
        /// underscores. The dialog still opens with whatever state was set before the failure.
        /// </summary>
        public SZV_KORR_4_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                Action = Classes.FormsOptions.Action;
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void Load()
        {
            switch (Action)
            {
                case "add":
                    korr4 = new FormsSZV_KORR_4_2017();
                    break;
                case "edit":
                    // ToList()[INDEX] throws ArgumentOutOfRangeException when INDEX is negative or
                    // not below the count, for example INDEX 2 with two records. The constructor's
                    // catch then logs it, and korr4 stays null.
                    korr4 = Classes.ODV_Stat.KORR2017.FormsSZV_KORR_4_2017.ToList()[Classes.ODV_Stat.INDEX];
                    // A null Month keeps the default index, and a null sum is shown as zero.
                    MonthesDDL_Ind = korr4.Month ?? _MonthesDDL_Ind;
                    SumFeePFR = korr4.SumFeePFR ?? 0;
                    BaseALL = korr4.BaseALL ?? 0;
                    BaseGPD = korr4.BaseGPD ?? 0;
                    SumPrevBaseALL = korr4.SumPrevBaseALL ?? 0;
                    SumPrevBaseGPD = korr4.SumPrevBaseGPD ?? 0;
                    SumFeeBefore2001Insurer = korr4.SumFeeBefore2001Insurer ?? 0;
                    SumFeeBefore2001Staff = korr4.SumFeeBefore2001Staff ?? 0;
                    SumFeeAfter2001STRAH = korr4.SumFeeAfter2001STRAH ?? 0;
                    SumFeeAfter2001NAKOP = korr4.SumFeeAfter2001NAKOP ?? 0;
                    SumFeeTarSV = korr4.SumFeeTarSV ?? 0;
                    SumPaySTRAH = korr4.SumPaySTRAH ?? 0;
                    SumPayNAKOP = korr4.SumPayNAKOP ?? 0;

                    break;
                default: break;
            }
        }

        /// <summary>
        /// Writes every field, so a sum stored as null is saved as 0 even if the user never touches
        /// it. For example, a SumFeeTarSV of null is shown as 0 and saved as 0.
        /// </summary>
        private void saveBtn_Click()
        {
            // The int goes through its text into a byte, so 12 becomes "12" and then 12. A value
            // below 0 or above 255 throws OverflowException, which is not caught here.
            korr4.Month = byte.Parse(MonthesDDL_Ind.ToString());
            korr4.SumFeePFR = SumFeePFR;
            korr4.BaseALL = BaseALL;
            korr4.BaseGPD = BaseGPD;
            korr4.SumPrevBaseALL = SumPrevBaseALL;
            korr4.SumPrevBaseGPD = SumPrevBaseGPD;
            korr4.SumFeeBefore2001Insurer = SumFeeBefore2001Insurer;
            korr4.SumFeeBefore2001Staff = SumFeeBefore2001Staff;
            korr4.SumFeeAfter2001STRAH = SumFeeAfter2001STRAH;
            korr4.SumFeeAfter2001NAKOP = SumFeeAfter2001NAKOP;
            korr4.SumFeeTarSV = SumFeeTarSV;
            korr4.SumPaySTRAH = SumPaySTRAH;
            korr4.SumPayNAKOP = SumPayNAKOP;
            // In edit mode korr4 is the object taken from the collection in Load, so it is changed
            // there and not added again.
            switch (Action)
            {
                case "add":
                    Classes.ODV_Stat.KORR2017.FormsSZV_KORR_4_2017.Add(korr4);
                    break;
                default: break;
            }
            _mainWindow.Close();
        }
        /// <summary>
        /// Closes without copying the properties back, so the record keeps its earlier values.
        /// </summary>
        private void closeBtn_Click()
        {
            _mainWindow.Close();
        }
        /// <summary>
        /// Like every property below, the setter stores the value and raises OnPropertyChanged
        /// without an equality check, so assigning the same value still notifies the view.
        /// </summary>
        public int MonthesDDL_Ind
        {
            get => _MonthesDDL_Ind;
            set
            {

                _MonthesDDL_Ind = value;
                OnPropertyChanged(nameof(MonthesDDL_Ind));
            }
        }
        public string MonthesDDL
        {
            get => _MonthesDDL;
            set
            {

                _MonthesDDL = value;
                OnPropertyChanged(nameof(MonthesDDL));
            }
        }
        /// <summary>
        /// These decimal properties cannot hold null, so a saved record always gets a number for
        /// each sum.
        /// </summary>
        public decimal SumFeePFR
        {
            get => _SumFeePFR;
            set
            {

                _SumFeePFR = value;
                OnPropertyChanged(nameof(SumFeePFR));
            }
        }
        public decimal BaseALL
        {
            get => _BaseALL;
            set
            {

                _BaseALL = value;
                OnPropertyChanged(nameof(BaseALL));
            }
        }
        public decimal BaseGPD
        {
            get => _BaseGPD;
            set
            {

                _BaseGPD = value;
                OnPropertyChanged(nameof(BaseGPD));
            }
        }
        public decimal SumPrevBaseALL
        {
            get => _SumPrevBaseALL;
            set
            {

                _SumPrevBaseALL = value;
                OnPropertyChanged(nameof(SumPrevBaseALL));
            }
        }
        public decimal SumPrevBaseGPD
        {
            get => _SumPrevBaseGPD;
            set
            {

                _SumPrevBaseGPD = value;
                OnPropertyChanged(nameof(SumPrevBaseGPD));
            }
        }
        public decimal SumFeeBefore2001Insurer
        {
            get => _SumFeeBefore2001Insurer;
            set
            {

                _SumFeeBefore2001Insurer = value;
                OnPropertyChanged(nameof(SumFeeBefore2001Insurer));
            }
        }
        public decimal SumFeeBefore2001Staff
        {
            get => _SumFeeBefore2001Staff;
            set
            {

                _SumFeeBefore2001Staff = value;
                OnPropertyChanged(nameof(SumFeeBefore2001Staff));
            }
        }
        public decimal SumFeeAfter2001STRAH
        {
            get => _SumFeeAfter2001STRAH;
            set
            {

                _SumFeeAfter2001STRAH = value;
                OnPropertyChanged(nameof(SumFeeAfter2001STRAH));
            }
        }
        public decimal SumFeeAfter2001NAKOP
        {
            get => _SumFeeAfter2001NAKOP;
            set
            {

                _SumFeeAfter2001NAKOP = value;
                OnPropertyChanged(nameof(SumFeeAfter2001NAKOP));
            }
        }
        public decimal SumFeeTarSV
        {
            get => _SumFeeTarSV;
            set
            {

                _SumFeeTarSV = value;
                OnPropertyChanged(nameof(SumFeeTarSV));
            }
        }
        public decimal SumPaySTRAH
        {
            get => _SumPaySTRAH;
            set
            {

                _SumPaySTRAH = value;
                OnPropertyChanged(nameof(SumPaySTRAH));
            }
        }
        /// <summary>
        /// A field added to this group needs matching lines in Load and saveBtn_Click to be shown
        /// and saved.
        /// </summary>
        public decimal SumPayNAKOP
        {
            get => _SumPayNAKOP;
            set
            {

                _SumPayNAKOP = value;
                OnPropertyChanged(nameof(SumPayNAKOP));
            }
        }
    }
}
