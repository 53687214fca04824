/*
 * Holds one monthly row of amounts under a FormsSZV_KORR_2017 form, joined by
 * FormsSZV_KORR_2017_ID through the ForeignKey attribute on the parent link.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_KORR_4_2017
    {
        public long ID { get; set; }
        public long FormsSZV_KORR_2017_ID { get; set; }
        public byte? Month { get; set; }
        /// <summary>
        /// Every amount here is nullable, including the base figures and the Before2001 and
        /// After2001 fees, so a missing value stays null and any total over these rows must skip or
        /// coalesce nulls.
        /// </summary>
        public decimal? SumFeePFR { get; set; }
        public decimal? BaseALL { get; set; }
        public decimal? BaseGPD { get; set; }
        public decimal? SumPrevBaseALL { get; set; }
        public decimal? SumPrevBaseGPD { get; set; }
        public decimal? SumFeeBefore2001Insurer { get; set; }
        public decimal? SumFeeBefore2001Staff { get; set; }
        public decimal? SumFeeAfter2001STRAH { get; set; }
        public decimal? SumFeeAfter2001NAKOP { get; set; }
        public decimal? SumPaySTRAH { get; set; }
        public decimal? SumPayNAKOP { get; set; }
        public decimal? SumFeeTarSV { get; set; }

        [ForeignKey("FormsSZV_KORR_2017_ID")]
        public virtual FormsSZV_KORR_2017 FormsSZV_KORR_2017 { get; set; }
    }
}
