/*
 * Holds one header record for an Insurer and Year that owns two collections of per-person rows,
 * FormsRSW2014_2_1 children of types FormsRSW2014_2_2 and FormsRSW2014_2_3, which point back
 * through FormsRSW2014_2_1D. Alongside, it carries the Confirm* fields: a person's name or an
 * organisation name, and a document's type, name, series, number, issuer and dates. It also holds
 * six rows of decimal figures, s_100 to s_150, each with columns 0 to 3. The constructor starts
 * both collections as empty sets, so children can be added to a new instance at once.
 */
#nullable disable
using System;
using System.Collections.Generic;

namespace PU.Models
{
    public partial class FormsRSW2014_2_1
    {
        public FormsRSW2014_2_1()
        {
            // These sets compare by reference unless the entity types override Equals. Adding the
            // same instance twice keeps one copy, while two separate objects with equal values are
            // both kept.
            FormsRSW2014_2_2 = new HashSet<FormsRSW2014_2_2>();
            FormsRSW2014_2_3 = new HashSet<FormsRSW2014_2_3>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public bool? AutoCalc { get; set; }
        public short Year { get; set; }
        /// <summary>
        /// CorrectionNum and the other byte fields here are non-nullable, so an unset value reads
        /// as 0, unlike the byte? CorrectionNum in the Razd records.
        /// </summary>
        public byte CorrectionNum { get; set; }
        public byte WorkStop { get; set; }
        public long? CountEmployers { get; set; }
        public byte? CountConfirmDoc { get; set; }
        public byte ConfirmType { get; set; }
        public string ConfirmLastName { get; set; }
        public string ConfirmFirstName { get; set; }
        public string ConfirmMiddleName { get; set; }
        public string ConfirmOrgName { get; set; }
        public long? ConfirmDocType_ID { get; set; }
        public string ConfirmDocName { get; set; }
        public string ConfirmDocSerLat { get; set; }
        /// <summary>
        /// Stored as a number, so leading zeros are lost: a document number entered as 00123 comes
        /// back as 123.
        /// </summary>
        public long? ConfirmDocNum { get; set; }
        public DateTime? ConfirmDocDate { get; set; }
        public string ConfirmDocKemVyd { get; set; }
        public DateTime? ConfirmDocDateBegin { get; set; }
        public DateTime? ConfirmDocDateEnd { get; set; }
        public DateTime? DateUnderwrite { get; set; }
        public decimal? s_100_0 { get; set; }
        public decimal? s_100_1 { get; set; }
        public decimal? s_100_2 { get; set; }
        public decimal? s_100_3 { get; set; }
        public decimal? s_110_0 { get; set; }
        public decimal? s_110_1 { get; set; }
        public decimal? s_110_2 { get; set; }
        public decimal? s_110_3 { get; set; }
        public decimal? s_120_0 { get; set; }
        public decimal? s_120_1 { get; set; }
        public decimal? s_120_2 { get; set; }
        public decimal? s_120_3 { get; set; }
        public decimal? s_130_0 { get; set; }
        public decimal? s_130_1 { get; set; }
        public decimal? s_130_2 { get; set; }
        public decimal? s_130_3 { get; set; }
        public decimal? s_140_0 { get; set; }
        public decimal? s_140_1 { get; set; }
        public decimal? s_140_2 { get; set; }
        public decimal? s_140_3 { get; set; }
        public decimal? s_150_0 { get; set; }
        public decimal? s_150_1 { get; set; }
        public decimal? s_150_2 { get; set; }
        public decimal? s_150_3 { get; set; }

        /// <summary>
        /// InsurerID is non-nullable, so every header must refer to an Insurer.
        /// </summary>
        public virtual Insurer Insurer { get; set; }
        public virtual ICollection<FormsRSW2014_2_2> FormsRSW2014_2_2 { get; set; }
        public virtual ICollection<FormsRSW2014_2_3> FormsRSW2014_2_3 { get; set; }
    }
}
