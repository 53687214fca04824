/*
 * Stores one ordered row (NumOrd) pairing an OKWED string and NameOKWED text with two decimal
 * amounts, Income and RateIncome, tagged with Year, Quarter, InsurerID and CorrectionNum.
 */
#nullable disable

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_3_4
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public byte? CorrectionNum { get; set; }
        public long? NumOrd { get; set; }
        public string OKWED { get; set; }
        public string NameOKWED { get; set; }
        public decimal? Income { get; set; }
        public decimal? RateIncome { get; set; }
    }
}
