/*
 * Stores one numbered row (NumRec) for a person, belonging to a FormsRSW2014_2_1 parent. It holds
 * a CodeBase, a name, an InsuranceNumber with a separate ControlNumber, a Year, a
 * DateBegin–DateEnd span, and four amounts suffixed _D.
 */
using System.ComponentModel.DataAnnotations.Schema;
#nullable disable
using System;

namespace PU.Models
{
    public partial class FormsRSW2014_2_3
    {
        public long ID { get; set; }
        public long FormsRSW2014_2_1D { get; set; }
        public long? NumRec { get; set; }
        public byte? CodeBase { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string InsuranceNumber { get; set; }
        public byte? ControlNumber { get; set; }
        public short Year { get; set; }
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
        public decimal? SumOPS_D { get; set; }
        public decimal? SumStrah_D { get; set; }
        public decimal? SumNakop_D { get; set; }
        /// <summary>
        /// The four _D amounts are independent nullable decimals; none is computed from the others.
        /// </summary>
        public decimal? SumOMS_D { get; set; }

        /// <summary>
        /// As in FormsRSW2014_2_2, the key is named FormsRSW2014_2_1D, so this attribute is needed
        /// to link it to FormsRSW2014_2_1.
        /// </summary>
        [ForeignKey(nameof(FormsRSW2014_2_1D))]
        public virtual FormsRSW2014_2_1 FormsRSW2014_2_1 { get; set; }
    }
}
