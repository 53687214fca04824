/*
 * Section 5 row of a correction record: an optional Month, an optional SpecOcenkaUslTruda link,
 * and the two nullable sums s_0 and s_1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// СЗВ-КОРР (2017), раздел 5: взносы по дополнительному тарифу за месяц.
    /// </summary>
    public class FormsSZV_KORR_5_2017
    {
        public long ID { get; set; }
        public long FormsSZV_KORR_2017_ID { get; set; }
        public byte? Month { get; set; }
        public long? SpecOcenkaUslTrudaID { get; set; }
        public decimal? s_0 { get; set; }
        public decimal? s_1 { get; set; }

        /// <summary>
        /// The attribute binds this navigation to FormsSZV_KORR_2017_ID, the parent record's key.
        /// </summary>
        [ForeignKey("FormsSZV_KORR_2017_ID")]
        public virtual FormsSZV_KORR_2017 FormsSZV_KORR_2017 { get; set; }
        public virtual SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }
    }
}
