/*
 * Stores one numbered row (NumRec) for a person, belonging to a FormsRSW2014_2_1 parent. It holds
 * a name, an InsuranceNumber with a separate ControlNumber, a Year, a DateBegin–DateEnd span, and
 * the amounts SumOPS and SumOMS.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public partial class FormsRSW2014_2_2
    {
        public long ID { get; set; }
        public long FormsRSW2014_2_1D { get; set; }
        public long? NumRec { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string InsuranceNumber { get; set; }
        public byte? ControlNumber { get; set; }
        public short Year { get; set; }
        /// <summary>
        /// DateBegin and DateEnd are independent nullable dates; nothing here orders them or checks
        /// them against Year.
        /// </summary>
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
        public decimal? SumOPS { get; set; }
        public decimal? SumOMS { get; set; }

        /// <summary>
        /// The key name FormsRSW2014_2_1D does not follow the navigation-name-plus-ID pattern, so
        /// this attribute is what binds it to the navigation.
        /// </summary>
        [ForeignKey(nameof(FormsRSW2014_2_1D))]
        public virtual FormsRSW2014_2_1 FormsRSW2014_2_1 { get; set; }
    }
}
