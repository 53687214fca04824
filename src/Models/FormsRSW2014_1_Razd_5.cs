/*
 * Stores one ordered row (NumOrd) naming a person by LastName, FirstName and MiddleName, with two
 * number-and-date pairs and the amounts SumPay and SumPay_0 to SumPay_2, tagged with Year,
 * Quarter, InsurerID and CorrectionNum.
 */
#nullable disable
using System;

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_5
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public byte? CorrectionNum { get; set; }
        public long? NumOrd { get; set; }
        public string Insurance { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string NumSpravka { get; set; }
        public DateTime? DateSpravka { get; set; }
        public string NumSpravka1 { get; set; }
        public DateTime? DateSpravka1 { get; set; }
        /// <summary>
        /// No property derives SumPay from SumPay_0 to SumPay_2; each of the four is set on its
        /// own.
        /// </summary>
        public decimal? SumPay { get; set; }
        public decimal? SumPay_0 { get; set; }
        public decimal? SumPay_1 { get; set; }
        public decimal? SumPay_2 { get; set; }
    }
}
