/*
 * Quarterly SZV-6 record of one staff member, linked to Staff, PlatCategory and TypeInfo. It
 * carries year totals split into страховая and накопительная parts and holds twenty-four month
 * cells named s_M_K. The constructor starts the StajOsn collection empty so those rows can be
 * added before the record is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// СЗВ-6-1 / СЗВ-6-2 (2010-2013): one staff member per quarter. The month cells s_M_K (M = 1..12,
    /// K = 0 страховая, 1 накопительная) are reached by name through reflection.
    /// </summary>
    public class FormsSZV_6
    {
        public FormsSZV_6()
        {
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public long StaffID { get; set; }
        public long PlatCategoryID { get; set; }
        public long TypeInfoID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public short? YearKorr { get; set; }
        public byte? QuarterKorr { get; set; }
        public DateTime DateFilling { get; set; }
        /// <summary>
        /// AutoCalc is three-state: null is distinct from false.
        /// </summary>
        public bool? AutoCalc { get; set; }
        public decimal? SUMTAXYEAR { get; set; }
        /// <summary>
        /// The payment sums come in _Strah and _Nakop pairs, with a _D pair alongside; all are
        /// nullable, so a missing amount stays distinct from zero.
        /// </summary>
        public decimal? SumFeePFR_Strah { get; set; }
        public decimal? SumFeePFR_Nakop { get; set; }
        public decimal? SumFeePFR_Strah_D { get; set; }
        public decimal? SumFeePFR_Nakop_D { get; set; }
        public decimal? SumPayPFR_Strah { get; set; }
        public decimal? SumPayPFR_Nakop { get; set; }
        /// <summary>
        /// Following the name pattern, the накопительная part of month 3 is s_3_1 and the страховая
        /// part of month 12 is s_12_0; every cell is nullable, so an empty month differs from zero.
        /// </summary>
        public decimal? s_1_0 { get; set; }
        public decimal? s_1_1 { get; set; }
        public decimal? s_2_0 { get; set; }
        public decimal? s_2_1 { get; set; }
        public decimal? s_3_0 { get; set; }
        public decimal? s_3_1 { get; set; }
        public decimal? s_4_0 { get; set; }
        public decimal? s_4_1 { get; set; }
        public decimal? s_5_0 { get; set; }
        public decimal? s_5_1 { get; set; }
        public decimal? s_6_0 { get; set; }
        public decimal? s_6_1 { get; set; }
        public decimal? s_7_0 { get; set; }
        public decimal? s_7_1 { get; set; }
        public decimal? s_8_0 { get; set; }
        public decimal? s_8_1 { get; set; }
        public decimal? s_9_0 { get; set; }
        public decimal? s_9_1 { get; set; }
        public decimal? s_10_0 { get; set; }
        public decimal? s_10_1 { get; set; }
        public decimal? s_11_0 { get; set; }
        public decimal? s_11_1 { get; set; }
        public decimal? s_12_0 { get; set; }
        public decimal? s_12_1 { get; set; }

        public virtual Staff Staff { get; set; }
        public virtual PlatCategory PlatCategory { get; set; }
        public virtual TypeInfo TypeInfo { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
