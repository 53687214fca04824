/*
 * Holds one monthly row of a FormsSZV_ISH_2017 form, with an optional SpecOcenkaUslTruda link and
 * a four-by-two grid of nullable amounts.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_ISH_7_2017
    {
        public long ID { get; set; }
        public long FormsSZV_ISH_2017_ID { get; set; }
        public byte? Month { get; set; }
        public long? SpecOcenkaUslTrudaID { get; set; }
        /// <summary>
        /// The amounts s_0_0 to s_3_1 form four rows of two columns. Unset cells stay null, so
        /// readers must treat null as different from zero.
        /// </summary>
        public decimal? s_0_0 { get; set; }
        public decimal? s_0_1 { get; set; }
        public decimal? s_1_0 { get; set; }
        public decimal? s_1_1 { get; set; }
        public decimal? s_2_0 { get; set; }
        public decimal? s_2_1 { get; set; }
        public decimal? s_3_0 { get; set; }
        public decimal? s_3_1 { get; set; }

        public virtual SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }
        [ForeignKey("FormsSZV_ISH_2017_ID")]
        public virtual FormsSZV_ISH_2017 FormsSZV_ISH_2017 { get; set; }
    }
}
