/*
 * Edits one FormsRSW2014_1_Razd_2_4 record in a window. The constructor takes the record and the
 * mode from RSW2014_Stat, copies its columns into nullable decimal properties and, for "add", runs
 * a first calculation. The rows form five blocks, each with two input rows, a difference row, a
 * contribution row and a count row. Every row has a total column _0 and three monthly columns _1
 * to _3. Editing an input row, CodeBase or FilledBaseSelInd recalculates, while the _loading and
 * _busy flags stop recalculation during loading and inside a calculation. Save validates the rows,
 * rounds them, writes them back and hands the record to RSW2014_Stat, while cancel only sets Saved
 * to false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Dynamic;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// Holds every cell as a bindable property backed by a private field, together with the SaveBtn
    /// and CancelBtn commands. CloseAction is invoked to close the window and does nothing while
    /// unset.
    /// </summary>
    public class RSW2014_2_4_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor and used for the save warning and the auto-recalculation
        /// question, both shown over _mainWindow.
        /// </summary>
        private IDialogService _dialogService;

        #region Объявление команд
        /// <summary>
        /// Invoked after save or cancel through ?.Invoke, so a null value simply leaves the window
        /// open.
        /// </summary>
        public System.Action CloseAction { get; set; }
        /// <summary>
        /// Copied from RSW2014_Stat.Action; only the value "add" is checked, to decide whether to
        /// run an initial Calculation.
        /// </summary>
        public string action { get; set; }
        public short yearType { get; set; }
        /// <summary>
        /// Database context owned by this view model: the constructor uses it once for the tariff
        /// catalogue, and getPrevData uses it each time it is called.
        /// </summary>
        pu6Entities db = new pu6Entities();
        /// <summary>
        /// Same object as RSW2014_Stat.Razd_2_4 when that was set. It is written only in
        /// ApplyFields, so cancelling leaves the record exactly as it was.
        /// </summary>
        public FormsRSW2014_1_Razd_2_4 formData { get; set; }
        /// <summary>
        /// Latest correction of the previous-quarter record with the same year, code base, filled
        /// base and insurer, or null. Its _0 columns feed the totals in CalcYtd.
        /// </summary>
        public FormsRSW2014_1_Razd_2_4 formDataPrev { get; set; }
        private Window _mainWindow;
        /// <summary>
        /// Default choices, used only when Options.FilledBaseArr is null or empty; otherwise the
        /// constructor replaces them with the names from that array.
        /// </summary>
        private ObservableCollection<string> _FilledBaseList = new ObservableCollection<string>(new[] {"спецоценки", "аттестации рабочих мест", "спецоценки и аттестации рабочих мест"});
        /// <summary>
        /// Loaded once together with its additional-tariff children, so GetSpecTariff searches it
        /// in memory instead of querying again.
        /// </summary>
        public IEnumerable<SpecOcenkaUslTruda> SpecOcenka { get; set; }
        private Logging log = new Logging();
        /// <summary>
        /// True for input modes 0 and 2. CalcYtd computes totals only when the mode is not 0, so in
        /// mode 0 the _0 columns of the input rows keep whatever was loaded or entered.
        /// </summary>
        public bool AreYtdFieldsEditable => (Options.inputTypeRSW1 == 0 || Options.inputTypeRSW1 == 2);
        /// <summary>
        /// Mirrors ManualContributionInput; that setter raises change notifications for both names,
        /// so bindings on this property stay current.
        /// </summary>
        public bool AreContributionFieldsEditable => ManualContributionInput;
        #endregion

        /// <summary>
        /// Reads everything from RSW2014_Stat, so that static state must be filled before the
        /// window is built. A failure at any step is logged and leaves the view model partly
        /// initialised.
        /// </summary>
        public RSW2014_2_4_EditViewModel(Window mainWindow)
        {
            try
            {
                // While _loading is true, the setters and OnPropertyChanged skip getPrevData,
                // Calculation and the recalculation prompt. Without it, copying the fields one by
                // one would recalculate on half-loaded data.
                _loading = true;
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                action = RSW2014_Stat.Action;
                yearType = RSW2014_Stat.yearType;
                // A null record in RSW2014_Stat yields a fresh empty record, whose null fields
                // load as empty cells and whose FilledBase falls back to 0 below.
                formData = RSW2014_Stat.Razd_2_4 ?? new FormsRSW2014_1_Razd_2_4();

                // Commands are created before any database access, so they exist even if the load
                // further down throws.
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveCommand.Create(CancelBtn_Click);

                // ToList materialises the catalogue with its tariffs, so later tariff lookups
                // never hit the database.
                SpecOcenka = db.SpecOcenkaUslTruda.Include(x => x.SpecOcenkaUslTrudaDopTariff).ToList();

                // The default list is replaced only when the options array has entries, so the
                // displayed names follow the same array that CurrentFilledBase maps indexes
                // through.
                if (Options.FilledBaseArr != null && Options.FilledBaseArr.Count > 0)
                    FilledBaseList = new ObservableCollection<string>(Options.FilledBaseArr.Select(x => x.name));

                // Turns the stored code into a list position. This is done while loading, so the
                // setter does not query the database or recalculate.
                FilledBaseSelInd = FilledBaseIndexOf(formData.FilledBase ?? 0);

                LoadFields();

                // Set while still loading, so restoring the stored mode does not trigger the
                // recalculation question.
                ManualContributionInput = formData.AutoCalc ?? false;
                _loading = false;

                // Called after LoadFields and the filled-base index are set, because its query
                // reads CodeBase and CurrentFilledBase. It is called directly because the setters
                // skipped it during loading.
                getPrevData();

                // Only a new record is recalculated on open. An existing record shows its stored
                // values until an input changes.
                if (action == "add")
                    Calculation();

                // Raised once, since its value depends only on Options. The name does not start
                // with "s_", so the override does not recalculate.
                OnPropertyChanged("AreYtdFieldsEditable");
            }
            catch (Exception e)
            {
                // Cleared here too, so later edits still recalculate after a failed load.
                _loading = false;
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        /// <summary>
        /// Copies the record into the bound properties. It runs with _loading set, because each
        /// assignment raises OnPropertyChanged and would otherwise start a calculation partway
        /// through the copy.
        /// </summary>
        private void LoadFields()
        {
            // CodeBase is held as decimal? for the editor and converted back to byte? in
            // ApplyFields.
            CodeBase = formData.CodeBase.HasValue ? (decimal?)formData.CodeBase.Value : null;
            s_240_0 = formData.s_240_0;
            s_240_1 = formData.s_240_1;
            s_240_2 = formData.s_240_2;
            s_240_3 = formData.s_240_3;
            s_241_0 = formData.s_241_0;
            s_241_1 = formData.s_241_1;
            s_241_2 = formData.s_241_2;
            s_241_3 = formData.s_241_3;
            s_243_0 = formData.s_243_0;
            s_243_1 = formData.s_243_1;
            s_243_2 = formData.s_243_2;
            s_243_3 = formData.s_243_3;
            s_244_0 = formData.s_244_0;
            s_244_1 = formData.s_244_1;
            s_244_2 = formData.s_244_2;
            s_244_3 = formData.s_244_3;
            // Count rows 245, 251, 257, 263 and 269 are converted to decimal? here and back to
            // whole long? values in ApplyFields. The other rows are assigned directly.
            s_245_0 = formData.s_245_0.HasValue ? (decimal?)formData.s_245_0.Value : null;
            s_245_1 = formData.s_245_1.HasValue ? (decimal?)formData.s_245_1.Value : null;
            s_245_2 = formData.s_245_2.HasValue ? (decimal?)formData.s_245_2.Value : null;
            s_245_3 = formData.s_245_3.HasValue ? (decimal?)formData.s_245_3.Value : null;
            s_246_0 = formData.s_246_0;
            s_246_1 = formData.s_246_1;
            s_246_2 = formData.s_246_2;
            s_246_3 = formData.s_246_3;
            s_247_0 = formData.s_247_0;
            s_247_1 = formData.s_247_1;
            s_247_2 = formData.s_247_2;
            s_247_3 = formData.s_247_3;
            s_249_0 = formData.s_249_0;
            s_249_1 = formData.s_249_1;
            s_249_2 = formData.s_249_2;
            s_249_3 = formData.s_249_3;
            s_250_0 = formData.s_250_0;
            s_250_1 = formData.s_250_1;
            s_250_2 = formData.s_250_2;
            s_250_3 = formData.s_250_3;
            s_251_0 = formData.s_251_0.HasValue ? (decimal?)formData.s_251_0.Value : null;
            s_251_1 = formData.s_251_1.HasValue ? (decimal?)formData.s_251_1.Value : null;
            s_251_2 = formData.s_251_2.HasValue ? (decimal?)formData.s_251_2.Value : null;
            s_251_3 = formData.s_251_3.HasValue ? (decimal?)formData.s_251_3.Value : null;
            s_252_0 = formData.s_252_0;
            s_252_1 = formData.s_252_1;
            s_252_2 = formData.s_252_2;
            s_252_3 = formData.s_252_3;
            s_253_0 = formData.s_253_0;
            s_253_1 = formData.s_253_1;
            s_253_2 = formData.s_253_2;
            s_253_3 = formData.s_253_3;
            s_255_0 = formData.s_255_0;
            s_255_1 = formData.s_255_1;
            s_255_2 = formData.s_255_2;
            s_255_3 = formData.s_255_3;
            s_256_0 = formData.s_256_0;
            s_256_1 = formData.s_256_1;
            s_256_2 = formData.s_256_2;
            s_256_3 = formData.s_256_3;
            s_257_0 = formData.s_257_0.HasValue ? (decimal?)formData.s_257_0.Value : null;
            s_257_1 = formData.s_257_1.HasValue ? (decimal?)formData.s_257_1.Value : null;
            s_257_2 = formData.s_257_2.HasValue ? (decimal?)formData.s_257_2.Value : null;
            s_257_3 = formData.s_257_3.HasValue ? (decimal?)formData.s_257_3.Value : null;
            s_258_0 = formData.s_258_0;
            s_258_1 = formData.s_258_1;
            s_258_2 = formData.s_258_2;
            s_258_3 = formData.s_258_3;
            s_259_0 = formData.s_259_0;
            s_259_1 = formData.s_259_1;
            s_259_2 = formData.s_259_2;
            s_259_3 = formData.s_259_3;
            s_261_0 = formData.s_261_0;
            s_261_1 = formData.s_261_1;
            s_261_2 = formData.s_261_2;
            s_261_3 = formData.s_261_3;
            s_262_0 = formData.s_262_0;
            s_262_1 = formData.s_262_1;
            s_262_2 = formData.s_262_2;
            s_262_3 = formData.s_262_3;
            s_263_0 = formData.s_263_0.HasValue ? (decimal?)formData.s_263_0.Value : null;
            s_263_1 = formData.s_263_1.HasValue ? (decimal?)formData.s_263_1.Value : null;
            s_263_2 = formData.s_263_2.HasValue ? (decimal?)formData.s_263_2.Value : null;
            s_263_3 = formData.s_263_3.HasValue ? (decimal?)formData.s_263_3.Value : null;
            s_264_0 = formData.s_264_0;
            s_264_1 = formData.s_264_1;
            s_264_2 = formData.s_264_2;
            s_264_3 = formData.s_264_3;
            s_265_0 = formData.s_265_0;
            s_265_1 = formData.s_265_1;
            s_265_2 = formData.s_265_2;
            s_265_3 = formData.s_265_3;
            s_267_0 = formData.s_267_0;
            s_267_1 = formData.s_267_1;
            s_267_2 = formData.s_267_2;
            s_267_3 = formData.s_267_3;
            s_268_0 = formData.s_268_0;
            s_268_1 = formData.s_268_1;
            s_268_2 = formData.s_268_2;
            s_268_3 = formData.s_268_3;
            s_269_0 = formData.s_269_0.HasValue ? (decimal?)formData.s_269_0.Value : null;
            s_269_1 = formData.s_269_1.HasValue ? (decimal?)formData.s_269_1.Value : null;
            s_269_2 = formData.s_269_2.HasValue ? (decimal?)formData.s_269_2.Value : null;
            s_269_3 = formData.s_269_3.HasValue ? (decimal?)formData.s_269_3.Value : null;
        }
        #region Calculation helpers

        /// <summary>
        /// Null counts as zero in every sum, so an empty cell behaves like 0 in totals, differences
        /// and contributions.
        /// </summary>
        private static decimal D(decimal? v) => v ?? 0M;
        /// <summary>
        /// Treats null as 0 and truncates toward zero: 2.9 becomes 2 and 0.4 becomes 0, which
        /// validation then treats as a missing count.
        /// </summary>
        private static long L(decimal? v) => (long)(v ?? 0M);
        /// <summary>
        /// Rounds halves away from zero, so 1.005 becomes 1.01 and -1.005 becomes -1.01. Null stays
        /// null, so empty cells are saved empty.
        /// </summary>
        private static decimal? Round2(decimal? v) => v.HasValue ? (decimal?)Math.Round(v.Value, 2, MidpointRounding.AwayFromZero) : null;

        /// <summary>Re-entrancy guard.</summary>
        private void RunBusy(System.Action act)
        {
            // A call made while a calculation runs is dropped, not queued. Setters fired inside
            // Calculation reach OnPropertyChanged with _busy set and return there, which prevents
            // endless recursion.
            if (_busy) return;
            _busy = true;
            // The finally block clears the flag even when act throws, so one failure does not
            // block every later recalculation.
            try { act(); }
            finally { _busy = false; }
        }

        /// <summary>Maps the selected index to the stored filled-base code.</summary>
        private byte CurrentFilledBase()
        {
            // Uses the id of the selected options entry when it parses as a byte. For example, ids
            // "1", "2", "3" with index 1 give code 2.
            if (Options.FilledBaseArr != null &&
                FilledBaseSelInd >= 0 && FilledBaseSelInd < Options.FilledBaseArr.Count &&
                byte.TryParse(Options.FilledBaseArr[FilledBaseSelInd].id, out var code))
                return code;
            // Without a usable id, the index itself becomes the code, and no selection (-1) maps
            // to 0.
            return (byte)(FilledBaseSelInd < 0 ? 0 : FilledBaseSelInd);
        }

        /// <summary>Maps a stored filled-base code back to its list position.</summary>
        private int FilledBaseIndexOf(byte code)
        {
            // The first entry whose id parses to the code wins, so a duplicate id later in the
            // array is never returned.
            if (Options.FilledBaseArr != null)
                for (int i = 0; i < Options.FilledBaseArr.Count; i++)
                    if (byte.TryParse(Options.FilledBaseArr[i].id, out var c) && c == code)
                        return i;
            // Falls back to using the code as the index, the reverse of the fallback in
            // CurrentFilledBase. With no options array, code 2 maps to index 2 and back again.
            return code;
        }

        /// <summary>
        /// Fills formDataPrev, which CalcYtd adds to the monthly columns. It reads CodeBase and the
        /// filled base, so callers rerun it before Calculation whenever either of them changes.
        /// </summary>
        private void getPrevData()
        {
            // Input mode 0 never uses a previous record, matching CalcYtd, which does nothing in
            // that mode.
            if (Options.inputTypeRSW1 != 0)
            {
                formDataPrev = null;
                var kv = formData.Quarter;
                // Quarter 3 has no predecessor, so the totals become the sum of the three months
                // alone.
                if (kv == 3) { formDataPrev = null; return; }

                var year = formData.Year;
                byte quarter = 20;
                // Previous quarter within the same year: 6 looks back to 3, 9 to 6 and 0 to 9. Any
                // other quarter value searches for quarter 20.
                if (kv == 6) quarter = 3; else if (kv == 9) quarter = 6; else if (kv == 0) quarter = 9;

                // The explicit decimal-to-byte conversion truncates fractions and throws
                // OverflowException outside 0–255, so a code base out of that range is treated
                // as having no previous section.
                if ((CodeBase ?? 0M) <= -1M || (CodeBase ?? 0M) >= 256M) return;
                // Values inside the guard are truncated: -0.5 becomes 0 and 255.9 becomes 255, so
                // a fractional code base matches the whole-number record.
                var codeBase = (byte)(CodeBase ?? 0M);
                // The stored records hold the code from the options array, not the raw list index,
                // so the query must compare against the code.
                var filledBase = CurrentFilledBase();
                // Among all corrections of that quarter, the one with the highest CorrectionNum is
                // used. The Any check makes a missing record leave formDataPrev null instead of
                // throwing from First.
                if (db.FormsRSW2014_1_Razd_2_4.Any(x => x.Year == year && x.Quarter == quarter && x.CodeBase == codeBase && x.FilledBase == filledBase && x.InsurerID == Options.InsID))
                    formDataPrev = db.FormsRSW2014_1_Razd_2_4.Where(x => x.Year == year && x.Quarter == quarter && x.CodeBase == codeBase && x.FilledBase == filledBase && x.InsurerID == Options.InsID).OrderByDescending(x => x.CorrectionNum).First();
                else
                    formDataPrev = null;
            }
            else
                formDataPrev = null;
        }
        /// <summary>
        /// Looks up the additional tariff rate for a code valid at the start of the reporting period.
        /// </summary>
        private decimal GetSpecTariff(string code)
        {
            try
            {
                // The tariff type follows the list position, not the code from CurrentFilledBase:
                // position 0 selects type 0, and every other position selects type 1.
                var Type_ = (byte)(FilledBaseSelInd == 0 ? 0 : 1);
                // Matches Kvartal against formData.Quarter without the mapping used in
                // getPrevData. Without a matching period or catalogue, the rate is 0.
                var rs = Options.RaschetPeriodInternal?.FirstOrDefault(x => x.Year == formData.Year && x.Kvartal == formData.Quarter);
                if (rs == null || SpecOcenka == null) return 0M;
                // Only the date part of the period start is compared, so a time of day stored on
                // DateBegin cannot push a tariff that starts on the same day out of range.
                var Date = rs.DateBegin.Date;

                // A catalogue entry applies when it started on or before the date and either has
                // no end or ends on or after it. The first such entry with the code is taken.
                var ss = SpecOcenka.FirstOrDefault(x => x.Code == code &&
                        ((x.DateEnd == null && x.DateBegin.Value <= Date) ||
                         (x.DateEnd != null && x.DateBegin.Value <= Date && x.DateEnd >= Date)));
                if (ss?.SpecOcenkaUslTrudaDopTariff == null) return 0M;

                // The same date rule is applied to the additional tariffs, restricted to the type
                // chosen above. A rate of 15 means 15 percent, since CalcContrib divides by 100.
                var tp = ss.SpecOcenkaUslTrudaDopTariff.FirstOrDefault(y => (y.Type == Type_) &&
                        ((y.DateEnd == null && y.DateBegin.Value <= Date) ||
                         (y.DateEnd != null && y.DateBegin.Value <= Date && y.DateEnd >= Date)));
                return tp?.Rate ?? 0M;
            }
            catch
            {
                // Any exception, such as a null DateBegin on a matched row, yields rate 0.
                // Contributions then come out as zero instead of stopping the calculation.
                return 0M;
            }
        }

        /// <summary>
        /// YTD = previous-period value + the three months (or the three months alone when there is no previous period).
        /// </summary>
        private void CalcYtd(System.Action<decimal?> set0, decimal? prev, decimal? m1, decimal? m2, decimal? m3)
        {
            // In mode 0 the total column is left untouched, so it keeps the loaded or typed value.
            if (Options.inputTypeRSW1 != 0)
            {
                // Example: a previous total of 1000 and months 100, 200 and 300 give 1600, and
                // with no previous record the result is 600. A previous record whose own total is
                // empty adds 0.
                if (formDataPrev != null)
                    set0(D(prev) + D(m1) + D(m2) + D(m3));
                else
                    set0(D(m1) + D(m2) + D(m3));
            }
        }

        /// <summary>
        /// Contributions for the total and the three monthly columns of one row.
        /// </summary>
        private void CalcContrib(System.Action<decimal?> set0, System.Action<decimal?> set1,
            System.Action<decimal?> set2, System.Action<decimal?> set3,
            decimal? b0, decimal? b1, decimal? b2, decimal? b3, decimal tariff)
        {
            // The total is the base times the tariff percent, so 1600 at 6 gives 96. Nothing is
            // rounded until ApplyFields.
            set0(D(b0) * tariff / 100);
            // Each month is the difference between cumulative contributions with and without it,
            // measured from the base before the three months (b0 minus b1, b2 and b3).
            // Algebraically r1 equals b1 times the rate: with b0 1600 and months 100, 200, 300 at
            // 6, this gives 66 - 60 = 6.
            var r1 = (D(b0) - D(b2) - D(b3)) * tariff / 100 - (D(b0) - D(b1) - D(b2) - D(b3)) * tariff / 100;
            set1(r1);
            // Cumulative amount through the second month, minus the earlier part and r1. With 200
            // in month two, this gives 78 - 60 - 6 = 12.
            var r2 = (D(b0) - D(b3)) * tariff / 100 - (D(b0) - D(b1) - D(b2) - D(b3)) * tariff / 100 - r1;
            set2(r2);
            // The third month takes what is left of the total after the earlier part and the first
            // two months. The three months therefore always add up to the total minus the earlier
            // part: 96 - 60 - 18 = 18 for 300.
            set3(D(b0) * tariff / 100 - (D(b0) - D(b1) - D(b2) - D(b3)) * tariff / 100 - (r1 + r2));
        }

        /// <summary>Full recalculation.</summary>
        public void Calculation()
        {
            // Ignored during loading. The constructor clears _loading first and then calls this
            // explicitly for new records.
            if (_loading) return;
            RunBusy(() =>
            {
                // The blocks do not read each other's rows. Inside each block the totals are
                // computed first, because the difference row reads them.
                CalcTextBoxesO4();
                CalcTextBoxesB34();
                CalcTextBoxesB33();
                CalcTextBoxesB32();
                CalcTextBoxesB31();
            });
        }

        /// <summary>
        /// Block of rows 240 to 245: totals for 240 and 241, then 243 as their per-column
        /// difference, then contributions in 244 at the "О4" rate. Row 245 is only entered and
        /// validated.
        /// </summary>
        private void CalcTextBoxesO4()
        {
            CalcYtd(v => s_240_0 = v, formDataPrev?.s_240_0, s_240_1, s_240_2, s_240_3);
            CalcYtd(v => s_241_0 = v, formDataPrev?.s_241_0, s_241_1, s_241_2, s_241_3);

            // Differences are computed for every column, in manual mode too, and a negative result
            // is kept as it is.
            s_243_0 = D(s_240_0) - D(s_241_0);
            s_243_1 = D(s_240_1) - D(s_241_1);
            s_243_2 = D(s_240_2) - D(s_241_2);
            s_243_3 = D(s_240_3) - D(s_241_3);

            // In manual mode the contribution row keeps whatever the user typed.
            if (!ManualContributionInput)
                CalcContrib(v => s_244_0 = v, v => s_244_1 = v, v => s_244_2 = v, v => s_244_3 = v,
                    s_243_0, s_243_1, s_243_2, s_243_3, GetSpecTariff("О4"));
        }

        /// <summary>
        /// Rows 246 to 251 follow the same pattern: difference in 249, contributions in 250 at the
        /// "В3.4" rate, and counts in 251 left to the user.
        /// </summary>
        private void CalcTextBoxesB34()
        {
            CalcYtd(v => s_246_0 = v, formDataPrev?.s_246_0, s_246_1, s_246_2, s_246_3);
            CalcYtd(v => s_247_0 = v, formDataPrev?.s_247_0, s_247_1, s_247_2, s_247_3);

            s_249_0 = D(s_246_0) - D(s_247_0);
            s_249_1 = D(s_246_1) - D(s_247_1);
            s_249_2 = D(s_246_2) - D(s_247_2);
            s_249_3 = D(s_246_3) - D(s_247_3);

            if (!ManualContributionInput)
                CalcContrib(v => s_250_0 = v, v => s_250_1 = v, v => s_250_2 = v, v => s_250_3 = v,
                    s_249_0, s_249_1, s_249_2, s_249_3, GetSpecTariff("В3.4"));
        }

        /// <summary>
        /// Rows 252 to 257, with the difference in 255 and contributions in 256 at the "В3.3" rate.
        /// </summary>
        private void CalcTextBoxesB33()
        {
            CalcYtd(v => s_252_0 = v, formDataPrev?.s_252_0, s_252_1, s_252_2, s_252_3);
            CalcYtd(v => s_253_0 = v, formDataPrev?.s_253_0, s_253_1, s_253_2, s_253_3);

            s_255_0 = D(s_252_0) - D(s_253_0);
            s_255_1 = D(s_252_1) - D(s_253_1);
            s_255_2 = D(s_252_2) - D(s_253_2);
            s_255_3 = D(s_252_3) - D(s_253_3);

            if (!ManualContributionInput)
                CalcContrib(v => s_256_0 = v, v => s_256_1 = v, v => s_256_2 = v, v => s_256_3 = v,
                    s_255_0, s_255_1, s_255_2, s_255_3, GetSpecTariff("В3.3"));
        }

        /// <summary>
        /// Rows 258 to 263, with the difference in 261 and contributions in 262 at the "В3.2" rate.
        /// </summary>
        private void CalcTextBoxesB32()
        {
            CalcYtd(v => s_258_0 = v, formDataPrev?.s_258_0, s_258_1, s_258_2, s_258_3);
            CalcYtd(v => s_259_0 = v, formDataPrev?.s_259_0, s_259_1, s_259_2, s_259_3);

            s_261_0 = D(s_258_0) - D(s_259_0);
            s_261_1 = D(s_258_1) - D(s_259_1);
            s_261_2 = D(s_258_2) - D(s_259_2);
            s_261_3 = D(s_258_3) - D(s_259_3);

            if (!ManualContributionInput)
                CalcContrib(v => s_262_0 = v, v => s_262_1 = v, v => s_262_2 = v, v => s_262_3 = v,
                    s_261_0, s_261_1, s_261_2, s_261_3, GetSpecTariff("В3.2"));
        }

        /// <summary>
        /// Rows 264 to 269, with the difference in 267 and contributions in 268 at the "В3.1" rate.
        /// </summary>
        private void CalcTextBoxesB31()
        {
            CalcYtd(v => s_264_0 = v, formDataPrev?.s_264_0, s_264_1, s_264_2, s_264_3);
            CalcYtd(v => s_265_0 = v, formDataPrev?.s_265_0, s_265_1, s_265_2, s_265_3);

            s_267_0 = D(s_264_0) - D(s_265_0);
            s_267_1 = D(s_264_1) - D(s_265_1);
            s_267_2 = D(s_264_2) - D(s_265_2);
            s_267_3 = D(s_264_3) - D(s_265_3);

            if (!ManualContributionInput)
                CalcContrib(v => s_268_0 = v, v => s_268_1 = v, v => s_268_2 = v, v => s_268_3 = v,
                    s_267_0, s_267_1, s_267_2, s_267_3, GetSpecTariff("В3.1"));
        }

        /// <summary>
        /// Runs when manual entry is switched off, and the setter returns before the answer
        /// arrives. On yes, the previous record is reloaded and every block is recalculated,
        /// overwriting typed contributions. On no, the typed values stay until the next input
        /// change recalculates them.
        /// </summary>
        private async void AskAutoRecalcAsync()
        {
            if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!",
                    "Вы выбрали режим автоматического расчета страховых взносов.\r\nПроизвести перерасчет взносов?", "YesNo"))
            {
                getPrevData();
                Calculation();
            }
        }

        #endregion
        /// <summary>
        /// Writes the properties back into formData, rounding the non-count rows to two places and
        /// truncating the count rows. Only SaveBtn_Click calls it, after validation passes.
        /// </summary>
        private void ApplyFields()
        {
            // The decimal-to-byte conversion throws for a code base outside 0 to 255.
            // SaveBtn_Click then logs the exception, and the window stays open without a message.
            formData.CodeBase = CodeBase.HasValue ? (byte?)CodeBase.Value : null;
            // Stores the code rather than the list index, using the same mapping as getPrevData.
            formData.FilledBase = CurrentFilledBase();
            // The manual-entry flag is stored in AutoCalc and read back from it in the
            // constructor.
            formData.AutoCalc = ManualContributionInput;
            formData.s_240_0 = Round2(s_240_0);
            formData.s_240_1 = Round2(s_240_1);
            formData.s_240_2 = Round2(s_240_2);
            formData.s_240_3 = Round2(s_240_3);
            formData.s_241_0 = Round2(s_241_0);
            formData.s_241_1 = Round2(s_241_1);
            formData.s_241_2 = Round2(s_241_2);
            formData.s_241_3 = Round2(s_241_3);
            formData.s_243_0 = Round2(s_243_0);
            formData.s_243_1 = Round2(s_243_1);
            formData.s_243_2 = Round2(s_243_2);
            formData.s_243_3 = Round2(s_243_3);
            formData.s_244_0 = Round2(s_244_0);
            formData.s_244_1 = Round2(s_244_1);
            formData.s_244_2 = Round2(s_244_2);
            formData.s_244_3 = Round2(s_244_3);
            // Counts are cast to long, which drops fractions, so 3.7 is stored as 3.
            formData.s_245_0 = s_245_0.HasValue ? (long?)s_245_0.Value : null;
            formData.s_245_1 = s_245_1.HasValue ? (long?)s_245_1.Value : null;
            formData.s_245_2 = s_245_2.HasValue ? (long?)s_245_2.Value : null;
            formData.s_245_3 = s_245_3.HasValue ? (long?)s_245_3.Value : null;
            formData.s_246_0 = Round2(s_246_0);
            formData.s_246_1 = Round2(s_246_1);
            formData.s_246_2 = Round2(s_246_2);
            formData.s_246_3 = Round2(s_246_3);
            formData.s_247_0 = Round2(s_247_0);
            formData.s_247_1 = Round2(s_247_1);
            formData.s_247_2 = Round2(s_247_2);
            formData.s_247_3 = Round2(s_247_3);
            formData.s_249_0 = Round2(s_249_0);
            formData.s_249_1 = Round2(s_249_1);
            formData.s_249_2 = Round2(s_249_2);
            formData.s_249_3 = Round2(s_249_3);
            formData.s_250_0 = Round2(s_250_0);
            formData.s_250_1 = Round2(s_250_1);
            formData.s_250_2 = Round2(s_250_2);
            formData.s_250_3 = Round2(s_250_3);
            formData.s_251_0 = s_251_0.HasValue ? (long?)s_251_0.Value : null;
            formData.s_251_1 = s_251_1.HasValue ? (long?)s_251_1.Value : null;
            formData.s_251_2 = s_251_2.HasValue ? (long?)s_251_2.Value : null;
            formData.s_251_3 = s_251_3.HasValue ? (long?)s_251_3.Value : null;
            formData.s_252_0 = Round2(s_252_0);
            formData.s_252_1 = Round2(s_252_1);
            formData.s_252_2 = Round2(s_252_2);
            formData.s_252_3 = Round2(s_252_3);
            formData.s_253_0 = Round2(s_253_0);
            formData.s_253_1 = Round2(s_253_1);
            formData.s_253_2 = Round2(s_253_2);
            formData.s_253_3 = Round2(s_253_3);
            formData.s_255_0 = Round2(s_255_0);
            formData.s_255_1 = Round2(s_255_1);
            formData.s_255_2 = Round2(s_255_2);
            formData.s_255_3 = Round2(s_255_3);
            formData.s_256_0 = Round2(s_256_0);
            formData.s_256_1 = Round2(s_256_1);
            formData.s_256_2 = Round2(s_256_2);
            formData.s_256_3 = Round2(s_256_3);
            formData.s_257_0 = s_257_0.HasValue ? (long?)s_257_0.Value : null;
            formData.s_257_1 = s_257_1.HasValue ? (long?)s_257_1.Value : null;
            formData.s_257_2 = s_257_2.HasValue ? (long?)s_257_2.Value : null;
            formData.s_257_3 = s_257_3.HasValue ? (long?)s_257_3.Value : null;
            formData.s_258_0 = Round2(s_258_0);
            formData.s_258_1 = Round2(s_258_1);
            formData.s_258_2 = Round2(s_258_2);
            formData.s_258_3 = Round2(s_258_3);
            formData.s_259_0 = Round2(s_259_0);
            formData.s_259_1 = Round2(s_259_1);
            formData.s_259_2 = Round2(s_259_2);
            formData.s_259_3 = Round2(s_259_3);
            formData.s_261_0 = Round2(s_261_0);
            formData.s_261_1 = Round2(s_261_1);
            formData.s_261_2 = Round2(s_261_2);
            formData.s_261_3 = Round2(s_261_3);
            formData.s_262_0 = Round2(s_262_0);
            formData.s_262_1 = Round2(s_262_1);
            formData.s_262_2 = Round2(s_262_2);
            formData.s_262_3 = Round2(s_262_3);
            formData.s_263_0 = s_263_0.HasValue ? (long?)s_263_0.Value : null;
            formData.s_263_1 = s_263_1.HasValue ? (long?)s_263_1.Value : null;
            formData.s_263_2 = s_263_2.HasValue ? (long?)s_263_2.Value : null;
            formData.s_263_3 = s_263_3.HasValue ? (long?)s_263_3.Value : null;
            formData.s_264_0 = Round2(s_264_0);
            formData.s_264_1 = Round2(s_264_1);
            formData.s_264_2 = Round2(s_264_2);
            formData.s_264_3 = Round2(s_264_3);
            formData.s_265_0 = Round2(s_265_0);
            formData.s_265_1 = Round2(s_265_1);
            formData.s_265_2 = Round2(s_265_2);
            formData.s_265_3 = Round2(s_265_3);
            formData.s_267_0 = Round2(s_267_0);
            formData.s_267_1 = Round2(s_267_1);
            formData.s_267_2 = Round2(s_267_2);
            formData.s_267_3 = Round2(s_267_3);
            formData.s_268_0 = Round2(s_268_0);
            formData.s_268_1 = Round2(s_268_1);
            formData.s_268_2 = Round2(s_268_2);
            formData.s_268_3 = Round2(s_268_3);
            formData.s_269_0 = s_269_0.HasValue ? (long?)s_269_0.Value : null;
            formData.s_269_1 = s_269_1.HasValue ? (long?)s_269_1.Value : null;
            formData.s_269_2 = s_269_2.HasValue ? (long?)s_269_2.Value : null;
            formData.s_269_3 = s_269_3.HasValue ? (long?)s_269_3.Value : null;
        }

        /// <summary>
        /// A positive contribution requires a non-zero count in the following row.
        /// </summary>
        private bool validation(List<string> errMessBox)
        {
            errMessBox.Clear();

            // Messages are added in block order, column 0 first, and SaveBtn_Click shows only the
            // first one.
            if (D(s_244_0) > 0 && L(s_245_0) <= 0) errMessBox.Add("Гр.3 стр.245 должна иметь ненулевое значение при ненулевой сумме значений гр.3 стр.244");
            if (D(s_244_1) > 0 && L(s_245_1) <= 0) errMessBox.Add("Гр.4 стр.245 должна иметь ненулевое значение при ненулевой сумме значений гр.4 стр.244");
            if (D(s_244_2) > 0 && L(s_245_2) <= 0) errMessBox.Add("Гр.5 стр.245 должна иметь ненулевое значение при ненулевой сумме значений гр.5 стр.244");
            if (D(s_244_3) > 0 && L(s_245_3) <= 0) errMessBox.Add("Гр.6 стр.245 должна иметь ненулевое значение при ненулевой сумме значений гр.6 стр.244");

            if (D(s_250_0) > 0 && L(s_251_0) <= 0) errMessBox.Add("Гр.3 стр.251 должна иметь ненулевое значение при ненулевой сумме значений гр.3 стр.250");
            if (D(s_250_1) > 0 && L(s_251_1) <= 0) errMessBox.Add("Гр.4 стр.251 должна иметь ненулевое значение при ненулевой сумме значений гр.4 стр.250");
            if (D(s_250_2) > 0 && L(s_251_2) <= 0) errMessBox.Add("Гр.5 стр.251 должна иметь ненулевое значение при ненулевой сумме значений гр.5 стр.250");
            if (D(s_250_3) > 0 && L(s_251_3) <= 0) errMessBox.Add("Гр.6 стр.251 должна иметь ненулевое значение при ненулевой сумме значений гр.6 стр.250");

            if (D(s_256_0) > 0 && L(s_257_0) <= 0) errMessBox.Add("Гр.3 стр.257 должна иметь ненулевое значение при ненулевой сумме значений гр.3 стр.256");
            if (D(s_256_1) > 0 && L(s_257_1) <= 0) errMessBox.Add("Гр.4 стр.257 должна иметь ненулевое значение при ненулевой сумме значений гр.4 стр.256");
            if (D(s_256_2) > 0 && L(s_257_2) <= 0) errMessBox.Add("Гр.5 стр.257 должна иметь ненулевое значение при ненулевой сумме значений гр.5 стр.256");
            if (D(s_256_3) > 0 && L(s_257_3) <= 0) errMessBox.Add("Гр.6 стр.257 должна иметь ненулевое значение при ненулевой сумме значений гр.6 стр.256");

            if (D(s_262_0) > 0 && L(s_263_0) <= 0) errMessBox.Add("Гр.3 стр.263 должна иметь ненулевое значение при ненулевой сумме значений гр.3 стр.262");
            if (D(s_262_1) > 0 && L(s_263_1) <= 0) errMessBox.Add("Гр.4 стр.263 должна иметь ненулевое значение при ненулевой сумме значений гр.4 стр.262");
            if (D(s_262_2) > 0 && L(s_263_2) <= 0) errMessBox.Add("Гр.5 стр.263 должна иметь ненулевое значение при ненулевой сумме значений гр.5 стр.262");
            if (D(s_262_3) > 0 && L(s_263_3) <= 0) errMessBox.Add("Гр.6 стр.263 должна иметь ненулевое значение при ненулевой сумме значений гр.6 стр.262");

            if (D(s_268_0) > 0 && L(s_269_0) <= 0) errMessBox.Add("Гр.3 стр.269 должна иметь ненулевое значение при ненулевой сумме значений гр.3 стр.268");
            if (D(s_268_1) > 0 && L(s_269_1) <= 0) errMessBox.Add("Гр.4 стр.269 должна иметь ненулевое значение при ненулевой сумме значений гр.4 стр.268");
            if (D(s_268_2) > 0 && L(s_269_2) <= 0) errMessBox.Add("Гр.5 стр.269 должна иметь ненулевое значение при ненулевой сумме значений гр.5 стр.268");
            if (D(s_268_3) > 0 && L(s_269_3) <= 0) errMessBox.Add("Гр.6 стр.269 должна иметь ненулевое значение при ненулевой сумме значений гр.6 стр.268");

            return errMessBox.Count == 0;
        }
        public void SaveBtn_Click()
        {
            try
            {
                var errMessBox = new List<string>();
                if (validation(errMessBox))
                {
                    // Fields are written into formData before the record is published and Saved is
                    // set, so the caller sees the final values when the window closes.
                    ApplyFields();
                    RSW2014_Stat.Razd_2_4 = formData;
                    RSW2014_Stat.Saved = true;
                    CloseAction?.Invoke();
                }
                else if (errMessBox.Count > 0)
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", errMessBox[0], "warning", () => { });
            }
            catch (Exception e)
            {
                // Exceptions are only logged. If ApplyFields throws, RSW2014_Stat is not updated
                // and the window stays open.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        public void CancelBtn_Click()
        {
            // formData was never written during editing, so setting Saved to false and closing is
            // enough to discard the edits.
            RSW2014_Stat.Saved = false;
            CloseAction?.Invoke();
        }
        #region Свойства

        /// <summary>
        /// Manual contribution entry mode; stored in AutoCalc.
        /// </summary>
        public bool ManualContributionInput
        {
            get => _ManualContributionInput;
            set
            {
                // The equality check keeps a repeated binding update from prompting again.
                if (_ManualContributionInput == value) return;
                _ManualContributionInput = value;
                OnPropertyChanged(nameof(ManualContributionInput));
                OnPropertyChanged(nameof(AreContributionFieldsEditable));
                // Only a switch to automatic mode after loading asks whether to recalculate.
                // Switching to manual keeps the computed values as the starting point for editing.
                if (!_loading && !value)
                    AskAutoRecalcAsync();
            }
        }
        /// <summary>
        /// Both commands are created in the constructor from SaveBtn_Click and CancelBtn_Click.
        /// </summary>
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveBtn { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelBtn { get; }
        public decimal? CodeBase
        {
            get => _CodeBase;
            set
            {
                // An unchanged value is ignored, so rebinding the same number does not query the
                // database.
                if (_CodeBase == value) return;
                _CodeBase = value;
                OnPropertyChanged(nameof(CodeBase));
                if (!_loading)
                {
                    // The previous record depends on the code base, so it is reloaded before
                    // recalculating. This path does not rely on OnPropertyChanged, because the
                    // name does not start with "s_".
                    getPrevData();
                    Calculation();
                }
            }
        }
        /// <summary>
        /// The s_ properties have no equality check, so every assignment raises a notification. For
        /// input rows, that notification recalculates through the OnPropertyChanged override.
        /// </summary>
        public decimal? s_240_0
        {
            get => _s_240_0;
            set { _s_240_0 = value; OnPropertyChanged(nameof(s_240_0)); }
        }
        public decimal? s_240_1
        {
            get => _s_240_1;
            set { _s_240_1 = value; OnPropertyChanged(nameof(s_240_1)); }
        }
        public decimal? s_240_2
        {
            get => _s_240_2;
            set { _s_240_2 = value; OnPropertyChanged(nameof(s_240_2)); }
        }
        public decimal? s_240_3
        {
            get => _s_240_3;
            set { _s_240_3 = value; OnPropertyChanged(nameof(s_240_3)); }
        }
        public decimal? s_241_0
        {
            get => _s_241_0;
            set { _s_241_0 = value; OnPropertyChanged(nameof(s_241_0)); }
        }
        public decimal? s_241_1
        {
            get => _s_241_1;
            set { _s_241_1 = value; OnPropertyChanged(nameof(s_241_1)); }
        }
        public decimal? s_241_2
        {
            get => _s_241_2;
            set { _s_241_2 = value; OnPropertyChanged(nameof(s_241_2)); }
        }
        public decimal? s_241_3
        {
            get => _s_241_3;
            set { _s_241_3 = value; OnPropertyChanged(nameof(s_241_3)); }
        }
        /// <summary>
        /// Row 243 and the other difference rows are overwritten on each Calculation, so values
        /// typed into them last only until the next input change.
        /// </summary>
        public decimal? s_243_0
        {
            get => _s_243_0;
            set { _s_243_0 = value; OnPropertyChanged(nameof(s_243_0)); }
        }
        public decimal? s_243_1
        {
            get => _s_243_1;
            set { _s_243_1 = value; OnPropertyChanged(nameof(s_243_1)); }
        }
        public decimal? s_243_2
        {
            get => _s_243_2;
            set { _s_243_2 = value; OnPropertyChanged(nameof(s_243_2)); }
        }
        public decimal? s_243_3
        {
            get => _s_243_3;
            set { _s_243_3 = value; OnPropertyChanged(nameof(s_243_3)); }
        }
        /// <summary>
        /// Contribution rows such as 244 are computed only while ManualContributionInput is false;
        /// otherwise they hold typed values.
        /// </summary>
        public decimal? s_244_0
        {
            get => _s_244_0;
            set { _s_244_0 = value; OnPropertyChanged(nameof(s_244_0)); }
        }
        public decimal? s_244_1
        {
            get => _s_244_1;
            set { _s_244_1 = value; OnPropertyChanged(nameof(s_244_1)); }
        }
        public decimal? s_244_2
        {
            get => _s_244_2;
            set { _s_244_2 = value; OnPropertyChanged(nameof(s_244_2)); }
        }
        public decimal? s_244_3
        {
            get => _s_244_3;
            set { _s_244_3 = value; OnPropertyChanged(nameof(s_244_3)); }
        }
        /// <summary>
        /// Count rows such as 245 are never computed. They are held as decimals here, saved as
        /// whole numbers and checked against their contribution row by validation.
        /// </summary>
        public decimal? s_245_0
        {
            get => _s_245_0;
            set { _s_245_0 = value; OnPropertyChanged(nameof(s_245_0)); }
        }
        public decimal? s_245_1
        {
            get => _s_245_1;
            set { _s_245_1 = value; OnPropertyChanged(nameof(s_245_1)); }
        }
        public decimal? s_245_2
        {
            get => _s_245_2;
            set { _s_245_2 = value; OnPropertyChanged(nameof(s_245_2)); }
        }
        public decimal? s_245_3
        {
            get => _s_245_3;
            set { _s_245_3 = value; OnPropertyChanged(nameof(s_245_3)); }
        }
        /// <summary>
        /// Rows 246 and 247 are the inputs of the second block, but a change to them recalculates
        /// all five blocks, not only this one.
        /// </summary>
        public decimal? s_246_0
        {
            get => _s_246_0;
            set { _s_246_0 = value; OnPropertyChanged(nameof(s_246_0)); }
        }
        public decimal? s_246_1
        {
            get => _s_246_1;
            set { _s_246_1 = value; OnPropertyChanged(nameof(s_246_1)); }
        }
        public decimal? s_246_2
        {
            get => _s_246_2;
            set { _s_246_2 = value; OnPropertyChanged(nameof(s_246_2)); }
        }
        public decimal? s_246_3
        {
            get => _s_246_3;
            set { _s_246_3 = value; OnPropertyChanged(nameof(s_246_3)); }
        }
        public decimal? s_247_0
        {
            get => _s_247_0;
            set { _s_247_0 = value; OnPropertyChanged(nameof(s_247_0)); }
        }
        public decimal? s_247_1
        {
            get => _s_247_1;
            set { _s_247_1 = value; OnPropertyChanged(nameof(s_247_1)); }
        }
        public decimal? s_247_2
        {
            get => _s_247_2;
            set { _s_247_2 = value; OnPropertyChanged(nameof(s_247_2)); }
        }
        public decimal? s_247_3
        {
            get => _s_247_3;
            set { _s_247_3 = value; OnPropertyChanged(nameof(s_247_3)); }
        }
        public decimal? s_249_0
        {
            get => _s_249_0;
            set { _s_249_0 = value; OnPropertyChanged(nameof(s_249_0)); }
        }
        public decimal? s_249_1
        {
            get => _s_249_1;
            set { _s_249_1 = value; OnPropertyChanged(nameof(s_249_1)); }
        }
        public decimal? s_249_2
        {
            get => _s_249_2;
            set { _s_249_2 = value; OnPropertyChanged(nameof(s_249_2)); }
        }
        public decimal? s_249_3
        {
            get => _s_249_3;
            set { _s_249_3 = value; OnPropertyChanged(nameof(s_249_3)); }
        }
        public decimal? s_250_0
        {
            get => _s_250_0;
            set { _s_250_0 = value; OnPropertyChanged(nameof(s_250_0)); }
        }
        public decimal? s_250_1
        {
            get => _s_250_1;
            set { _s_250_1 = value; OnPropertyChanged(nameof(s_250_1)); }
        }
        public decimal? s_250_2
        {
            get => _s_250_2;
            set { _s_250_2 = value; OnPropertyChanged(nameof(s_250_2)); }
        }
        public decimal? s_250_3
        {
            get => _s_250_3;
            set { _s_250_3 = value; OnPropertyChanged(nameof(s_250_3)); }
        }
        public decimal? s_251_0
        {
            get => _s_251_0;
            set { _s_251_0 = value; OnPropertyChanged(nameof(s_251_0)); }
        }
        public decimal? s_251_1
        {
            get => _s_251_1;
            set { _s_251_1 = value; OnPropertyChanged(nameof(s_251_1)); }
        }
        public decimal? s_251_2
        {
            get => _s_251_2;
            set { _s_251_2 = value; OnPropertyChanged(nameof(s_251_2)); }
        }
        public decimal? s_251_3
        {
            get => _s_251_3;
            set { _s_251_3 = value; OnPropertyChanged(nameof(s_251_3)); }
        }
        /// <summary>
        /// Rows 252 and 253 are the inputs of the third block; their totals also depend on
        /// formDataPrev.
        /// </summary>
        public decimal? s_252_0
        {
            get => _s_252_0;
            set { _s_252_0 = value; OnPropertyChanged(nameof(s_252_0)); }
        }
        public decimal? s_252_1
        {
            get => _s_252_1;
            set { _s_252_1 = value; OnPropertyChanged(nameof(s_252_1)); }
        }
        public decimal? s_252_2
        {
            get => _s_252_2;
            set { _s_252_2 = value; OnPropertyChanged(nameof(s_252_2)); }
        }
        public decimal? s_252_3
        {
            get => _s_252_3;
            set { _s_252_3 = value; OnPropertyChanged(nameof(s_252_3)); }
        }
        public decimal? s_253_0
        {
            get => _s_253_0;
            set { _s_253_0 = value; OnPropertyChanged(nameof(s_253_0)); }
        }
        public decimal? s_253_1
        {
            get => _s_253_1;
            set { _s_253_1 = value; OnPropertyChanged(nameof(s_253_1)); }
        }
        public decimal? s_253_2
        {
            get => _s_253_2;
            set { _s_253_2 = value; OnPropertyChanged(nameof(s_253_2)); }
        }
        public decimal? s_253_3
        {
            get => _s_253_3;
            set { _s_253_3 = value; OnPropertyChanged(nameof(s_253_3)); }
        }
        public decimal? s_255_0
        {
            get => _s_255_0;
            set { _s_255_0 = value; OnPropertyChanged(nameof(s_255_0)); }
        }
        public decimal? s_255_1
        {
            get => _s_255_1;
            set { _s_255_1 = value; OnPropertyChanged(nameof(s_255_1)); }
        }
        public decimal? s_255_2
        {
            get => _s_255_2;
            set { _s_255_2 = value; OnPropertyChanged(nameof(s_255_2)); }
        }
        public decimal? s_255_3
        {
            get => _s_255_3;
            set { _s_255_3 = value; OnPropertyChanged(nameof(s_255_3)); }
        }
        public decimal? s_256_0
        {
            get => _s_256_0;
            set { _s_256_0 = value; OnPropertyChanged(nameof(s_256_0)); }
        }
        public decimal? s_256_1
        {
            get => _s_256_1;
            set { _s_256_1 = value; OnPropertyChanged(nameof(s_256_1)); }
        }
        public decimal? s_256_2
        {
            get => _s_256_2;
            set { _s_256_2 = value; OnPropertyChanged(nameof(s_256_2)); }
        }
        public decimal? s_256_3
        {
            get => _s_256_3;
            set { _s_256_3 = value; OnPropertyChanged(nameof(s_256_3)); }
        }
        public decimal? s_257_0
        {
            get => _s_257_0;
            set { _s_257_0 = value; OnPropertyChanged(nameof(s_257_0)); }
        }
        public decimal? s_257_1
        {
            get => _s_257_1;
            set { _s_257_1 = value; OnPropertyChanged(nameof(s_257_1)); }
        }
        public decimal? s_257_2
        {
            get => _s_257_2;
            set { _s_257_2 = value; OnPropertyChanged(nameof(s_257_2)); }
        }
        public decimal? s_257_3
        {
            get => _s_257_3;
            set { _s_257_3 = value; OnPropertyChanged(nameof(s_257_3)); }
        }
        /// <summary>
        /// Rows 258 and 259 are the inputs of the fourth block.
        /// </summary>
        public decimal? s_258_0
        {
            get => _s_258_0;
            set { _s_258_0 = value; OnPropertyChanged(nameof(s_258_0)); }
        }
        public decimal? s_258_1
        {
            get => _s_258_1;
            set { _s_258_1 = value; OnPropertyChanged(nameof(s_258_1)); }
        }
        public decimal? s_258_2
        {
            get => _s_258_2;
            set { _s_258_2 = value; OnPropertyChanged(nameof(s_258_2)); }
        }
        public decimal? s_258_3
        {
            get => _s_258_3;
            set { _s_258_3 = value; OnPropertyChanged(nameof(s_258_3)); }
        }
        public decimal? s_259_0
        {
            get => _s_259_0;
            set { _s_259_0 = value; OnPropertyChanged(nameof(s_259_0)); }
        }
        public decimal? s_259_1
        {
            get => _s_259_1;
            set { _s_259_1 = value; OnPropertyChanged(nameof(s_259_1)); }
        }
        public decimal? s_259_2
        {
            get => _s_259_2;
            set { _s_259_2 = value; OnPropertyChanged(nameof(s_259_2)); }
        }
        public decimal? s_259_3
        {
            get => _s_259_3;
            set { _s_259_3 = value; OnPropertyChanged(nameof(s_259_3)); }
        }
        public decimal? s_261_0
        {
            get => _s_261_0;
            set { _s_261_0 = value; OnPropertyChanged(nameof(s_261_0)); }
        }
        public decimal? s_261_1
        {
            get => _s_261_1;
            set { _s_261_1 = value; OnPropertyChanged(nameof(s_261_1)); }
        }
        public decimal? s_261_2
        {
            get => _s_261_2;
            set { _s_261_2 = value; OnPropertyChanged(nameof(s_261_2)); }
        }
        public decimal? s_261_3
        {
            get => _s_261_3;
            set { _s_261_3 = value; OnPropertyChanged(nameof(s_261_3)); }
        }
        public decimal? s_262_0
        {
            get => _s_262_0;
            set { _s_262_0 = value; OnPropertyChanged(nameof(s_262_0)); }
        }
        public decimal? s_262_1
        {
            get => _s_262_1;
            set { _s_262_1 = value; OnPropertyChanged(nameof(s_262_1)); }
        }
        public decimal? s_262_2
        {
            get => _s_262_2;
            set { _s_262_2 = value; OnPropertyChanged(nameof(s_262_2)); }
        }
        public decimal? s_262_3
        {
            get => _s_262_3;
            set { _s_262_3 = value; OnPropertyChanged(nameof(s_262_3)); }
        }
        public decimal? s_263_0
        {
            get => _s_263_0;
            set { _s_263_0 = value; OnPropertyChanged(nameof(s_263_0)); }
        }
        public decimal? s_263_1
        {
            get => _s_263_1;
            set { _s_263_1 = value; OnPropertyChanged(nameof(s_263_1)); }
        }
        public decimal? s_263_2
        {
            get => _s_263_2;
            set { _s_263_2 = value; OnPropertyChanged(nameof(s_263_2)); }
        }
        public decimal? s_263_3
        {
            get => _s_263_3;
            set { _s_263_3 = value; OnPropertyChanged(nameof(s_263_3)); }
        }
        /// <summary>
        /// Rows 264 and 265 are the inputs of the last block.
        /// </summary>
        public decimal? s_264_0
        {
            get => _s_264_0;
            set { _s_264_0 = value; OnPropertyChanged(nameof(s_264_0)); }
        }
        public decimal? s_264_1
        {
            get => _s_264_1;
            set { _s_264_1 = value; OnPropertyChanged(nameof(s_264_1)); }
        }
        public decimal? s_264_2
        {
            get => _s_264_2;
            set { _s_264_2 = value; OnPropertyChanged(nameof(s_264_2)); }
        }
        public decimal? s_264_3
        {
            get => _s_264_3;
            set { _s_264_3 = value; OnPropertyChanged(nameof(s_264_3)); }
        }
        public decimal? s_265_0
        {
            get => _s_265_0;
            set { _s_265_0 = value; OnPropertyChanged(nameof(s_265_0)); }
        }
        public decimal? s_265_1
        {
            get => _s_265_1;
            set { _s_265_1 = value; OnPropertyChanged(nameof(s_265_1)); }
        }
        public decimal? s_265_2
        {
            get => _s_265_2;
            set { _s_265_2 = value; OnPropertyChanged(nameof(s_265_2)); }
        }
        public decimal? s_265_3
        {
            get => _s_265_3;
            set { _s_265_3 = value; OnPropertyChanged(nameof(s_265_3)); }
        }
        public decimal? s_267_0
        {
            get => _s_267_0;
            set { _s_267_0 = value; OnPropertyChanged(nameof(s_267_0)); }
        }
        public decimal? s_267_1
        {
            get => _s_267_1;
            set { _s_267_1 = value; OnPropertyChanged(nameof(s_267_1)); }
        }
        public decimal? s_267_2
        {
            get => _s_267_2;
            set { _s_267_2 = value; OnPropertyChanged(nameof(s_267_2)); }
        }
        public decimal? s_267_3
        {
            get => _s_267_3;
            set { _s_267_3 = value; OnPropertyChanged(nameof(s_267_3)); }
        }
        public decimal? s_268_0
        {
            get => _s_268_0;
            set { _s_268_0 = value; OnPropertyChanged(nameof(s_268_0)); }
        }
        public decimal? s_268_1
        {
            get => _s_268_1;
            set { _s_268_1 = value; OnPropertyChanged(nameof(s_268_1)); }
        }
        public decimal? s_268_2
        {
            get => _s_268_2;
            set { _s_268_2 = value; OnPropertyChanged(nameof(s_268_2)); }
        }
        public decimal? s_268_3
        {
            get => _s_268_3;
            set { _s_268_3 = value; OnPropertyChanged(nameof(s_268_3)); }
        }
        public decimal? s_269_0
        {
            get => _s_269_0;
            set { _s_269_0 = value; OnPropertyChanged(nameof(s_269_0)); }
        }
        public decimal? s_269_1
        {
            get => _s_269_1;
            set { _s_269_1 = value; OnPropertyChanged(nameof(s_269_1)); }
        }
        public decimal? s_269_2
        {
            get => _s_269_2;
            set { _s_269_2 = value; OnPropertyChanged(nameof(s_269_2)); }
        }
        public decimal? s_269_3
        {
            get => _s_269_3;
            set { _s_269_3 = value; OnPropertyChanged(nameof(s_269_3)); }
        }
        /// <summary>
        /// Replacing the list does not touch FilledBaseSelInd, and the code for that index is read
        /// from Options.FilledBaseArr, not from this list.
        /// </summary>
        public ObservableCollection<string> FilledBaseList
        {
            get => _FilledBaseList;
            set { _FilledBaseList = value; OnPropertyChanged(nameof(FilledBaseList)); }
        }
        public int FilledBaseSelInd
        {
            get => _FilledBaseSelInd;
            set
            {
                // The filled base affects both the previous-record query and, through position 0
                // or not, the tariff type, so both are refreshed after a change.
                if (_FilledBaseSelInd == value) return;
                _FilledBaseSelInd = value;
                OnPropertyChanged(nameof(FilledBaseSelInd));
                if (!_loading)
                {
                    getPrevData();
                    Calculation();
                }
            }
        }

        #endregion

        #region state
        /// <summary>
        /// True only inside RunBusy; OnPropertyChanged checks it to ignore the changes that
        /// Calculation makes itself.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// True from the start of the constructor until the fields are copied, and cleared again if
        /// construction fails.
        /// </summary>
        private bool _loading;
        private bool _ManualContributionInput;
        private decimal? _CodeBase;
        private decimal? _s_240_0;
        private decimal? _s_240_1;
        private decimal? _s_240_2;
        private decimal? _s_240_3;
        private decimal? _s_241_0;
        private decimal? _s_241_1;
        private decimal? _s_241_2;
        private decimal? _s_241_3;
        private decimal? _s_243_0;
        private decimal? _s_243_1;
        private decimal? _s_243_2;
        private decimal? _s_243_3;
        private decimal? _s_244_0;
        private decimal? _s_244_1;
        private decimal? _s_244_2;
        private decimal? _s_244_3;
        private decimal? _s_245_0;
        private decimal? _s_245_1;
        private decimal? _s_245_2;
        private decimal? _s_245_3;
        private decimal? _s_246_0;
        private decimal? _s_246_1;
        private decimal? _s_246_2;
        private decimal? _s_246_3;
        private decimal? _s_247_0;
        private decimal? _s_247_1;
        private decimal? _s_247_2;
        private decimal? _s_247_3;
        private decimal? _s_249_0;
        private decimal? _s_249_1;
        private decimal? _s_249_2;
        private decimal? _s_249_3;
        private decimal? _s_250_0;
        private decimal? _s_250_1;
        private decimal? _s_250_2;
        private decimal? _s_250_3;
        private decimal? _s_251_0;
        private decimal? _s_251_1;
        private decimal? _s_251_2;
        private decimal? _s_251_3;
        private decimal? _s_252_0;
        private decimal? _s_252_1;
        private decimal? _s_252_2;
        private decimal? _s_252_3;
        private decimal? _s_253_0;
        private decimal? _s_253_1;
        private decimal? _s_253_2;
        private decimal? _s_253_3;
        private decimal? _s_255_0;
        private decimal? _s_255_1;
        private decimal? _s_255_2;
        private decimal? _s_255_3;
        private decimal? _s_256_0;
        private decimal? _s_256_1;
        private decimal? _s_256_2;
        private decimal? _s_256_3;
        private decimal? _s_257_0;
        private decimal? _s_257_1;
        private decimal? _s_257_2;
        private decimal? _s_257_3;
        private decimal? _s_258_0;
        private decimal? _s_258_1;
        private decimal? _s_258_2;
        private decimal? _s_258_3;
        private decimal? _s_259_0;
        private decimal? _s_259_1;
        private decimal? _s_259_2;
        private decimal? _s_259_3;
        private decimal? _s_261_0;
        private decimal? _s_261_1;
        private decimal? _s_261_2;
        private decimal? _s_261_3;
        private decimal? _s_262_0;
        private decimal? _s_262_1;
        private decimal? _s_262_2;
        private decimal? _s_262_3;
        private decimal? _s_263_0;
        private decimal? _s_263_1;
        private decimal? _s_263_2;
        private decimal? _s_263_3;
        private decimal? _s_264_0;
        private decimal? _s_264_1;
        private decimal? _s_264_2;
        private decimal? _s_264_3;
        private decimal? _s_265_0;
        private decimal? _s_265_1;
        private decimal? _s_265_2;
        private decimal? _s_265_3;
        private decimal? _s_267_0;
        private decimal? _s_267_1;
        private decimal? _s_267_2;
        private decimal? _s_267_3;
        private decimal? _s_268_0;
        private decimal? _s_268_1;
        private decimal? _s_268_2;
        private decimal? _s_268_3;
        private decimal? _s_269_0;
        private decimal? _s_269_1;
        private decimal? _s_269_2;
        private decimal? _s_269_3;
        /// <summary>
        /// Starts at 0. If the constructor computes index 0, the setter's equality check skips the
        /// notification.
        /// </summary>
        private int _FilledBaseSelInd;
        #endregion
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // Every notification reaches the base class first, so bindings update even during
            // loading and calculation.
            base.OnPropertyChanged(propertyName);

            // Only the input rows (240/241/246/247/252/253/258/259/264/265) drive a recalculation.
            if (_loading || _busy || string.IsNullOrEmpty(propertyName) || !propertyName.StartsWith("s_")) return;
            // Matching uses the prefix with its trailing underscore, so s_240_0 to s_240_3 all
            // match. Computed rows such as s_243_1 and count rows such as s_245_1 do not match.
            if (new[] { "s_240_", "s_241_", "s_246_", "s_247_", "s_252_", "s_253_", "s_258_", "s_259_", "s_264_", "s_265_" }
                    .Any(propertyName.StartsWith))
                Calculation();
        }
    }
}
