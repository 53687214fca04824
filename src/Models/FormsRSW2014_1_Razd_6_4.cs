/*
 * Stores a four-by-four grid of nullable decimals, s_0_0 to s_3_3, for one PlatCategory, and
 * optionally links it to a FormsRSW2014_1_Razd_6_1 record through a nullable key.
 */
#nullable disable
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_6_4
    {
        public long ID { get; set; }
        /// <summary>
        /// This is a non-nullable long, so a new instance points at category 0 until it is
        /// assigned.
        /// </summary>
        public long PlatCategoryID { get; set; }
        public decimal? s_0_0 { get; set; }
        public decimal? s_0_1 { get; set; }
        public decimal? s_0_2 { get; set; }
        public decimal? s_0_3 { get; set; }
        public decimal? s_1_0 { get; set; }
        public decimal? s_1_1 { get; set; }
        public decimal? s_1_2 { get; set; }
        public decimal? s_1_3 { get; set; }
        public decimal? s_2_0 { get; set; }
        public decimal? s_2_1 { get; set; }
        public decimal? s_2_2 { get; set; }
        public decimal? s_2_3 { get; set; }
        public decimal? s_3_0 { get; set; }
        public decimal? s_3_1 { get; set; }
        public decimal? s_3_2 { get; set; }
        public decimal? s_3_3 { get; set; }
        /// <summary>
        /// Nullable, so a row can exist with no parent record, in which case the navigation below
        /// has nothing to load.
        /// </summary>
        public long? FormsRSW2014_1_Razd_6_1_ID { get; set; }

        /// <summary>
        /// nameof keeps the attribute tied to the key property if it is renamed, where a string
        /// literal would go stale without a compile error.
        /// </summary>
        [ForeignKey(nameof(FormsRSW2014_1_Razd_6_1_ID))]
        public virtual FormsRSW2014_1_Razd_6_1 FormsRSW2014_1_Razd_6_1 { get; set; }
        public virtual PlatCategory PlatCategory { get; set; }
    }
}
