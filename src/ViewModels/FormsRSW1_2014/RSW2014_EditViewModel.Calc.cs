/*
 * Recomputes the summary totals of the RSW 2014 edit view model from its detail row lists, and
 * stamps the identifying fields of RSWdata onto every detail row. Calc reads RSW_2_1_List,
 * RSW_2_4_List and RSW_4_List together with header fields such as s_224, s_234, s_100 and
 * s_141–s_143, and writes the s_110 to s_150 totals in a fixed order, because later totals read
 * earlier ones. changeUniqIdentifier copies InsurerID, CorrectionNum, Quarter and Year into six
 * row lists and into the matching tracked section 6.1 entities of db.
 */
using Avalonia;
using PU.Classes;
using PU.Models;
using System;
using System.Data;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using System.Data.Common;
using PU.Views;
using DynamicData;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class RSW2014_EditViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns without touching any total when inputTypeRSW1 is 2. Any other mode recomputes
        /// everything below, except that s_140 is only rebuilt in mode 1.
        /// </summary>
        public void Calc()
        {
            if (Options.inputTypeRSW1 == 2) return; //если включен ТДР, то пересчет не нужен
            try
            {
                #region /// Подведем итоги
                #region обнуляем
                // The accumulators must be cleared first, since the loops below add into them with
                // +=. Without this, repeated calls would double the totals.
                s_110_0 = 0;
                s_111_0 = 0;
                s_112_0 = 0;
                s_113_0 = 0;

                s_110_5 = 0;
                s_111_5 = 0;
                s_112_5 = 0;
                s_113_5 = 0;
                #endregion

                // Columns 0–3 of s_110..s_113 each take s_205 plus s_206 of the same column, with
                // null read as 0. For example, a row with s_205_0 = 100 and s_206_0 = null adds
                // 100 to s_110_0.
                foreach (var r05 in RSW_2_1_List)
                {
                    s_110_0 += (r05.s_205_0 ?? 0) + (r05.s_206_0 ?? 0);
                    s_111_0 += (r05.s_205_1 ?? 0) + (r05.s_206_1 ?? 0);
                    s_112_0 += (r05.s_205_2 ?? 0) + (r05.s_206_2 ?? 0);
                    s_113_0 += (r05.s_205_3 ?? 0) + (r05.s_206_3 ?? 0);

                    // Column 5 sums s_214 when yearType is 2015 and s_215 for any other year.
                    if (yearType != 2015)
                    {
                        s_110_5 += r05.s_215_0 ?? 0;
                        s_111_5 += r05.s_215_1 ?? 0;
                        s_112_5 += r05.s_215_2 ?? 0;
                        s_113_5 += r05.s_215_3 ?? 0;
                    }
                    else
                    {
                        s_110_5 += r05.s_214_0 ?? 0;
                        s_111_5 += r05.s_214_1 ?? 0;
                        s_112_5 += r05.s_214_2 ?? 0;
                        s_113_5 += r05.s_214_3 ?? 0;
                    }
                }

                // Column 3 starts from the header value s_224 rather than from 0. Rows of
                // RSW_2_4_List with CodeBase 1 then add their five s_244/s_250/s_256/s_262/s_268
                // values.
                s_110_3 = s_224_0 ?? 0;
                s_111_3 = s_224_1 ?? 0;
                s_112_3 = s_224_2 ?? 0;
                s_113_3 = s_224_3 ?? 0;

                foreach (var r07 in RSW_2_4_List.Where(x => x.CodeBase == 1))
                {
                    s_110_3 += (r07.s_244_0 ?? 0) + (r07.s_250_0 ?? 0) + (r07.s_256_0 ?? 0) + (r07.s_262_0 ?? 0) + (r07.s_268_0 ?? 0);
                    s_111_3 += (r07.s_244_1 ?? 0) + (r07.s_250_1 ?? 0) + (r07.s_256_1 ?? 0) + (r07.s_262_1 ?? 0) + (r07.s_268_1 ?? 0);
                    s_112_3 += (r07.s_244_2 ?? 0) + (r07.s_250_2 ?? 0) + (r07.s_256_2 ?? 0) + (r07.s_262_2 ?? 0) + (r07.s_268_2 ?? 0);
                    s_113_3 += (r07.s_244_3 ?? 0) + (r07.s_250_3 ?? 0) + (r07.s_256_3 ?? 0) + (r07.s_262_3 ?? 0) + (r07.s_268_3 ?? 0);
                }

                // Column 4 is built the same way as column 3, seeded from s_234 and fed by
                // CodeBase 2 rows. Rows with any other CodeBase count toward neither column.
                s_110_4 = s_234_0 ?? 0;
                s_111_4 = s_234_1 ?? 0;
                s_112_4 = s_234_2 ?? 0;
                s_113_4 = s_234_3 ?? 0;

                foreach (var r08 in RSW_2_4_List.Where(x => x.CodeBase == 2))
                {
                    s_110_4 += (r08.s_244_0 ?? 0) + (r08.s_250_0 ?? 0) + (r08.s_256_0 ?? 0) + (r08.s_262_0 ?? 0) + (r08.s_268_0 ?? 0);
                    s_111_4 += (r08.s_244_1 ?? 0) + (r08.s_250_1 ?? 0) + (r08.s_256_1 ?? 0) + (r08.s_262_1 ?? 0) + (r08.s_268_1 ?? 0);
                    s_112_4 += (r08.s_244_2 ?? 0) + (r08.s_250_2 ?? 0) + (r08.s_256_2 ?? 0) + (r08.s_262_2 ?? 0) + (r08.s_268_2 ?? 0);
                    s_113_4 += (r08.s_244_3 ?? 0) + (r08.s_250_3 ?? 0) + (r08.s_256_3 ?? 0) + (r08.s_262_3 ?? 0) + (r08.s_268_3 ?? 0);
                }

                // s_114 adds rows 111–113 and leaves out 110. It must run after all four loops
                // above.
                s_114_0 = (s_111_0 ?? 0) + (s_112_0 ?? 0) + (s_113_0 ?? 0);
                s_114_3 = (s_111_3 ?? 0) + (s_112_3 ?? 0) + (s_113_3 ?? 0);
                s_114_4 = (s_111_4 ?? 0) + (s_112_4 ?? 0) + (s_113_4 ?? 0);
                s_114_5 = (s_111_5 ?? 0) + (s_112_5 ?? 0) + (s_113_5 ?? 0);
                #endregion


                #region /// Расчет на выплаты
                // Starts the s_120/s_121 accumulators at zero, just as s_110–s_113 were, before
                // RSW_4_List is summed.
                s_120_0 = 0;
                s_120_1 = 0;
                s_120_2 = 0;
                s_120_3 = 0;
                s_120_4 = 0;
                s_120_5 = 0;
                s_121_0 = 0;
                s_121_1 = 0;

                foreach (var r04 in RSW_4_List)
                {
                    s_120_0 += r04.Strah2014 ?? 0;
                    s_120_1 += r04.Strah2013 ?? 0;
                    s_120_2 += r04.Nakop2013 ?? 0;
                    // Dop21 goes into s_120_3 for CodeBase 1 and into s_120_4 for CodeBase 2. For
                    // any other CodeBase it is dropped, while Dop1 and Dop2 are always added.
                    decimal dop21 = r04.CodeBase == 1 ? r04.Dop21 ?? 0 : 0;
                    s_120_3 += (r04.Dop1 ?? 0) + dop21;
                    decimal dop22 = r04.CodeBase == 2 ? r04.Dop21 ?? 0 : 0;
                    s_120_4 += (r04.Dop2 ?? 0) + dop22;
                    s_120_5 += r04.OMS ?? 0;
                    s_121_0 += r04.StrahMoreBase2014 ?? 0;
                    s_121_1 += r04.StrahMoreBase2013 ?? 0;
                }

                // This step depends on s_110 and s_120 having been computed above. Columns 1 and 2
                // have no s_110 term, so they combine only s_100 and s_120.
                s_130_0 = (s_100_0 ?? 0) + (s_110_0 ?? 0) + (s_120_0 ?? 0);
                s_130_1 = (s_100_1 ?? 0) + (s_120_1 ?? 0);
                s_130_2 = (s_100_2 ?? 0) + (s_120_2 ?? 0);
                s_130_3 = (s_100_3 ?? 0) + (s_110_3 ?? 0) + (s_120_3 ?? 0);
                s_130_4 = (s_100_4 ?? 0) + (s_110_4 ?? 0) + (s_120_4 ?? 0);
                s_130_5 = (s_100_5 ?? 0) + (s_110_5 ?? 0) + (s_120_5 ?? 0);
                #endregion

                #region Расчет на ВзносыОПС
                // s_144 is the sum of rows 141–143 in each column and feeds s_140 below.
                s_144_0 = (s_141_0 ?? 0) + (s_142_0 ?? 0) + (s_143_0 ?? 0);
                s_144_1 = (s_141_1 ?? 0) + (s_142_1 ?? 0) + (s_143_1 ?? 0);
                s_144_2 = (s_141_2 ?? 0) + (s_142_2 ?? 0) + (s_143_2 ?? 0);
                s_144_3 = (s_141_3 ?? 0) + (s_142_3 ?? 0) + (s_143_3 ?? 0);
                s_144_4 = (s_141_4 ?? 0) + (s_142_4 ?? 0) + (s_143_4 ?? 0);
                s_144_5 = (s_141_5 ?? 0) + (s_142_5 ?? 0) + (s_143_5 ?? 0);

                // Only in mode 1 is s_140 rebuilt. In any other mode it keeps its stored value,
                // which s_150 then uses.
                if (Options.inputTypeRSW1 == 1)
                {
                    // In quarter 3 the previous value is ignored and s_140 equals s_144. Otherwise
                    // it adds s_144 to the previous period's s_140, with a missing RSWdataPrev
                    // counting as 0. For example, 500 + 200 = 700.
                    s_140_0 = (CurrentQuarter == 3 ? 0 : RSWdataPrev?.s_140_0 ?? 0) + (s_144_0 ?? 0);
                    s_140_1 = (CurrentQuarter == 3 ? 0 : RSWdataPrev?.s_140_1 ?? 0) + (s_144_1 ?? 0);
                    s_140_2 = (CurrentQuarter == 3 ? 0 : RSWdataPrev?.s_140_2 ?? 0) + (s_144_2 ?? 0);
                    s_140_3 = (CurrentQuarter == 3 ? 0 : RSWdataPrev?.s_140_3 ?? 0) + (s_144_3 ?? 0);
                    s_140_4 = (CurrentQuarter == 3 ? 0 : RSWdataPrev?.s_140_4 ?? 0) + (s_144_4 ?? 0);
                    s_140_5 = (CurrentQuarter == 3 ? 0 : RSWdataPrev?.s_140_5 ?? 0) + (s_144_5 ?? 0);
                }
                
                #endregion

                // s_150 is s_130 minus s_140 per column and can be negative. It must come last
                // because it reads both.
                s_150_0 = (s_130_0 ?? 0) - (s_140_0 ?? 0);
                s_150_1 = (s_130_1 ?? 0) - (s_140_1 ?? 0);
                s_150_2 = (s_130_2 ?? 0) - (s_140_2 ?? 0);
                s_150_3 = (s_130_3 ?? 0) - (s_140_3 ?? 0);
                s_150_4 = (s_130_4 ?? 0) - (s_140_4 ?? 0);
                s_150_5 = (s_130_5 ?? 0) - (s_140_5 ?? 0);
            }
            catch (Exception ex)
            {
                // Logs any exception under the class and method names. Totals assigned before the
                // failure keep their new values, and the rest keep their old ones.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Copies the four identifying fields from RSWdata onto every row of RSW_2_1, RSW_2_4,
        /// RSW_3_4, RSW_4, RSW_5 and RSW_6_1. Rows edited afterwards keep the header's current key
        /// values.
        /// </summary>
        private void changeUniqIdentifier()
        {
            foreach (var r05 in RSW_2_1_List)
            {
                r05.InsurerID = RSWdata.InsurerID;
                r05.CorrectionNum = RSWdata.CorrectionNum;
                r05.Quarter = RSWdata.Quarter;
                r05.Year = RSWdata.Year;
            }

            foreach (var r07 in RSW_2_4_List)
            {
                r07.InsurerID = RSWdata.InsurerID;
                r07.CorrectionNum = RSWdata.CorrectionNum;
                r07.Quarter = RSWdata.Quarter;
                r07.Year = RSWdata.Year;
            }

            foreach (var r09 in RSW_3_4_List)
            {
                r09.InsurerID = RSWdata.InsurerID;
                r09.CorrectionNum = RSWdata.CorrectionNum;
                r09.Quarter = RSWdata.Quarter;
                r09.Year = RSWdata.Year;
            }

            foreach (var r04 in RSW_4_List)
            {
                r04.InsurerID = RSWdata.InsurerID;
                r04.CorrectionNum = RSWdata.CorrectionNum;
                r04.Quarter = RSWdata.Quarter;
                r04.Year = RSWdata.Year;
            }

            foreach (var r05 in RSW_5_List)
            {
                r05.InsurerID = RSWdata.InsurerID;
                r05.CorrectionNum = RSWdata.CorrectionNum;
                r05.Quarter = RSWdata.Quarter;
                r05.Year = RSWdata.Year;
            }


            foreach (var r061 in RSW_6_1_List)
            {
                r061.InsurerID = RSWdata.InsurerID;
                r061.CorrectionNum = RSWdata.CorrectionNum;
                r061.Quarter = RSWdata.Quarter;
                r061.Year = RSWdata.Year;
            }

            // Only rows with a nonzero ID take part in this lookup. Duplicate IDs yield the same
            // entity once, since Contains only filters.
            var section6Ids = RSW_6_1_List.Where(x => x.ID != 0).Select(x => x.ID).ToList();
            // Also updates the entities that db returns for those IDs, so the context's tracked
            // section 6.1 records carry the same key values as the view rows.
            foreach (var r061 in db.FormsRSW2014_1_Razd_6_1.Where(x => section6Ids.Contains(x.ID)))
            {
                r061.InsurerID = RSWdata.InsurerID;
                r061.CorrectionNum = RSWdata.CorrectionNum;
                r061.Quarter = RSWdata.Quarter;
                r061.Year = RSWdata.Year;
            }
        }
    }
}
