/*
 * Additional contributions for one earlier period, attached to a section 6 record; each sum and
 * the period itself may be null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// РСВ-1 (2014), подраздел 6.6: доначисленные взносы за прошлые отчётные периоды.
    /// </summary>
    public class FormsRSW2014_1_Razd_6_6
    {
        public long ID { get; set; }
        public long FormsRSW2014_1_Razd_6_1_ID { get; set; }
        public short? AccountPeriodYear { get; set; }
        public byte? AccountPeriodQuarter { get; set; }
        public decimal? SumFeePFR_D { get; set; }
        public decimal? SumFeePFR_StrahD { get; set; }
        public decimal? SumFeePFR_NakopD { get; set; }

        /// <summary>
        /// nameof keeps this foreign key name in step with the ID property if it is renamed, unlike
        /// the string form used in the other models.
        /// </summary>
        [ForeignKey(nameof(FormsRSW2014_1_Razd_6_1_ID))]
        public virtual FormsRSW2014_1_Razd_6_1 FormsRSW2014_1_Razd_6_1 { get; set; }
    }
}
