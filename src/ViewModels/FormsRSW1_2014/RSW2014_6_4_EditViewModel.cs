/*
 * Backs an Avalonia edit form for one FormsRSW2014_1_Razd_6_4 record. The record is shown as a 4x4
 * grid of nullable amounts: row 0 holds totals and rows 1–3 hold per-row values. Column 0 is the
 * amount, column 1 the base, column 2 a copy of column 1 when CopyToBaseGPD is on, and column 3
 * the part above the mrot limit. Input comes from the static RSW2014_Stat in the constructor, and
 * LoadFields copies the record in with _loading set, validates the payer category and, when
 * autoCalc is off, looks up the previous-period row in formDataPrev. After loading, edits drive
 * the recalculations: column 0 runs CalcTextBoxes, columns 1 and 2 run CalcTextBoxes2, column 3
 * runs CalcTextBoxes3, and a typed s_0_0 runs checkPrevPredSum; each of these sets _updating and
 * writes backing fields directly so it does not retrigger itself. Saving rounds every cell to two
 * decimals and hands the record back through RSW2014_Stat.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels.FormsRSW1_2014
{
    public class RSW2014_6_4_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        public Action CloseAction { get; set; }

        /// <summary>
        /// Entity context owned by this view model for its lifetime; used for category lookups in
        /// LoadFields and SelectCategory_Click and for previous-period queries in getPrevData.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        private Window _mainWindow;
        public string action { get; set; } = null;
        /// <summary>
        /// Record being edited, taken from RSW2014_Stat.Razd_6_4 or a new empty instance; only
        /// ApplyFields writes to it, so it changes only on a successful save.
        /// </summary>
        public FormsRSW2014_1_Razd_6_4 formData { get; set; } = null;
        /// <summary>
        /// Previous-period totals row for the chosen category. When it is null, the recalculations
        /// seed their running totals with zero; LoadFields first sets an empty instance, whose null
        /// cells also seed zero.
        /// </summary>
        public FormsRSW2014_1_Razd_6_4 formDataPrev { get; set; } = null;
        /// <summary>
        /// platCategoryID and PlatCat are kept in step by ApplyPlatCat: a rejected category clears
        /// both together, and SaveBtn_Click requires both to be set.
        /// </summary>
        private long platCategoryID = 0;
        private PlatCategory PlatCat = null;
        /// <summary>
        /// Category IDs passed in through RSW2014_Stat.PlatCatList; saving a record whose category
        /// is in this list is refused.
        /// </summary>
        private List<long> platCatList = new List<long>();

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> SelectCategoryBtn { get; }

        private string _PlatCategoryName = "Категория плательщика - не определена... Нажмите для выбора";
        public string PlatCategoryName
        {
            get { return _PlatCategoryName; }
            set
            {
                _PlatCategoryName = value;
                OnPropertyChanged(nameof(PlatCategoryName));
            }
        }

        private string _PredBaseText;
        public string PredBaseText
        {
            get { return _PredBaseText; }
            set
            {
                _PredBaseText = value;
                OnPropertyChanged(nameof(PredBaseText));
            }
        }

        private bool _RememberCategory;
        public bool RememberCategory
        {
            get { return _RememberCategory; }
            set
            {
                _RememberCategory = value;
                OnPropertyChanged(nameof(RememberCategory));
            }
        }

        /// <summary>
        /// _loading is true only inside LoadFields, so setters skip recalculation while stored
        /// values are copied in; _updating is true while a recalculation runs, so a setter called
        /// in that window does not start another pass.
        /// </summary>
        private bool _loading = false;
        private bool _updating = false;

        private bool _ManualMoreBase = false;
        public bool ManualMoreBase
        {
            get
            {
                return _ManualMoreBase;
            }
            set
            {
                // The equality guard stops a rebind of the same value from re-running
                // checkPrevPredSum.
                if (_ManualMoreBase == value) return;
                _ManualMoreBase = value;
                OnPropertyChanged(nameof(ManualMoreBase));
                // MoreBaseEnabled is derived from this flag, so it has to be notified here as
                // well.
                OnPropertyChanged(nameof(MoreBaseEnabled));

                // Turning manual entry off hands column 3 back to computation: checkPrevPredSum
                // rebuilds s_0_3 and the row excesses from the amounts.
                if (!_loading && value == false)
                {
                    checkPrevPredSum();
                }
            }
        }

        private bool _DenyBaseInput = false;
        public bool DenyBaseInput
        {
            get
            {
                return _DenyBaseInput;
            }
            set
            {
                _DenyBaseInput = value;
                OnPropertyChanged(nameof(DenyBaseInput));
                // Both passes run from row 1: CalcTextBoxes first reworks base and excess from
                // column 0, then CalcTextBoxes2 reapplies the limit starting from the base values
                // just written.
                if (!_loading)
                {
                    CalcTextBoxes(1);
                    CalcTextBoxes2(1);
                }
            }
        }

        private bool _CopyToBaseAll = true;
        public bool CopyToBaseAll
        {
            get
            {
                return _CopyToBaseAll;
            }
            set
            {
                _CopyToBaseAll = value;
                OnPropertyChanged(nameof(CopyToBaseAll));
                // Recalculates every row from column 0 so the base column follows the new copy
                // rule.
                if (!_loading)
                {
                    CalcTextBoxes(1);
                }
            }
        }

        private bool _CopyToBaseAllEnabled = true;
        public bool CopyToBaseAllEnabled
        {
            get
            {
                return _CopyToBaseAllEnabled;
            }
            set
            {
                _CopyToBaseAllEnabled = value;
                OnPropertyChanged(nameof(CopyToBaseAllEnabled));
            }
        }

        private bool _CopyToBaseGPD = false;
        public bool CopyToBaseGPD
        {
            get
            {
                return _CopyToBaseGPD;
            }
            set
            {
                _CopyToBaseGPD = value;
                OnPropertyChanged(nameof(CopyToBaseGPD));
                if (value)
                {
                    // если ГПД, то копируем вообще все суммы
                    CopyToBaseAll = true;
                    // While GPD is on, the copy-all toggle is forced on and locked; turning GPD
                    // off only unlocks it and leaves CopyToBaseAll on.
                    CopyToBaseAllEnabled = false;
                    if (!_loading)
                    {
                        CalcTextBoxes(1);
                    }
                }
                else
                {
                    CopyToBaseAllEnabled = true;
                }
            }
        }

        /// <summary>
        /// Mirrors autoCalc, which is fixed in the constructor; with no setter of its own,
        /// LoadFields raises its change notification.
        /// </summary>
        public bool TotalsEnabled
        {
            get
            {
                return autoCalc;
            }
        }

        public bool MoreBaseEnabled
        {
            get
            {
                return ManualMoreBase;
            }
        }

        /// <summary>
        /// Reporting period and staff key from RSW2014_Stat; periodY and periodQ select the
        /// reporting period in checkPlatCat, and together with staffID they select the
        /// previous-period record in getPrevData.
        /// </summary>
        private byte periodQ = 0;
        private short periodY;
        private long staffID = 0;

        /// <summary>
        /// When true, no previous-period data is loaded and CalcTextBoxes2 seeds its totals with
        /// zero.
        /// </summary>
        private bool autoCalc = false;
        /// <summary>
        /// Cumulative amount before row 1, used by checkPrevPredSum; seeded from formDataPrev.s_0_0
        /// at load and replaced by any value typed into s_0_0.
        /// </summary>
        private decimal startMaxSum = 0;

        /// <summary>
        /// Scratch excess over mrot shared by CalcTextBoxes and CalcTextBoxes2 for the row being
        /// processed; it is neither shown nor saved.
        /// </summary>
        private decimal s_0_3_tmp = 0;

        /// <summary>
        /// Reads all input from RSW2014_Stat before LoadFields. Any exception is logged with the
        /// type and method name and swallowed, so the steps after the failing one, including
        /// command creation and LoadFields, may not have run.
        /// </summary>
        public RSW2014_6_4_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                action = RSW2014_Stat.Action;
                formData = RSW2014_Stat.Razd_6_4 ?? new FormsRSW2014_1_Razd_6_4();
                autoCalc = RSW2014_Stat.AutoCalc;
                periodY = RSW2014_Stat.PeriodY;
                periodQ = RSW2014_Stat.PeriodQ;
                staffID = RSW2014_Stat.PeriodStaffID;
                platCatList = RSW2014_Stat.PlatCatList ?? new List<long>();

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                SelectCategoryBtn = ReactiveCommand.Create(SelectCategory_Click);

                // Shows Options.mrot.NalogBase, the same limit the recalculations use as mrot;
                // without mrot the text reports an error while the calculations fall back to a
                // limit of zero.
                PredBaseText = (Options.mrot != null)
                    ? "Предельная база: " + Options.mrot.NalogBase.ToString() + "рублей в " + Options.mrot.Year.ToString() + " финансовом году"
                    : "Предельная база: Ошибка при получении данных";

                LoadFields();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Reads an empty cell as zero in every sum; for example D(null) + 5 gives 5.
        /// </summary>
        private decimal D(decimal? v)
        {
            return v.GetValueOrDefault();
        }
        /// <summary>
        /// Fills the grid with _loading set so that no setter recalculates partway. ApplyPlatCat
        /// may still show a dialog and, through getPrevData, replace formDataPrev; its
        /// CalcTextBoxes call returns at once because _loading is on, so the stored cells are shown
        /// as saved rather than recomputed.
        /// </summary>
        private void LoadFields()
        {
            _loading = true;
            platCategoryID = formData.PlatCategoryID;
            if (platCategoryID != 0)
            {
                // The category is only fetched for a non-zero ID; with 0, PlatCat stays null and
                // ApplyPlatCat shows the "not defined" text.
                PlatCat = db.PlatCategory.FirstOrDefault(x => x.ID == platCategoryID);
            }
            s_0_0 = formData.s_0_0;
            s_0_1 = formData.s_0_1;
            s_0_2 = formData.s_0_2;
            s_0_3 = formData.s_0_3;
            s_1_0 = formData.s_1_0;
            s_1_1 = formData.s_1_1;
            s_1_2 = formData.s_1_2;
            s_1_3 = formData.s_1_3;
            s_2_0 = formData.s_2_0;
            s_2_1 = formData.s_2_1;
            s_2_2 = formData.s_2_2;
            s_2_3 = formData.s_2_3;
            s_3_0 = formData.s_3_0;
            s_3_1 = formData.s_3_1;
            s_3_2 = formData.s_3_2;
            s_3_3 = formData.s_3_3;
            // An empty previous row is set first so startMaxSum stays 0 unless getPrevData finds a
            // real record with a column 0 total.
            formDataPrev = new FormsRSW2014_1_Razd_6_4();
            ApplyPlatCat(false);
            if (formDataPrev != null)
            {
                if (formDataPrev.s_0_0.HasValue)
                {
                    startMaxSum = formDataPrev.s_0_0.Value;
                }
            }   
            _loading = false;
            OnPropertyChanged(nameof(TotalsEnabled));
            OnPropertyChanged(nameof(MoreBaseEnabled));
        }
        /// <summary>
        /// Accepts a category only if Options.RaschetPeriodInternal has a period matching periodY
        /// and periodQ and that period's start date lies in the category's range: DateBegin &lt;=
        /// start &lt;= DateEnd, or DateBegin &lt;= start with no DateEnd. A category without
        /// DateBegin is always rejected.
        /// </summary>
        private bool checkPlatCat(PlatCategory platCat)
        {
            if (Options.RaschetPeriodInternal == null || !Options.RaschetPeriodInternal.Any(x => x.Year == periodY && x.Kvartal == periodQ)) return false;
            var periodDateBegin = Options.RaschetPeriodInternal.FirstOrDefault(x => x.Year == periodY && x.Kvartal == periodQ).DateBegin;
            if (platCat.DateEnd != null && platCat.DateBegin != null && platCat.DateBegin <= periodDateBegin && platCat.DateEnd >= periodDateBegin)
            {
                return true;
            }
            // если категория имеет дату начала, но не имеет даты окончания
            else if ((platCat.DateEnd == null) && ((platCat.DateBegin.HasValue) && (platCat.DateBegin <= periodDateBegin)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates PlatCat and, on success, sets platCategoryID and the display name. On
        /// rejection, a message is shown and both PlatCat and platCategoryID are cleared; fromUser
        /// only changes the message wording. With autoCalc off, a valid category triggers
        /// getPrevData, because the previous-period row is looked up per category.
        /// </summary>
        void ApplyPlatCat(bool fromUser)
        {
            if (PlatCat == null)
            {
                PlatCategoryName = "Категория плательщика - не определена... Нажмите для выбора";
                platCategoryID = 0;
                return;
            }
            if (!checkPlatCat(PlatCat))
            {
                PlatCategoryName = "Категория плательщика - не определена... Нажмите для выбора";
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", (fromUser ? $"Срок действия Категории Плательщика: [{PlatCat.Code}] не совпадает с выбранным Отчетным периодом. Необходимо выбрать другую категорию!" : $"Срок действия Категории Плательщика: [{PlatCat.Code}] закончился {((PlatCat.DateEnd.HasValue) ? PlatCat.DateEnd.Value.ToShortDateString() : "")} Необходимо выбрать другую категорию!"));
                PlatCat = null;
                platCategoryID = 0;
                return;
            }
            // These three codes are accepted only when periodQ is 0.
            if ((PlatCat.Code == "ФЛ") || (PlatCat.Code == "СДП") || (PlatCat.Code == "ДП"))
            {
                if (periodQ != 0)
                {
                    PlatCategoryName = "Категория плательщика - не определена... Нажмите для выбора";
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Для категории ФЛ/СДП/ДП допустим отчетный период только в целом за год.");
                    PlatCat = null;
                    platCategoryID = 0;
                    return;
                }
            }
            platCategoryID = PlatCat.ID;
            PlatCategoryName = PlatCat.Code + "   " + PlatCat.Name;
            if (!autoCalc)
            {
                getPrevData();
            }
        }
        /// <summary>
        /// Looks up the preceding period's totals for the same staff ID and category, then
        /// recalculates from row 1. Period code 3 has no predecessor here, so formDataPrev stays
        /// null and the totals start from zero.
        /// </summary>
        void getPrevData()
        {
            short year = periodY;
            byte q = periodQ;
            //for prev data
            formDataPrev = null;
            if (q != 3)
            {
                // Maps the current period code to the preceding one: 6→3, 9→6, 0→9; any other code
                // keeps 20.
                byte quarter = 20;
                if (q == 6)
                {
                    quarter = 3;
                }
                else if (q == 9)
                {
                    quarter = 6;
                }
                else if (q == 0)
                {
                    quarter = 9;
                }
                FormsRSW2014_1_Razd_6_1 r6 = null;

                // A TypeInfoID 2 record of the current period whose correction period is the
                // preceding one is preferred; the TypeInfoID 1 record filed for the preceding
                // period is used only when no such record exists.
                if (db.FormsRSW2014_1_Razd_6_1
                    .Any(x => x.Year == year
                    && x.Quarter == q
                    && x.YearKorr == year && x.QuarterKorr == quarter
                    && x.StaffID == staffID
                    && x.TypeInfoID == 2)
                    )
                {
                    r6 = db.FormsRSW2014_1_Razd_6_1
                        .Include(x => x.FormsRSW2014_1_Razd_6_4)
                        .FirstOrDefault(x => x.Year == year
                        && x.Quarter == q
                        && x.YearKorr == year
                        && x.QuarterKorr == quarter
                        && x.StaffID == staffID
                        && x.TypeInfoID == 2);
                }
                else if (db.FormsRSW2014_1_Razd_6_1
                    .Any(x => x.Year == year
                    && x.Quarter == quarter
                    && x.StaffID == staffID
                    && x.TypeInfoID == 1)
                )
                {
                    r6 = db.FormsRSW2014_1_Razd_6_1
                        .Include(x => x.FormsRSW2014_1_Razd_6_4)
                        .FirstOrDefault(x => x.Year == year
                        && x.Quarter == quarter
                        && x.StaffID == staffID
                        && x.TypeInfoID == 1);
                }

                if ((r6 != null) && (PlatCat != null))
                {
                    // This is null when the found record has no row for the current category,
                    // which again seeds the totals with zero.
                    formDataPrev = r6.FormsRSW2014_1_Razd_6_4.FirstOrDefault(x => x.PlatCategoryID == PlatCat.ID);
                }
            }
            CalcTextBoxes(1);
        }

        /// <summary>
        /// Returns a fresh copy of one row's four cells with nulls read as zero; any index other
        /// than 1 or 2 gives row 3. Callers change the copy and write it back with WriteRow.
        /// </summary>
        private decimal[] Row(int i)
        {
            switch (i)
            {
                case 1: return new decimal[] { D(s_1_0), D(s_1_1), D(s_1_2), D(s_1_3) };
                case 2: return new decimal[] { D(s_2_0), D(s_2_1), D(s_2_2), D(s_2_3) };
                default: return new decimal[] { D(s_3_0), D(s_3_1), D(s_3_2), D(s_3_3) };
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so the cell setters and the recalculation each would
        /// start are bypassed; the notifications keep the view in step. Every cell written here
        /// becomes non-null, so a blank cell comes back as 0.
        /// </summary>
        private void WriteRow(int i, decimal[] box)
        {
            switch (i)
            {
                case 1:
                    _s_1_0 = box[0];
                    _s_1_1 = box[1];
                    _s_1_2 = box[2];
                    _s_1_3 = box[3];
                    OnPropertyChanged(nameof(s_1_0));
                    OnPropertyChanged(nameof(s_1_1));
                    OnPropertyChanged(nameof(s_1_2));
                    OnPropertyChanged(nameof(s_1_3));
                    break;
                case 2:
                    _s_2_0 = box[0];
                    _s_2_1 = box[1];
                    _s_2_2 = box[2];
                    _s_2_3 = box[3];
                    OnPropertyChanged(nameof(s_2_0));
                    OnPropertyChanged(nameof(s_2_1));
                    OnPropertyChanged(nameof(s_2_2));
                    OnPropertyChanged(nameof(s_2_3));
                    break;
                default:
                    _s_3_0 = box[0];
                    _s_3_1 = box[1];
                    _s_3_2 = box[2];
                    _s_3_3 = box[3];
                    OnPropertyChanged(nameof(s_3_0));
                    OnPropertyChanged(nameof(s_3_1));
                    OnPropertyChanged(nameof(s_3_2));
                    OnPropertyChanged(nameof(s_3_3));
                    break;
            }
        }
        /// <summary>
        /// Recalculates from column 0 after an amount edit or a flag change. Totals are seeded from
        /// formDataPrev or zero, and every row is added into them, but only rows from row onward
        /// are rewritten; earlier rows count with their current values.
        /// </summary>
        void CalcTextBoxes(int row)
        {
            if (_loading) return;
            _updating = true;
            // A missing Options.mrot gives a limit of 0, so with DenyBaseInput on, any positive
            // base counts as excess.
            var mrot = Options.mrot != null ? Options.mrot.NalogBase : 0m;

            // если есть данные
            if (formDataPrev != null)
            {
                _s_0_0 = formDataPrev.s_0_0.GetValueOrDefault();
                _s_0_1 = formDataPrev.s_0_1.GetValueOrDefault();
                _s_0_2 = formDataPrev.s_0_2.GetValueOrDefault();
            }
            else
            {
                _s_0_0 = 0m;
                _s_0_1 = 0m;
                _s_0_2 = 0m;
            }
            for (int i = 1; i <= 3; i++)
            {
                decimal[] seg = Row(i);
                _s_0_0 = D(_s_0_0) + seg[0];
                // Worked example with mrot 1000, a previous base total of 800 and a row 1 amount
                // of 300, with CopyToBaseAll and DenyBaseInput on: the sum is 1100 and the excess
                // 100, so the base becomes 200 and column 3 becomes 100; the base total then
                // reaches exactly 1000.
                decimal sum = D(_s_0_1) + ((CopyToBaseAll) ? seg[0] : seg[1]);
                if (sum > mrot)
                {
                    s_0_3_tmp = (DenyBaseInput) ? (sum - mrot) : 0m;
                }
                else
                {
                    s_0_3_tmp = 0m;
                }
                if (i >= row)
                {
                    if (DenyBaseInput)
                    {
                        // When the excess is larger than the row's own amount, the whole amount
                        // goes to column 3 and, with CopyToBaseAll, the base is zeroed.
                        if (s_0_3_tmp > seg[0])
                        {
                            if (CopyToBaseAll)
                            {
                                seg[1] = 0;
                            }
                            // Column 3 is written only while ManualMoreBase is off; otherwise the
                            // user's values are kept.
                            if (!ManualMoreBase)
                            {
                                seg[3] = seg[0];
                            }
                        }
                        else
                        {
                            if (CopyToBaseAll)
                            {
                                seg[1] = seg[0] - s_0_3_tmp;
                            }
                            if (!ManualMoreBase)
                            {
                                seg[3] = s_0_3_tmp;
                            }
                        }
                    }
                    else
                    {
                        if (CopyToBaseAll)
                        {
                            seg[1] = seg[0];
                        }
                    }
                    if (CopyToBaseGPD)
                    {
                        seg[2] = seg[1];
                    }
                    WriteRow(i, seg);
                }
                // With DenyBaseInput, the running totals of columns 1 and 2 are capped at mrot. A
                // later row then compares mrot plus its amount against mrot, so its whole amount
                // becomes excess and its base becomes 0.
                if ((D(_s_0_1) + seg[1] > mrot) && DenyBaseInput)
                {
                    _s_0_1 = mrot;
                }
                else
                {
                    _s_0_1 = D(_s_0_1) + seg[1];
                }

                if ((D(_s_0_2) + seg[2] > mrot) && DenyBaseInput)
                {
                    _s_0_2 = mrot;
                }
                else
                {
                    _s_0_2 = D(_s_0_2) + seg[2];
                }
            }
            // The column 3 total is recomputed here only in automatic mode; with ManualMoreBase on
            // it is left to CalcTextBoxes3.
            if (!ManualMoreBase)
            {
                _s_0_3 = D(_s_1_3) + D(_s_2_3) + D(_s_3_3);
            }
            OnPropertyChanged(nameof(s_0_0));
            OnPropertyChanged(nameof(s_0_1));
            OnPropertyChanged(nameof(s_0_2));
            OnPropertyChanged(nameof(s_0_3));
            _updating = false;
        }
        /// <summary>
        /// Recalculation after a base edit (column 1 or 2). The totals and s_0_3_tmp are reseeded
        /// from the previous period when autoCalc is off; otherwise they are reseeded from zero
        /// before the loop adds the rows.
        /// </summary>
        void CalcTextBoxes2(int row)
        {
            if (_loading) return;
            _updating = true;
            var mrot = Options.mrot != null ? Options.mrot.NalogBase : 0m;

            // если есть данные
            // или пересчет выбран
            if (!autoCalc)
            {
                if (formDataPrev != null)
                {
                    _s_0_0 = formDataPrev.s_0_0.GetValueOrDefault();
                    _s_0_1 = formDataPrev.s_0_1.GetValueOrDefault();
                    _s_0_2 = formDataPrev.s_0_2.GetValueOrDefault();
                    s_0_3_tmp = formDataPrev.s_0_3.GetValueOrDefault();
                }
                else
                {
                    _s_0_0 = 0m;
                    _s_0_1 = 0m;
                    _s_0_2 = 0m;
                    s_0_3_tmp = 0;
                }
            }
            else
            {
                _s_0_0 = 0m;
                _s_0_1 = 0m;
                _s_0_2 = 0m;
                s_0_3_tmp = 0;
            }
            // As in CalcTextBoxes, rows before row are only read for the totals and are not
            // rewritten.
            for (int i = 1; i <= 3; i++)
            {
                decimal[] seg = Row(i);
                _s_0_0 = D(_s_0_0) + seg[0];
                if (i >= row)
                {
                    if (CopyToBaseAll)
                    {
                        seg[1] = seg[0];
                    }
                    // Unlike CalcTextBoxes, the sum here uses the base after the copy rule, so a
                    // typed base is what gets tested against the limit.
                    decimal sum = D(_s_0_1) + seg[1];
                    if (DenyBaseInput)
                    {
                        // s_0_3_tmp is replaced only when the sum exceeds mrot; otherwise the
                        // value from the seed or an earlier row is kept for the comparison below.
                        if (sum > mrot)
                        {
                            s_0_3_tmp = sum - mrot;
                        }
                        if (s_0_3_tmp > seg[1])
                        {
                            if (!ManualMoreBase)
                            {
                                // Column 3 takes the base before the base is zeroed, so these two
                                // steps must stay in this order.
                                seg[3] = seg[1];
                            }
                            seg[1] = 0;
                        }
                        else
                        {
                            if (CopyToBaseAll)
                            {
                                seg[1] = seg[0] - s_0_3_tmp;
                            }
                            else
                            {
                                // Without CopyToBaseAll, the typed base itself is reduced by the
                                // excess; for example, a base of 300 with an excess of 100 becomes
                                // 200.
                                seg[1] = seg[1] - s_0_3_tmp;
                            }
                            if (!ManualMoreBase)
                            {
                                seg[3] = s_0_3_tmp;
                            }
                        }
                    }
                    else
                    {
                        // Without DenyBaseInput, no cell changes; the excess only accumulates the
                        // row's column 3.
                        s_0_3_tmp += seg[3];
                    }
                    WriteRow(i, seg);
                }
                // Same capping of the running totals of columns 1 and 2 at mrot as in
                // CalcTextBoxes.
                if ((D(_s_0_1) + seg[1] > mrot) && DenyBaseInput)
                {
                    _s_0_1 = mrot;
                }
                else
                {
                    _s_0_1 = D(_s_0_1) + seg[1];
                }

                if ((D(_s_0_2) + seg[2] > mrot) && DenyBaseInput)
                {
                    _s_0_2 = mrot;
                }
                else
                {
                    _s_0_2 = D(_s_0_2) + seg[2];
                }
            }
            if (!ManualMoreBase)
            {
                _s_0_3 = D(_s_1_3) + D(_s_2_3) + D(_s_3_3);
            }
            OnPropertyChanged(nameof(s_0_0));
            OnPropertyChanged(nameof(s_0_1));
            OnPropertyChanged(nameof(s_0_2));
            OnPropertyChanged(nameof(s_0_3));
            _updating = false;
        }
        /// <summary>
        /// Runs after a column 3 edit, and only in manual mode: the total becomes the plain sum of
        /// the three rows' column 3, with blanks read as zero. In automatic mode, the edit starts
        /// no recalculation.
        /// </summary>
        void CalcTextBoxes3()
        {
            if (_loading || !ManualMoreBase) return;
            _updating = true;

            _s_0_3 = D(_s_1_3) + D(_s_2_3) + D(_s_3_3);

            OnPropertyChanged(nameof(s_0_3));

            _updating = false;
        }
        /// <summary>
        /// Rebuilds column 3 from the amounts. The total excess is the amount total minus the
        /// previous base total and the three rows' bases. Each row with a non-zero amount gets the
        /// part of the cumulative amount, starting from startMaxSum, that exceeds mrot, or null
        /// when within it; rows with a zero or empty amount are left as they are.
        /// </summary>
        void checkPrevPredSum()
        {
            if (_loading) return;
            _updating = true;
            var mrot = Options.mrot != null ? Options.mrot.NalogBase : 0m;
            // A previous row with an empty base total counts as 0.
            decimal prevOG = (formDataPrev != null && formDataPrev.s_0_1 != null) ? formDataPrev.s_0_1.Value : 0m;
            _s_0_3 = D(_s_0_0) - prevOG - (D(_s_1_1) + D(_s_2_1) + D(_s_3_1));
            OnPropertyChanged(nameof(s_0_3));
            if (D(_s_1_0) != 0)
            {
                // Example: with startMaxSum 900 and mrot 1000, a row 1 amount of 50 gives 950, so
                // s_1_3 becomes null; a row 2 amount of 100 then gives 1050, so s_2_3 becomes 50.
                var tmp = startMaxSum + D(_s_1_0);
                _s_1_3 = (tmp <= mrot) ? (decimal?)null : tmp - mrot;
                OnPropertyChanged(nameof(s_1_3));
            }

            if (D(_s_2_0) != 0)
            {
                var tmp = startMaxSum + D(_s_1_0) + D(_s_2_0);
                _s_2_3 = (tmp <= mrot) ? (decimal?)null : tmp - mrot;
                OnPropertyChanged(nameof(s_2_3));
            }

            if (D(_s_3_0) != 0)
            {
                var tmp = startMaxSum + D(_s_1_0) + D(_s_2_0) + D(_s_3_0);
                _s_3_3 = (tmp <= mrot) ? (decimal?)null : tmp - mrot;
                OnPropertyChanged(nameof(s_3_3));
            }
            _updating = false;
        }

        /// <summary>
        /// Opens the category picker; its callback reads the chosen ID from Transport.TrasnportID,
        /// where 0 leaves the current category unchanged. The chosen category is loaded with its
        /// TariffPlat and validated as a user pick, so a rejected choice also clears the current
        /// category.
        /// </summary>
        void SelectCategory_Click()
        {
            _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, () =>
            {
                if (Transport.TrasnportID != 0)
                {
                    platCategoryID = Transport.TrasnportID;
                    PlatCat = db.PlatCategory.Include(x => x.TariffPlat).FirstOrDefault(x => x.ID == platCategoryID);
                    ApplyPlatCat(true);
                }
            });
        }

        private decimal? _s_0_0 = null;
        public decimal? s_0_0
        {
            get { return _s_0_0; }
            set
            {
                _s_0_0 = value;
                OnPropertyChanged(nameof(s_0_0));
                // Only a typed total, not one written by a recalculation, becomes the new starting
                // sum for checkPrevPredSum.
                if (!_loading && !_updating)
                {
                    startMaxSum = D(value);
                    checkPrevPredSum();
                }
            }
        }
        private decimal? _s_0_1 = null;
        public decimal? s_0_1
        {
            get { return _s_0_1; }
            set
            {
                _s_0_1 = value;
                OnPropertyChanged(nameof(s_0_1));
            }
        }
        private decimal? _s_0_2 = null;
        public decimal? s_0_2
        {
            get { return _s_0_2; }
            set
            {
                _s_0_2 = value;

                OnPropertyChanged(nameof(s_0_2));
            }
        }
        private decimal? _s_0_3 = null;
        public decimal? s_0_3
        {
            get { return _s_0_3; }
            set
            {
                _s_0_3 = value;

                OnPropertyChanged(nameof(s_0_3));
            }
        }

        private decimal? _s_1_0 = null;
        public decimal? s_1_0
        {
            get { return _s_1_0; }
            set
            {
                _s_1_0 = value;
                OnPropertyChanged(nameof(s_1_0));
                // An amount edit in row 1 recalculates every row.
                if (!_loading && !_updating)
                {
                    CalcTextBoxes(1);
                }
            }
        }
        private decimal? _s_1_1 = null;
        public decimal? s_1_1
        {
            get { return _s_1_1; }
            set
            {
                _s_1_1 = value;
                OnPropertyChanged(nameof(s_1_1));
                // Base edits go to CalcTextBoxes2, which reapplies the limit to the typed base
                // from this row onward.
                if (!_loading && !_updating)
                {
                    CalcTextBoxes2(1);
                }
            }
        }
        private decimal? _s_1_2 = null;
        public decimal? s_1_2
        {
            get { return _s_1_2; }
            set
            {
                _s_1_2 = value;
                OnPropertyChanged(nameof(s_1_2));
                // Column 2 edits also go to CalcTextBoxes2, but that pass only adds column 2 into
                // the totals and never rewrites it.
                if (!_loading && !_updating)
                {
                    CalcTextBoxes2(1);
                }
            }
        }
        private decimal? _s_1_3 = null;
        public decimal? s_1_3
        {
            get { return _s_1_3; }
            set
            {
                _s_1_3 = value;
                OnPropertyChanged(nameof(s_1_3));
                // Column 3 edits only retotal, and only in manual mode.
                if (!_loading && !_updating)
                {
                    CalcTextBoxes3();
                }
            }
        }

        private decimal? _s_2_0 = null;
        public decimal? s_2_0
        {
            get { return _s_2_0; }
            set
            {
                _s_2_0 = value;
                OnPropertyChanged(nameof(s_2_0));
                if (!_loading && !_updating)
                {
                    // Row 2 and row 3 edits start the pass at their own row, so rows above keep
                    // their values.
                    CalcTextBoxes(2);
                }
            }
        }
        private decimal? _s_2_1 = null;
        public decimal? s_2_1
        {
            get { return _s_2_1; }
            set
            {
                _s_2_1 = value;
                OnPropertyChanged(nameof(s_2_1));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes2(2);
                }
            }
        }
        private decimal? _s_2_2 = null;
        public decimal? s_2_2
        {
            get { return _s_2_2; }
            set
            {
                _s_2_2 = value;
                OnPropertyChanged(nameof(s_2_2));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes2(2);
                }
            }
        }
        private decimal? _s_2_3 = null;
        public decimal? s_2_3
        {
            get { return _s_2_3; }
            set
            {
                _s_2_3 = value;
                OnPropertyChanged(nameof(s_2_3));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes3();
                }
            }
        }

        private decimal? _s_3_0 = null;
        public decimal? s_3_0
        {
            get { return _s_3_0; }
            set
            {
                _s_3_0 = value;
                OnPropertyChanged(nameof(s_3_0));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes(3);
                }
            }
        }
        private decimal? _s_3_1 = null;
        public decimal? s_3_1
        {
            get { return _s_3_1; }
            set
            {
                _s_3_1 = value;
                OnPropertyChanged(nameof(s_3_1));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes2(3);
                }
            }
        }
        private decimal? _s_3_2 = null;
        public decimal? s_3_2
        {
            get { return _s_3_2; }
            set
            {
                _s_3_2 = value;
                OnPropertyChanged(nameof(s_3_2));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes2(3);
                }
            }
        }
        private decimal? _s_3_3 = null;
        public decimal? s_3_3
        {
            get { return _s_3_3; }
            set
            {
                _s_3_3 = value;
                OnPropertyChanged(nameof(s_3_3));
                if (!_loading && !_updating)
                {
                    CalcTextBoxes3();
                }
            }
        }

        /// <summary>
        /// Null stays null so empty cells are saved empty; values are rounded to two places with
        /// halves away from zero, so 10.005 becomes 10.01 and -10.005 becomes -10.01.
        /// </summary>
        decimal? Round2(decimal? v)
        {
            if (v == null) return v;
            return Math.Round(v.Value, 2, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Copies the category and all sixteen cells, rounded, into formData; called only from
        /// SaveBtn_Click after both checks pass.
        /// </summary>
        void ApplyFields()
        {
            formData.PlatCategoryID = platCategoryID;
            formData.PlatCategory = PlatCat;

            formData.s_0_0 = Round2(s_0_0);
            formData.s_0_1 = Round2(s_0_1);
            formData.s_0_2 = Round2(s_0_2);
            formData.s_0_3 = Round2(s_0_3);

            formData.s_1_0 = Round2(s_1_0);
            formData.s_1_1 = Round2(s_1_1);
            formData.s_1_2 = Round2(s_1_2);
            formData.s_1_3 = Round2(s_1_3);

            formData.s_2_0 = Round2(s_2_0);
            formData.s_2_1 = Round2(s_2_1);
            formData.s_2_2 = Round2(s_2_2);
            formData.s_2_3 = Round2(s_2_3);

            formData.s_3_0 = Round2(s_3_0);
            formData.s_3_1 = Round2(s_3_1);
            formData.s_3_2 = Round2(s_3_2);
            formData.s_3_3 = Round2(s_3_3);
        }
        /// <summary>
        /// Refuses to save without a category, or with a category whose ID is already in
        /// platCatList, by showing a message and keeping the window open. On success, the record
        /// goes back through RSW2014_Stat with Saved set before CloseAction closes the window.
        /// Exceptions are logged and swallowed, which also leaves the window open.
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                if (PlatCat == null || platCategoryID == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow ,"Внимание!", "Необходимо выбрать категорию плательщика");
                    return;
                }
                if ((platCatList != null) && (platCatList.Contains(PlatCat.ID)))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Дублирование записи по ключу уникальности");
                    return;
                }

                ApplyFields();

                // Saved is set before CloseAction runs, so it is already true when the window
                // closes.
                RSW2014_Stat.Razd_6_4 = formData;
                RSW2014_Stat.Saved = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
    }
}
