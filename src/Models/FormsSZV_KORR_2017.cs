/*
 * Corrected data for one staff member inside an ODV-1 pack, tied to the pack, the insurer, the
 * staff member and a PlatCategory, with the contract and correction details. It owns section 4,
 * section 5 and StajOsn collections, which the constructor starts empty so children can be added
 * before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// СЗВ-КОРР (2017): corrected data for one staff member. TypeInfo here is a code (byte), not a link.
    /// </summary>
    public class FormsSZV_KORR_2017
    {
        public FormsSZV_KORR_2017()
        {
            FormsSZV_KORR_4_2017 = new HashSet<FormsSZV_KORR_4_2017>();
            FormsSZV_KORR_5_2017 = new HashSet<FormsSZV_KORR_5_2017>();
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public long FormsODV_1_2017_ID { get; set; }
        public long InsurerID { get; set; }
        public long StaffID { get; set; }
        public long PlatCategoryID { get; set; }
        public short Year { get; set; }
        public short? YearKorr { get; set; }
        /// <summary>
        /// Code and CodeKorr are required bytes with no lookup declared here, unlike the nullable
        /// TypeInfo below.
        /// </summary>
        public byte Code { get; set; }
        public byte CodeKorr { get; set; }
        public byte ContractType { get; set; }
        public byte? TypeInfo { get; set; }
        public DateTime DateFilling { get; set; }
        public DateTime ContractDate { get; set; }
        /// <summary>
        /// Dismissed is non-nullable, so a new record starts as false.
        /// </summary>
        public bool Dismissed { get; set; }
        public string ContractNum { get; set; }
        public string DopTarCode { get; set; }
        public string RegNumKorr { get; set; }
        /// <summary>
        /// These *Korr strings are stored on the record itself and are not read from the Insurer
        /// row, so they can differ from it.
        /// </summary>
        public string INNKorr { get; set; }
        public string KPPKorr { get; set; }
        public string ShortNameKorr { get; set; }

        public virtual Staff Staff { get; set; }
        public virtual PlatCategory PlatCategory { get; set; }
        [ForeignKey("FormsODV_1_2017_ID")]
        public virtual FormsODV_1_2017 FormsODV_1_2017 { get; set; }
        public virtual ICollection<FormsSZV_KORR_4_2017> FormsSZV_KORR_4_2017 { get; set; }
        public virtual ICollection<FormsSZV_KORR_5_2017> FormsSZV_KORR_5_2017 { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
