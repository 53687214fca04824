/*
 * Stores a four-by-two grid of nullable decimals, s_0_0 to s_3_1, for an optional
 * SpecOcenkaUslTruda, under a required FormsRSW2014_1_Razd_6_1 parent.
 */
using System.ComponentModel.DataAnnotations.Schema;
#nullable disable

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_6_7
    {
        public long ID { get; set; }
        public long? SpecOcenkaUslTrudaID { get; set; }
        public decimal? s_0_0 { get; set; }
        public decimal? s_0_1 { get; set; }
        public decimal? s_1_0 { get; set; }
        public decimal? s_1_1 { get; set; }
        public decimal? s_2_0 { get; set; }
        public decimal? s_2_1 { get; set; }
        public decimal? s_3_0 { get; set; }
        public decimal? s_3_1 { get; set; }
        /// <summary>
        /// Non-nullable, unlike the same key in FormsRSW2014_1_Razd_6_4, so every row here must
        /// name a parent record.
        /// </summary>
        public long FormsRSW2014_1_Razd_6_1_ID { get; set; }

        [ForeignKey(nameof(FormsRSW2014_1_Razd_6_1_ID))]
        public virtual FormsRSW2014_1_Razd_6_1 FormsRSW2014_1_Razd_6_1 { get; set; }
        public virtual SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }
    }
}
