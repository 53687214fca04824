/*
 * Derives the computed fields of the RSW 2014 edit view model from other fields of the same model.
 * RecalculateSection1Contributions rolls the s_224/s_234 values and matching RSW_2_4_List rows
 * into rows s_110–s_113. RecalculateMainSectionTotals then sums rows into s_114, s_130, s_144,
 * s_140 and s_150. RecalculateDisplayPercentages recomputes only the ratio groups whose input
 * prefix matches the changed property name, writing results into backing fields through
 * SetPercent. CalculateContributions is a standalone helper that splits a rate-based amount into
 * per-month parts.
 */
using PU.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class RSW2014_EditViewModel : ViewModelBase
    {
        /// <summary>
        /// Rebuilds columns 3 and 4 of rows s_110–s_113. Column 3 takes the s_224 values plus the
        /// rows of RSW_2_4_List whose CodeBase is 1. Column 4 takes the s_234 values plus the rows
        /// whose CodeBase is 2. Rows with any other CodeBase are not counted.
        /// </summary>
        private void RecalculateSection1Contributions()
        {
            // Each total is reset from its base value before the loop, so repeated calls do not
            // accumulate. A missing base counts as 0.
            s_110_3 = s_224_0.GetValueOrDefault();
            s_111_3 = s_224_1.GetValueOrDefault();
            s_112_3 = s_224_2.GetValueOrDefault();
            s_113_3 = s_224_3.GetValueOrDefault();
            // Example: with s_224_0 = 1000 and two CodeBase 1 rows whose s_244_0…s_268_0 add up to
            // 200 and 300, s_110_3 ends at 1500.
            foreach (FormsRSW2014_1_Razd_2_4 item in RSW_2_4_List.Where(x => x.CodeBase == 1))
            {
                var result = s_110_3;
                // Adds the same five fields of one row (244, 250, 256, 262, 268) for column index
                // 0. A null field in the row counts as 0.
                var plus = (item.s_244_0.GetValueOrDefault() + item.s_250_0.GetValueOrDefault() + item.s_256_0.GetValueOrDefault() + item.s_262_0.GetValueOrDefault() + item.s_268_0.GetValueOrDefault());
                // A total that is null stays null instead of being restarted from the row sum.
                s_110_3 = (result == null) ? null : (result + plus);

                result = s_111_3;
                plus = (item.s_244_1.GetValueOrDefault() + item.s_250_1.GetValueOrDefault() + item.s_256_1.GetValueOrDefault() + item.s_262_1.GetValueOrDefault() + item.s_268_1.GetValueOrDefault());
                s_111_3 = (result == null) ? null : (result + plus);

                result = s_112_3;
                plus = (item.s_244_2.GetValueOrDefault() + item.s_250_2.GetValueOrDefault() + item.s_256_2.GetValueOrDefault() + item.s_262_2.GetValueOrDefault() + item.s_268_2.GetValueOrDefault());
                s_112_3 = (result == null) ? null : (result + plus);

                result = s_113_3;
                plus = (item.s_244_3.GetValueOrDefault() + item.s_250_3.GetValueOrDefault() + item.s_256_3.GetValueOrDefault() + item.s_262_3.GetValueOrDefault() + item.s_268_3.GetValueOrDefault());
                s_113_3 = (result == null) ? null : (result + plus);
            }

            // Mirrors the column 3 pass, but seeds from s_234 and filters on CodeBase 2.
            s_110_4 = s_234_0.GetValueOrDefault();
            s_111_4 = s_234_1.GetValueOrDefault();
            s_112_4 = s_234_2.GetValueOrDefault();
            s_113_4 = s_234_3.GetValueOrDefault();
            foreach (FormsRSW2014_1_Razd_2_4 item in RSW_2_4_List.Where(x => x.CodeBase == 2))
            {
                var result = s_110_4;
                var plus = (item.s_244_0.GetValueOrDefault() + item.s_250_0.GetValueOrDefault() + item.s_256_0.GetValueOrDefault() + item.s_262_0.GetValueOrDefault() + item.s_268_0.GetValueOrDefault());
                s_110_4 = (result == null) ? null : (result + plus);

                result = s_111_4;
                plus = (item.s_244_1.GetValueOrDefault() + item.s_250_1.GetValueOrDefault() + item.s_256_1.GetValueOrDefault() + item.s_262_1.GetValueOrDefault() + item.s_268_1.GetValueOrDefault());
                s_111_4 = (result == null) ? null : (result + plus);

                result = s_112_4;
                plus = (item.s_244_2.GetValueOrDefault() + item.s_250_2.GetValueOrDefault() + item.s_256_2.GetValueOrDefault() + item.s_262_2.GetValueOrDefault() + item.s_268_2.GetValueOrDefault());
                s_112_4 = (result == null) ? null : (result + plus);

                result = s_113_4;
                plus = (item.s_244_3.GetValueOrDefault() + item.s_250_3.GetValueOrDefault() + item.s_256_3.GetValueOrDefault() + item.s_262_3.GetValueOrDefault() + item.s_268_3.GetValueOrDefault());
                s_113_4 = (result == null) ? null : (result + plus);
            }
        }

        /// <summary>
        /// Splits total * rate / 100 into a full amount (result0) and three monthly parts
        /// (result1–result3). It works by subtracting cumulative amounts, not by multiplying each
        /// month. Example: total 1000, months 100/200/300, rate 22 gives salary 400, result0 220,
        /// then 22, 44 and 66.
        /// </summary>
        private static void CalculateContributions(decimal total, decimal month1, decimal month2, decimal month3, decimal rate, out decimal result0, out decimal result1, out decimal result2, out decimal result3)
        {
            // The part of total that falls before the three months. Its contribution is subtracted
            // from every monthly result.
            decimal salary = (total - month1 - month2 - month3);
            result0 = ((total * rate) / 100);
            // Equals month1 * rate / 100, up to decimal rounding, because total - month2 - month3
            // is salary + month1.
            result1 = ((total - month2 - month3) * rate) / 100 - (salary * rate / 100);
            result2 = ((total - month3) * rate) / 100 - (salary * rate / 100) - result1;
            // Taken as the remainder, so result1 + result2 + result3 equals the whole-period
            // amount minus the salary amount exactly, with no rounding drift.
            result3 = ((total * rate) / 100) - (salary * rate / 100) - result1 - result2;
        }

        /// <summary>
        /// Order matters here. s_144 is built before s_140 uses it, and s_130 and s_140 are both
        /// set before s_150 subtracts them. s_130_3 and s_130_4 read s_110_3 and s_110_4, so
        /// RecalculateSection1Contributions has to run first for those to be current. Null inputs
        /// count as 0.
        /// </summary>
        private void RecalculateMainSectionTotals()
        {
            s_114_0 = s_111_0.GetValueOrDefault() + s_112_0.GetValueOrDefault() + s_113_0.GetValueOrDefault();
            s_114_3 = s_111_3.GetValueOrDefault() + s_112_3.GetValueOrDefault() + s_113_3.GetValueOrDefault();
            s_114_4 = s_111_4.GetValueOrDefault() + s_112_4.GetValueOrDefault() + s_113_4.GetValueOrDefault();
            s_114_5 = s_111_5.GetValueOrDefault() + s_112_5.GetValueOrDefault() + s_113_5.GetValueOrDefault();

            s_130_0 = s_100_0.GetValueOrDefault() + s_110_0.GetValueOrDefault() + s_120_0.GetValueOrDefault();
            // Columns 1 and 2 of s_130 leave out s_110, unlike the other columns.
            s_130_1 = s_100_1.GetValueOrDefault() + s_120_1.GetValueOrDefault();
            s_130_2 = s_100_2.GetValueOrDefault() + s_120_2.GetValueOrDefault();
            s_130_3 = s_100_3.GetValueOrDefault() + s_110_3.GetValueOrDefault() + s_120_3.GetValueOrDefault();
            s_130_4 = s_100_4.GetValueOrDefault() + s_110_4.GetValueOrDefault() + s_120_4.GetValueOrDefault();
            s_130_5 = s_100_5.GetValueOrDefault() + s_110_5.GetValueOrDefault() + s_120_5.GetValueOrDefault();

            s_144_0 = s_141_0.GetValueOrDefault() + s_142_0.GetValueOrDefault() + s_143_0.GetValueOrDefault();
            s_144_1 = s_141_1.GetValueOrDefault() + s_142_1.GetValueOrDefault() + s_143_1.GetValueOrDefault();
            s_144_2 = s_141_2.GetValueOrDefault() + s_142_2.GetValueOrDefault() + s_143_2.GetValueOrDefault();
            s_144_3 = s_141_3.GetValueOrDefault() + s_142_3.GetValueOrDefault() + s_143_3.GetValueOrDefault();
            s_144_4 = s_141_4.GetValueOrDefault() + s_142_4.GetValueOrDefault() + s_143_4.GetValueOrDefault();
            s_144_5 = s_141_5.GetValueOrDefault() + s_142_5.GetValueOrDefault() + s_143_5.GetValueOrDefault();

            // When inputTypeRSW1 is 2, s_140 is not touched, so it keeps whatever value it already
            // holds.
            if (PU.Classes.Options.inputTypeRSW1 != 2)
            {
                // If a previous record exists and CurrentQuarter is not 3, s_140 is a running sum.
                // Example: a previous s_140_0 of 500 plus an s_144_0 of 120 gives 620.
                if (RSWdataPrev != null && CurrentQuarter != 3)
                {
                    s_140_0 = RSWdataPrev.s_140_0.GetValueOrDefault() + s_144_0.GetValueOrDefault();
                    s_140_1 = RSWdataPrev.s_140_1.GetValueOrDefault() + s_144_1.GetValueOrDefault();
                    s_140_2 = RSWdataPrev.s_140_2.GetValueOrDefault() + s_144_2.GetValueOrDefault();
                    s_140_3 = RSWdataPrev.s_140_3.GetValueOrDefault() + s_144_3.GetValueOrDefault();
                    s_140_4 = RSWdataPrev.s_140_4.GetValueOrDefault() + s_144_4.GetValueOrDefault();
                    s_140_5 = RSWdataPrev.s_140_5.GetValueOrDefault() + s_144_5.GetValueOrDefault();
                }
                else if (PU.Classes.Options.inputTypeRSW1 == 1)
                {
                    // Reached only when inputTypeRSW1 is 1 and the running-sum branch did not
                    // apply. In that case s_140 simply copies s_144. For any other input type,
                    // s_140 is left unchanged.
                    s_140_0 = s_144_0.GetValueOrDefault();
                    s_140_1 = s_144_1.GetValueOrDefault();
                    s_140_2 = s_144_2.GetValueOrDefault();
                    s_140_3 = s_144_3.GetValueOrDefault();
                    s_140_4 = s_144_4.GetValueOrDefault();
                    s_140_5 = s_144_5.GetValueOrDefault();
                }
            }

            // s_150 = s_130 - s_140 per column. It can go negative, and nothing here clamps it.
            s_150_0 = s_130_0.GetValueOrDefault() - s_140_0.GetValueOrDefault();
            s_150_1 = s_130_1.GetValueOrDefault() - s_140_1.GetValueOrDefault();
            s_150_2 = s_130_2.GetValueOrDefault() - s_140_2.GetValueOrDefault();
            s_150_3 = s_130_3.GetValueOrDefault() - s_140_3.GetValueOrDefault();
            s_150_4 = s_130_4.GetValueOrDefault() - s_140_4.GetValueOrDefault();
            s_150_5 = s_130_5.GetValueOrDefault() - s_140_5.GetValueOrDefault();
        }

        /// <summary>
        /// The s_323…s_375 properties hold computed percentages. RecalculateDisplayPercentages
        /// normally sets them through their backing fields, and each setter also raises a change
        /// notification when assigned directly.
        /// </summary>
        public decimal s_323_0
        {
            get => _s_323_0;
            set { _s_323_0 = value; OnPropertyChanged(nameof(s_323_0)); }
        }

        public decimal s_323_1
        {
            get => _s_323_1;
            set { _s_323_1 = value; OnPropertyChanged(nameof(s_323_1)); }
        }

        public decimal s_323_2
        {
            get => _s_323_2;
            set { _s_323_2 = value; OnPropertyChanged(nameof(s_323_2)); }
        }

        public decimal s_323_3
        {
            get => _s_323_3;
            set { _s_323_3 = value; OnPropertyChanged(nameof(s_323_3)); }
        }

        public decimal s_333_0
        {
            get => _s_333_0;
            set { _s_333_0 = value; OnPropertyChanged(nameof(s_333_0)); }
        }

        public decimal s_333_1
        {
            get => _s_333_1;
            set { _s_333_1 = value; OnPropertyChanged(nameof(s_333_1)); }
        }

        public decimal s_333_2
        {
            get => _s_333_2;
            set { _s_333_2 = value; OnPropertyChanged(nameof(s_333_2)); }
        }

        public decimal s_333_3
        {
            get => _s_333_3;
            set { _s_333_3 = value; OnPropertyChanged(nameof(s_333_3)); }
        }

        public decimal s_336_0
        {
            get => _s_336_0;
            set { _s_336_0 = value; OnPropertyChanged(nameof(s_336_0)); }
        }

        public decimal s_336_1
        {
            get => _s_336_1;
            set { _s_336_1 = value; OnPropertyChanged(nameof(s_336_1)); }
        }

        public decimal s_336_2
        {
            get => _s_336_2;
            set { _s_336_2 = value; OnPropertyChanged(nameof(s_336_2)); }
        }

        public decimal s_336_3
        {
            get => _s_336_3;
            set { _s_336_3 = value; OnPropertyChanged(nameof(s_336_3)); }
        }

        public decimal s_343_0
        {
            get => _s_343_0;
            set { _s_343_0 = value; OnPropertyChanged(nameof(s_343_0)); }
        }

        public decimal s_343_1
        {
            get => _s_343_1;
            set { _s_343_1 = value; OnPropertyChanged(nameof(s_343_1)); }
        }

        public decimal s_363_0
        {
            get => _s_363_0;
            set { _s_363_0 = value; OnPropertyChanged(nameof(s_363_0)); }
        }

        public decimal s_375_0
        {
            get => _s_375_0;
            set { _s_375_0 = value; OnPropertyChanged(nameof(s_375_0)); }
        }

        public decimal s_375_1
        {
            get => _s_375_1;
            set { _s_375_1 = value; OnPropertyChanged(nameof(s_375_1)); }
        }

        /// <summary>
        /// Recomputes only the percentage groups whose inputs share a prefix with changedProperty.
        /// Several groups can match at once. A null changedProperty throws on the first StartsWith
        /// call.
        /// </summary>
        private void RecalculateDisplayPercentages(string changedProperty)
        {
            // Ordinal comparison matches the exact character prefix, independent of culture.
            if (changedProperty.StartsWith("s_321_", StringComparison.Ordinal) || changedProperty.StartsWith("s_322_", StringComparison.Ordinal))
            {
                SetPercent(ref _s_323_0, s_322_0, s_321_0, nameof(s_323_0));
                SetPercent(ref _s_323_1, s_322_1, s_321_1, nameof(s_323_1));
                SetPercent(ref _s_323_2, s_322_2, s_321_2, nameof(s_323_2));
                SetPercent(ref _s_323_3, s_322_3, s_321_3, nameof(s_323_3));
            }

            // A change to any of the four prefixes refreshes both s_333 and s_336, even though
            // each uses only two of them.
            if (changedProperty.StartsWith("s_331_", StringComparison.Ordinal) || changedProperty.StartsWith("s_332_", StringComparison.Ordinal) || changedProperty.StartsWith("s_334_", StringComparison.Ordinal) || changedProperty.StartsWith("s_335_", StringComparison.Ordinal))
            {
                SetPercent(ref _s_333_0, s_332_0, s_331_0, nameof(s_333_0));
                SetPercent(ref _s_333_1, s_332_1, s_331_1, nameof(s_333_1));
                SetPercent(ref _s_333_2, s_332_2, s_331_2, nameof(s_333_2));
                SetPercent(ref _s_333_3, s_332_3, s_331_3, nameof(s_333_3));

                SetPercent(ref _s_336_0, s_335_0, s_334_0, nameof(s_336_0));
                SetPercent(ref _s_336_1, s_335_1, s_334_1, nameof(s_336_1));
                SetPercent(ref _s_336_2, s_335_2, s_334_2, nameof(s_336_2));
                SetPercent(ref _s_336_3, s_335_3, s_334_3, nameof(s_336_3));
            }

            if (changedProperty.StartsWith("s_341_", StringComparison.Ordinal) || changedProperty.StartsWith("s_342_", StringComparison.Ordinal))
            {
                SetPercent(ref _s_343_0, s_342_0, s_341_0, nameof(s_343_0));
                SetPercent(ref _s_343_1, s_342_1, s_341_1, nameof(s_343_1));
            }

            if (changedProperty.StartsWith("s_361_", StringComparison.Ordinal) || changedProperty.StartsWith("s_362_", StringComparison.Ordinal))
            {
                // A zero or null s_361_0 forces the result to 0 and notifies. The other groups go
                // through SetPercent alone, which keeps the old percentage when an input is zero.
                if (s_361_0.GetValueOrDefault() == 0)
                {
                    _s_363_0 = 0;
                    OnPropertyChanged(nameof(s_363_0));
                }
                else
                {
                    SetPercent(ref _s_363_0, s_362_0, s_361_0, nameof(s_363_0));
                }
            }

            if (changedProperty.StartsWith("s_371_", StringComparison.Ordinal) || changedProperty.StartsWith("s_372_", StringComparison.Ordinal) || changedProperty.StartsWith("s_373_", StringComparison.Ordinal) || changedProperty.StartsWith("s_374_", StringComparison.Ordinal))
            {
                // The numerator is the sum of rows 372, 373 and 374, with nulls counted as 0. It
                // is divided by row 371.
                SetPercent(ref _s_375_0, s_372_0.GetValueOrDefault() + s_373_0.GetValueOrDefault() + s_374_0.GetValueOrDefault(), s_371_0, nameof(s_375_0));
                SetPercent(ref _s_375_1, s_372_1.GetValueOrDefault() + s_373_1.GetValueOrDefault() + s_374_1.GetValueOrDefault(), s_371_1, nameof(s_375_1));
            }
        }

        /// <summary>
        /// Writes numerator / denominator * 100 into the referenced backing field and raises the
        /// notification for name itself, since the property setter is bypassed. If either value is
        /// null or zero, nothing is written or raised.
        /// </summary>
        private void SetPercent(ref decimal field, decimal? numerator, decimal? denominator, string name)
        {
            // The non-zero test means both values have a value, so the .Value reads cannot throw,
            // and it also rules out division by zero.
            if (numerator.GetValueOrDefault() != 0 && denominator.GetValueOrDefault() != 0)
            {
                // Division comes before multiplication. Example: 25 / 200 * 100 = 12.5.
                field = numerator.Value / denominator.Value * 100;
                OnPropertyChanged(name);
            }
        }
    }
}
