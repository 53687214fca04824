/*
 * Holds one monthly row of a FormsSZV_ISH_2017 form, with a payer category and nullable fee and
 * base amounts.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_ISH_4_2017
    {
        public long ID { get; set; }
        public long FormsSZV_ISH_2017_ID { get; set; }
        /// <summary>
        /// Month is nullable, so a row may carry no month, but PlatCategoryID is not, so each row
        /// always has a category.
        /// </summary>
        public byte? Month { get; set; }
        public long PlatCategoryID { get; set; }
        public decimal? SumFeePFR { get; set; }
        public decimal? BaseALL { get; set; }
        public decimal? BaseGPD { get; set; }
        public decimal? SumPrevBaseALL { get; set; }
        public decimal? SumPrevBaseGPD { get; set; }

        public virtual PlatCategory PlatCategory { get; set; }
        [ForeignKey("FormsSZV_ISH_2017_ID")]
        public virtual FormsSZV_ISH_2017 FormsSZV_ISH_2017 { get; set; }
    }
}
