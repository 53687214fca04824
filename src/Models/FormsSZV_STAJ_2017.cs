/*
 * One staff member's SZV-STAZH record inside an ODV-1 pack, linked to the pack and to Staff, with
 * section 4 and StajOsn collections that the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// СЗВ-СТАЖ (2017): one staff member of an ODV-1 pack. TypeInfo here is a code (byte), not a link.
    /// </summary>
    public class FormsSZV_STAJ_2017
    {
        public FormsSZV_STAJ_2017()
        {
            FormsSZV_STAJ_4_2017 = new HashSet<FormsSZV_STAJ_4_2017>();
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public long FormsODV_1_2017_ID { get; set; }
        public long InsurerID { get; set; }
        public long StaffID { get; set; }
        public short Year { get; set; }
        public byte Code { get; set; }
        public byte? TypeInfo { get; set; }
        /// <summary>
        /// DateFilling and DateComposit are both required DateTime values, unlike the nullable
        /// TypeInfo code.
        /// </summary>
        public DateTime DateFilling { get; set; }
        public DateTime DateComposit { get; set; }
        public bool Dismissed { get; set; }
        /// <summary>
        /// OPSFeeNach and DopTarFeeNach are required bytes; no lookup for their values is declared
        /// in this class.
        /// </summary>
        public byte OPSFeeNach { get; set; }
        public byte DopTarFeeNach { get; set; }

        public virtual Staff Staff { get; set; }
        [ForeignKey("FormsODV_1_2017_ID")]
        public virtual FormsODV_1_2017 FormsODV_1_2017 { get; set; }
        public virtual ICollection<FormsSZV_STAJ_4_2017> FormsSZV_STAJ_4_2017 { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
