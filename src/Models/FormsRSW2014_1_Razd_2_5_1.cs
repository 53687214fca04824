/*
 * Stores one numbered row (NumRec) of a listing: two decimal columns, one whole-number column and
 * one text column, tagged with Year, Quarter, InsurerID and CorrectionNum.
 */
#nullable disable

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_2_5_1
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public byte? CorrectionNum { get; set; }
        public long? NumRec { get; set; }
        public decimal? Col_2 { get; set; }
        public decimal? Col_3 { get; set; }
        public long? Col_4 { get; set; }
        public string Col_5 { get; set; }
    }
}
