/*
 * Stores one ordered row (NumOrd) with two byte codes, a period split into YearPer and MonthPer,
 * and nine decimal amounts, tagged with Year, Quarter, InsurerID and CorrectionNum.
 */
#nullable disable

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_4
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public byte? CorrectionNum { get; set; }
        public long? NumOrd { get; set; }
        public byte? Base { get; set; }
        public byte? CodeBase { get; set; }
        /// <summary>
        /// YearPer and MonthPer are separate nullable fields, so a month can be stored without a
        /// year, and nothing here limits MonthPer to 1–12.
        /// </summary>
        public short? YearPer { get; set; }
        public byte? MonthPer { get; set; }
        public decimal? Strah2014 { get; set; }
        public decimal? StrahMoreBase2014 { get; set; }
        public decimal? Strah2013 { get; set; }
        public decimal? StrahMoreBase2013 { get; set; }
        public decimal? Nakop2013 { get; set; }
        public decimal? Dop1 { get; set; }
        public decimal? Dop2 { get; set; }
        public decimal? Dop21 { get; set; }
        public decimal? OMS { get; set; }
    }
}
