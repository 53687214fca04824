/*
 * Stores one numbered row (NumRec) tagged with Year, Quarter, InsurerID and CorrectionNum. It
 * holds Col_2_QuarterKorr (byte?) and Col_3_YearKorr (long?), three decimal columns, a long column
 * and a text column.
 */
#nullable disable

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_2_5_2
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public byte? CorrectionNum { get; set; }
        public long? NumRec { get; set; }
        public byte? Col_2_QuarterKorr { get; set; }
        /// <summary>
        /// This is long? while Year is short, so copying it into a Year needs a cast that can
        /// overflow for values outside the short range.
        /// </summary>
        public long? Col_3_YearKorr { get; set; }
        public decimal? Col_4 { get; set; }
        public decimal? Col_5 { get; set; }
        public decimal? Col_6 { get; set; }
        public long? Col_7 { get; set; }
        public string Col_8 { get; set; }
    }
}
