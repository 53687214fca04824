/*
 * Stores one fee amount, SumFee, with a CodeBase and an optional Year and Month, under a required
 * FormsRW3_2015 parent linked through FormsRW3_2015_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;
#nullable disable

namespace PU.Models
{
    public partial class FormsRW3_2015_Razd_3
    {
        public long ID { get; set; }
        public long FormsRW3_2015_ID { get; set; }
        public byte? CodeBase { get; set; }
        public short? Year { get; set; }
        public byte? Month { get; set; }
        public decimal? SumFee { get; set; }

        [ForeignKey(nameof(FormsRW3_2015_ID))]
        public virtual FormsRW3_2015 FormsRW3_2015 { get; set; }
    }
}
