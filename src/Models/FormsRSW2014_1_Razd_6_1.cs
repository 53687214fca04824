/*
 * One insured person's RSW-1 record for an insurer, staff member, year and quarter, with a
 * TypeInfo link. It also owns three child collections (6.4, 6.6 and StajOsn), which the
 * constructor starts empty so children can be attached before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// РСВ-1 (2014), раздел 6: сведения о застрахованном лице (подразделы 6.1-6.3).
    /// </summary>
    public class FormsRSW2014_1_Razd_6_1
    {
        public FormsRSW2014_1_Razd_6_1()
        {
            FormsRSW2014_1_Razd_6_4 = new HashSet<FormsRSW2014_1_Razd_6_4>();
            FormsRSW2014_1_Razd_6_6 = new HashSet<FormsRSW2014_1_Razd_6_6>();
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public long StaffID { get; set; }
        public long TypeInfoID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        /// <summary>
        /// The corrected period is optional: YearKorr and QuarterKorr may each be null, while Year
        /// and Quarter always hold a value.
        /// </summary>
        public short? YearKorr { get; set; }
        public byte? QuarterKorr { get; set; }
        /// <summary>
        /// CorrectionNum is a byte, so it ranges from 0 to 255.
        /// </summary>
        public byte CorrectionNum { get; set; }
        public DateTime DateFilling { get; set; }
        public string RegNumKorr { get; set; }
        public decimal? SumFeePFR { get; set; }

        public virtual Staff Staff { get; set; }
        public virtual TypeInfo TypeInfo { get; set; }
        public virtual ICollection<FormsRSW2014_1_Razd_6_4> FormsRSW2014_1_Razd_6_4 { get; set; }
        public virtual ICollection<FormsRSW2014_1_Razd_6_6> FormsRSW2014_1_Razd_6_6 { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
