/*
 * Holds one header record for an Insurer, Year and Quarter that owns a collection of
 * FormsRW3_2015_Razd_3 rows, which point back through FormsRW3_2015_ID. It carries the same
 * Confirm* fields as FormsRSW2014_2_1, plus a CodeTar byte. Its figures are uneven: rows s_100 to
 * s_150 have only column 0, while rows s_200 to s_230 have columns 0 to 3. The constructor starts
 * the child collection as an empty set, so rows can be added to a new instance without first
 * assigning it.
 */
#nullable disable
using System;
using System.Collections.Generic;

namespace PU.Models
{
    public partial class FormsRW3_2015
    {
        public FormsRW3_2015()
        {
            FormsRW3_2015_Razd_3 = new HashSet<FormsRW3_2015_Razd_3>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public bool? AutoCalc { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public byte CorrectionNum { get; set; }
        public byte WorkStop { get; set; }
        /// <summary>
        /// CodeTar is a non-nullable byte, so a new instance holds 0 here until it is set.
        /// </summary>
        public byte CodeTar { get; set; }
        public byte? CountConfirmDoc { get; set; }
        public byte ConfirmType { get; set; }
        public string ConfirmLastName { get; set; }
        public string ConfirmFirstName { get; set; }
        public string ConfirmMiddleName { get; set; }
        public string ConfirmOrgName { get; set; }
        public long? ConfirmDocType_ID { get; set; }
        public string ConfirmDocName { get; set; }
        public string ConfirmDocSerLat { get; set; }
        public long? ConfirmDocNum { get; set; }
        public DateTime? ConfirmDocDate { get; set; }
        public string ConfirmDocKemVyd { get; set; }
        public DateTime? ConfirmDocDateBegin { get; set; }
        public DateTime? ConfirmDocDateEnd { get; set; }
        public DateTime? DateUnderwrite { get; set; }
        /// <summary>
        /// Rows 100 to 150 exist only with suffix _0, so no s_100_1 or similar is available for
        /// these rows.
        /// </summary>
        public decimal? s_100_0 { get; set; }
        public decimal? s_110_0 { get; set; }
        public decimal? s_111_0 { get; set; }
        public decimal? s_112_0 { get; set; }
        public decimal? s_113_0 { get; set; }
        public decimal? s_114_0 { get; set; }
        public decimal? s_120_0 { get; set; }
        public decimal? s_130_0 { get; set; }
        public decimal? s_140_0 { get; set; }
        public decimal? s_141_0 { get; set; }
        public decimal? s_142_0 { get; set; }
        public decimal? s_143_0 { get; set; }
        public decimal? s_144_0 { get; set; }
        public decimal? s_150_0 { get; set; }
        public decimal? s_200_0 { get; set; }
        public decimal? s_200_1 { get; set; }
        public decimal? s_200_2 { get; set; }
        public decimal? s_200_3 { get; set; }
        public decimal? s_210_0 { get; set; }
        public decimal? s_210_1 { get; set; }
        public decimal? s_210_2 { get; set; }
        public decimal? s_210_3 { get; set; }
        public decimal? s_220_0 { get; set; }
        public decimal? s_220_1 { get; set; }
        public decimal? s_220_2 { get; set; }
        public decimal? s_220_3 { get; set; }
        /// <summary>
        /// Unlike the decimal rows above, s_230 is typed long?, so a fractional value cannot be
        /// stored here without an explicit, truncating cast.
        /// </summary>
        public long? s_230_0 { get; set; }
        public long? s_230_1 { get; set; }
        public long? s_230_2 { get; set; }
        public long? s_230_3 { get; set; }

        /// <summary>
        /// InsurerID is non-nullable, so each record must refer to an Insurer.
        /// </summary>
        public virtual Insurer Insurer { get; set; }
        public virtual ICollection<FormsRW3_2015_Razd_3> FormsRW3_2015_Razd_3 { get; set; }
    }
}
