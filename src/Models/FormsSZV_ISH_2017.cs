/*
 * Holds one staff member's form for a Year and Code, with contract details, nullable fee and
 * payment totals and a Dismissed flag. It owns two kinds of monthly rows, FormsSZV_ISH_4_2017 and
 * FormsSZV_ISH_7_2017, plus StajOsn rows. It may also hang under a FormsODV_1_2017 form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_ISH_2017
    {
        public FormsSZV_ISH_2017()
        {
            // All three collections start empty, so rows can be added to a new form without null
            // checks.
            FormsSZV_ISH_4_2017 = new HashSet<FormsSZV_ISH_4_2017>();
            FormsSZV_ISH_7_2017 = new HashSet<FormsSZV_ISH_7_2017>();
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public short Year { get; set; }
        public byte Code { get; set; }
        public long? InsurerID { get; set; }
        public long StaffID { get; set; }
        /// <summary>
        /// This key is nullable, so the form can exist without a parent FormsODV_1_2017, and the
        /// ForeignKey attribute on the FormsODV_1_2017 link binds that link to this key.
        /// </summary>
        public long? FormsODV_1_2017_ID { get; set; }
        public byte? ContractType { get; set; }
        public DateTime? ContractDate { get; set; }
        public string ContractNum { get; set; }
        public string DopTarCode { get; set; }
        public DateTime DateFilling { get; set; }
        public decimal? SumFeePFR_Insurer { get; set; }
        public decimal? SumFeePFR_Staff { get; set; }
        public decimal? SumFeePFR_Tar { get; set; }
        public decimal? SumFeePFR_TarDop { get; set; }
        public decimal? SumFeePFR_Strah { get; set; }
        public decimal? SumFeePFR_Nakop { get; set; }
        public decimal? SumFeePFR_Base { get; set; }
        public decimal? SumPayPFR_Strah { get; set; }
        public decimal? SumPayPFR_Nakop { get; set; }
        /// <summary>
        /// Dismissed is a nullable bool, so an unset value stays null and is distinct from false.
        /// </summary>
        public bool? Dismissed { get; set; }

        public virtual ICollection<FormsSZV_ISH_4_2017> FormsSZV_ISH_4_2017 { get; set; }
        public virtual ICollection<FormsSZV_ISH_7_2017> FormsSZV_ISH_7_2017 { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
        [ForeignKey("FormsODV_1_2017_ID")]
        public virtual FormsODV_1_2017 FormsODV_1_2017 { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
