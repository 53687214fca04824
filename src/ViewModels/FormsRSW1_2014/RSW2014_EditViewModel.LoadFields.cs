/*
 * Copies the stored values from RSWdata onto the same-named s_ members of this edit view model.
 * Each member takes the RSWdata member with the identical name. Most lines are plain assignments.
 * Several groups instead go through a conditional that keeps null as null and otherwise applies an
 * explicit cast to decimal?. Nothing is computed, validated or written back here, so data moves
 * only from RSWdata into the view model.
 */
using PU.Models;
using System.ComponentModel;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class RSW2014_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills every member listed below from RSWdata in one pass and returns nothing. RSWdata
        /// must refer to an object before this runs, because each line dereferences it. Each
        /// right-hand side reads only RSWdata, never a member set earlier in this method, so no
        /// line depends on the result of another.
        /// </summary>
        private void LoadFields()
        {
            // The s_100 group carries six suffixes, 0 through 5, and each is copied across
            // unchanged.
            this.s_100_0 = RSWdata.s_100_0;
            this.s_100_1 = RSWdata.s_100_1;
            this.s_100_2 = RSWdata.s_100_2;
            this.s_100_3 = RSWdata.s_100_3;
            this.s_100_4 = RSWdata.s_100_4;
            this.s_100_5 = RSWdata.s_100_5;
            // The s_110 through s_114 groups copy only suffixes 0, 3, 4 and 5. Members with
            // suffixes 1 and 2 for these groups are not assigned here and keep whatever value they
            // already held.
            this.s_110_0 = RSWdata.s_110_0;
            this.s_110_3 = RSWdata.s_110_3;
            this.s_110_4 = RSWdata.s_110_4;
            this.s_110_5 = RSWdata.s_110_5;
            this.s_111_0 = RSWdata.s_111_0;
            this.s_111_3 = RSWdata.s_111_3;
            this.s_111_4 = RSWdata.s_111_4;
            this.s_111_5 = RSWdata.s_111_5;
            this.s_112_0 = RSWdata.s_112_0;
            this.s_112_3 = RSWdata.s_112_3;
            this.s_112_4 = RSWdata.s_112_4;
            this.s_112_5 = RSWdata.s_112_5;
            this.s_113_0 = RSWdata.s_113_0;
            this.s_113_3 = RSWdata.s_113_3;
            this.s_113_4 = RSWdata.s_113_4;
            this.s_113_5 = RSWdata.s_113_5;
            this.s_114_0 = RSWdata.s_114_0;
            this.s_114_3 = RSWdata.s_114_3;
            this.s_114_4 = RSWdata.s_114_4;
            this.s_114_5 = RSWdata.s_114_5;
            this.s_120_0 = RSWdata.s_120_0;
            this.s_120_1 = RSWdata.s_120_1;
            this.s_120_2 = RSWdata.s_120_2;
            this.s_120_3 = RSWdata.s_120_3;
            this.s_120_4 = RSWdata.s_120_4;
            this.s_120_5 = RSWdata.s_120_5;
            // The s_121 group copies only suffixes 0 and 1, unlike the six-suffix groups around
            // it.
            this.s_121_0 = RSWdata.s_121_0;
            this.s_121_1 = RSWdata.s_121_1;
            this.s_130_0 = RSWdata.s_130_0;
            this.s_130_1 = RSWdata.s_130_1;
            this.s_130_2 = RSWdata.s_130_2;
            this.s_130_3 = RSWdata.s_130_3;
            this.s_130_4 = RSWdata.s_130_4;
            this.s_130_5 = RSWdata.s_130_5;
            // The s_140 through s_144 groups each copy the full set of six suffixes with direct
            // assignments.
            this.s_140_0 = RSWdata.s_140_0;
            this.s_140_1 = RSWdata.s_140_1;
            this.s_140_2 = RSWdata.s_140_2;
            this.s_140_3 = RSWdata.s_140_3;
            this.s_140_4 = RSWdata.s_140_4;
            this.s_140_5 = RSWdata.s_140_5;
            this.s_141_0 = RSWdata.s_141_0;
            this.s_141_1 = RSWdata.s_141_1;
            this.s_141_2 = RSWdata.s_141_2;
            this.s_141_3 = RSWdata.s_141_3;
            this.s_141_4 = RSWdata.s_141_4;
            this.s_141_5 = RSWdata.s_141_5;
            this.s_142_0 = RSWdata.s_142_0;
            this.s_142_1 = RSWdata.s_142_1;
            this.s_142_2 = RSWdata.s_142_2;
            this.s_142_3 = RSWdata.s_142_3;
            this.s_142_4 = RSWdata.s_142_4;
            this.s_142_5 = RSWdata.s_142_5;
            this.s_143_0 = RSWdata.s_143_0;
            this.s_143_1 = RSWdata.s_143_1;
            this.s_143_2 = RSWdata.s_143_2;
            this.s_143_3 = RSWdata.s_143_3;
            this.s_143_4 = RSWdata.s_143_4;
            this.s_143_5 = RSWdata.s_143_5;
            this.s_144_0 = RSWdata.s_144_0;
            this.s_144_1 = RSWdata.s_144_1;
            this.s_144_2 = RSWdata.s_144_2;
            this.s_144_3 = RSWdata.s_144_3;
            this.s_144_4 = RSWdata.s_144_4;
            this.s_144_5 = RSWdata.s_144_5;
            this.s_150_0 = RSWdata.s_150_0;
            this.s_150_1 = RSWdata.s_150_1;
            this.s_150_2 = RSWdata.s_150_2;
            this.s_150_3 = RSWdata.s_150_3;
            this.s_150_4 = RSWdata.s_150_4;
            this.s_150_5 = RSWdata.s_150_5;
            // From s_220 onward, most groups use four suffixes, 0 through 3, instead of six.
            this.s_220_0 = RSWdata.s_220_0;
            this.s_220_1 = RSWdata.s_220_1;
            this.s_220_2 = RSWdata.s_220_2;
            this.s_220_3 = RSWdata.s_220_3;
            this.s_221_0 = RSWdata.s_221_0;
            this.s_221_1 = RSWdata.s_221_1;
            this.s_221_2 = RSWdata.s_221_2;
            this.s_221_3 = RSWdata.s_221_3;
            this.s_223_0 = RSWdata.s_223_0;
            this.s_223_1 = RSWdata.s_223_1;
            this.s_223_2 = RSWdata.s_223_2;
            this.s_223_3 = RSWdata.s_223_3;
            this.s_224_0 = RSWdata.s_224_0;
            this.s_224_1 = RSWdata.s_224_1;
            this.s_224_2 = RSWdata.s_224_2;
            this.s_224_3 = RSWdata.s_224_3;
            // The s_225 values go through a conditional rather than a direct assignment. A null
            // source stays null. A non-null source is cast explicitly to decimal? before it is
            // stored. For example, a source of null gives null, while a present source value gives
            // the same number as a decimal?.
            this.s_225_0 = RSWdata.s_225_0 == null ? null : (decimal?)RSWdata.s_225_0;
            this.s_225_1 = RSWdata.s_225_1 == null ? null : (decimal?)RSWdata.s_225_1;
            this.s_225_2 = RSWdata.s_225_2 == null ? null : (decimal?)RSWdata.s_225_2;
            this.s_225_3 = RSWdata.s_225_3 == null ? null : (decimal?)RSWdata.s_225_3;
            // These groups return to direct assignment, matching the copies above s_225.
            this.s_230_0 = RSWdata.s_230_0;
            this.s_230_1 = RSWdata.s_230_1;
            this.s_230_2 = RSWdata.s_230_2;
            this.s_230_3 = RSWdata.s_230_3;
            this.s_231_0 = RSWdata.s_231_0;
            this.s_231_1 = RSWdata.s_231_1;
            this.s_231_2 = RSWdata.s_231_2;
            this.s_231_3 = RSWdata.s_231_3;
            this.s_233_0 = RSWdata.s_233_0;
            this.s_233_1 = RSWdata.s_233_1;
            this.s_233_2 = RSWdata.s_233_2;
            this.s_233_3 = RSWdata.s_233_3;
            this.s_234_0 = RSWdata.s_234_0;
            this.s_234_1 = RSWdata.s_234_1;
            this.s_234_2 = RSWdata.s_234_2;
            this.s_234_3 = RSWdata.s_234_3;
            // The s_235 group uses the same null-preserving cast as s_225. Its null and non-null
            // cases behave the same way.
            this.s_235_0 = RSWdata.s_235_0 == null ? null : (decimal?)RSWdata.s_235_0;
            this.s_235_1 = RSWdata.s_235_1 == null ? null : (decimal?)RSWdata.s_235_1;
            this.s_235_2 = RSWdata.s_235_2 == null ? null : (decimal?)RSWdata.s_235_2;
            this.s_235_3 = RSWdata.s_235_3 == null ? null : (decimal?)RSWdata.s_235_3;
            // The s_321, s_322, s_331 and s_332 groups all take the null-preserving decimal? cast
            // on each of their four suffixes.
            this.s_321_0 = RSWdata.s_321_0 == null ? null : (decimal?)RSWdata.s_321_0;
            this.s_321_1 = RSWdata.s_321_1 == null ? null : (decimal?)RSWdata.s_321_1;
            this.s_321_2 = RSWdata.s_321_2 == null ? null : (decimal?)RSWdata.s_321_2;
            this.s_321_3 = RSWdata.s_321_3 == null ? null : (decimal?)RSWdata.s_321_3;
            this.s_322_0 = RSWdata.s_322_0 == null ? null : (decimal?)RSWdata.s_322_0;
            this.s_322_1 = RSWdata.s_322_1 == null ? null : (decimal?)RSWdata.s_322_1;
            this.s_322_2 = RSWdata.s_322_2 == null ? null : (decimal?)RSWdata.s_322_2;
            this.s_322_3 = RSWdata.s_322_3 == null ? null : (decimal?)RSWdata.s_322_3;
            this.s_331_0 = RSWdata.s_331_0 == null ? null : (decimal?)RSWdata.s_331_0;
            this.s_331_1 = RSWdata.s_331_1 == null ? null : (decimal?)RSWdata.s_331_1;
            this.s_331_2 = RSWdata.s_331_2 == null ? null : (decimal?)RSWdata.s_331_2;
            this.s_331_3 = RSWdata.s_331_3 == null ? null : (decimal?)RSWdata.s_331_3;
            this.s_332_0 = RSWdata.s_332_0 == null ? null : (decimal?)RSWdata.s_332_0;
            this.s_332_1 = RSWdata.s_332_1 == null ? null : (decimal?)RSWdata.s_332_1;
            this.s_332_2 = RSWdata.s_332_2 == null ? null : (decimal?)RSWdata.s_332_2;
            this.s_332_3 = RSWdata.s_332_3 == null ? null : (decimal?)RSWdata.s_332_3;
            // The s_334 and s_335 groups go back to plain assignment across four suffixes.
            this.s_334_0 = RSWdata.s_334_0;
            this.s_334_1 = RSWdata.s_334_1;
            this.s_334_2 = RSWdata.s_334_2;
            this.s_334_3 = RSWdata.s_334_3;
            this.s_335_0 = RSWdata.s_335_0;
            this.s_335_1 = RSWdata.s_335_1;
            this.s_335_2 = RSWdata.s_335_2;
            this.s_335_3 = RSWdata.s_335_3;
            // From s_341 on, most groups carry only suffixes 0 and 1.
            this.s_341_0 = RSWdata.s_341_0;
            this.s_341_1 = RSWdata.s_341_1;
            this.s_342_0 = RSWdata.s_342_0;
            this.s_342_1 = RSWdata.s_342_1;
            // Only the s_344 pair, among the two-suffix groups, uses the null-preserving decimal?
            // cast. The neighbouring pairs are copied directly.
            this.s_344_0 = RSWdata.s_344_0 == null ? null : (decimal?)RSWdata.s_344_0;
            this.s_344_1 = RSWdata.s_344_1 == null ? null : (decimal?)RSWdata.s_344_1;
            this.s_345_0 = RSWdata.s_345_0;
            this.s_345_1 = RSWdata.s_345_1;
            this.s_351_0 = RSWdata.s_351_0;
            this.s_351_1 = RSWdata.s_351_1;
            // The s_361 and s_362 groups each have a single suffix, 0. Each is copied directly.
            this.s_361_0 = RSWdata.s_361_0;
            this.s_362_0 = RSWdata.s_362_0;
            this.s_371_0 = RSWdata.s_371_0;
            this.s_371_1 = RSWdata.s_371_1;
            this.s_372_0 = RSWdata.s_372_0;
            this.s_372_1 = RSWdata.s_372_1;
            this.s_373_0 = RSWdata.s_373_0;
            this.s_373_1 = RSWdata.s_373_1;
            this.s_374_0 = RSWdata.s_374_0;
            this.s_374_1 = RSWdata.s_374_1;
            // The s_501 members take two numeric suffixes. The first suffix is 0 or 1 and the
            // second runs from 0 to 3, giving eight direct copies in total.
            this.s_501_0_0 = RSWdata.s_501_0_0;
            this.s_501_0_1 = RSWdata.s_501_0_1;
            this.s_501_0_2 = RSWdata.s_501_0_2;
            this.s_501_0_3 = RSWdata.s_501_0_3;
            this.s_501_1_0 = RSWdata.s_501_1_0;
            this.s_501_1_1 = RSWdata.s_501_1_1;
            this.s_501_1_2 = RSWdata.s_501_1_2;
            this.s_501_1_3 = RSWdata.s_501_1_3;
            // The s_122 and s_123 groups are copied after s_501 rather than beside s_121. Since
            // every line here only reads RSWdata, that placement does not change any value
            // produced within this method.
            this.s_122_0 = RSWdata.s_122_0;
            this.s_122_1 = RSWdata.s_122_1;
            this.s_122_2 = RSWdata.s_122_2;
            this.s_122_3 = RSWdata.s_122_3;
            this.s_122_4 = RSWdata.s_122_4;
            this.s_122_5 = RSWdata.s_122_5;
            // The s_123 group copies only suffixes 0 and 1. With this line the method finishes;
            // nothing follows the last assignment.
            this.s_123_0 = RSWdata.s_123_0;
            this.s_123_1 = RSWdata.s_123_1;
        }
    }
}
