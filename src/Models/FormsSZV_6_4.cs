/*
 * Holds one form record per staff member, year and quarter, with a grid of nullable decimal
 * amounts and several fee and payment totals. It links to its type, payer category, staff row and
 * StajOsn rows. Unlike FormsSPW2, PlatCategoryID here is a non-nullable long, so every record
 * carries a payer category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_6_4
    {
        public FormsSZV_6_4()
        {
            // The set starts empty so a new record can take StajOsn rows at once.
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public long? InsurerID { get; set; }
        public long StaffID { get; set; }
        public long TypeInfoID { get; set; }
        public long PlatCategoryID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public short? YearKorr { get; set; }
        public byte? QuarterKorr { get; set; }
        public string RegNumKorr { get; set; }
        public byte TypeContract { get; set; }
        public bool? AutoCalc { get; set; }
        /// <summary>
        /// The s_ amounts form four rows of three columns, from s_0_0 to s_3_2. Each one is
        /// nullable, so an unset cell stays null rather than zero, and any sum over them must
        /// handle null.
        /// </summary>
        public decimal? s_0_0 { get; set; }
        public decimal? s_0_1 { get; set; }
        public decimal? s_0_2 { get; set; }
        public decimal? s_1_0 { get; set; }
        public decimal? s_1_1 { get; set; }
        public decimal? s_1_2 { get; set; }
        public decimal? s_2_0 { get; set; }
        public decimal? s_2_1 { get; set; }
        public decimal? s_2_2 { get; set; }
        public decimal? s_3_0 { get; set; }
        public decimal? s_3_1 { get; set; }
        public decimal? s_3_2 { get; set; }
        /// <summary>
        /// The d_ amounts follow the same four rows but have only two columns each.
        /// </summary>
        public decimal? d_0_0 { get; set; }
        public decimal? d_0_1 { get; set; }
        public decimal? d_1_0 { get; set; }
        public decimal? d_1_1 { get; set; }
        public decimal? d_2_0 { get; set; }
        public decimal? d_2_1 { get; set; }
        public decimal? d_3_0 { get; set; }
        public decimal? d_3_1 { get; set; }
        /// <summary>
        /// The totals come in fee and pay pairs for Strah and Nakop, and the _D properties repeat
        /// the same four totals as a separate group.
        /// </summary>
        public decimal? SumFeePFR_Strah { get; set; }
        public decimal? SumPayPFR_Strah { get; set; }
        public decimal? SumFeePFR_Nakop { get; set; }
        public decimal? SumPayPFR_Nakop { get; set; }
        public decimal? SumFeePFR_Strah_D { get; set; }
        public decimal? SumPayPFR_Strah_D { get; set; }
        public decimal? SumFeePFR_Nakop_D { get; set; }
        public decimal? SumPayPFR_Nakop_D { get; set; }
        public DateTime DateFilling { get; set; }
        public byte? DispatchPFR { get; set; }

        public virtual PlatCategory PlatCategory { get; set; }
        public virtual TypeInfo TypeInfo { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
