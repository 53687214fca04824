/*
 * Maps one staff entry of a form. It names a Staff record through the required StaffID and carries
 * two dated requests, each with a byte state. The entry's events and annulments are held as child
 * collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Форма: Сведения о трудовой деятельности (2020 год): Сотрудник
/// </summary>
namespace PU.Models
{
    public class FormsSZV_TD_2020_Staff
    {
        public FormsSZV_TD_2020_Staff()
        {
            this.FormsSZV_TD_2020_Staff_AnnuledEvents = new HashSet<FormsSZV_TD_2020_Staff_AnnuledEvents>();
            this.FormsSZV_TD_2020_Staff_Events = new HashSet<FormsSZV_TD_2020_Staff_Events>();
        }
        public long ID { get; set; }
        /// <summary>
        /// Both parent keys are nullable, so the same entry type can hang under a FormsSZV_TD_2020
        /// form or a FormsEFS_2023 form; this class does not require exactly one of them to be set.
        /// </summary>
        public long? FormsSZV_TD_2020_ID { get; set; }
        public long? FormsEFS_2023_ID { get; set; }
        public long StaffID { get; set; }
        public DateTime? ZayavOProdoljDate { get; set; }
        public byte? ZayavOProdoljState { get; set; }
        public DateTime? ZayavOPredostDate { get; set; }
        public byte? ZayavOPredostState { get; set; }

        public virtual ICollection<FormsSZV_TD_2020_Staff_AnnuledEvents> FormsSZV_TD_2020_Staff_AnnuledEvents { get; set; }
        [ForeignKey("FormsSZV_TD_2020_ID")]
        public virtual FormsSZV_TD_2020 FormsSZV_TD_2020 { get; set; }
        [ForeignKey("FormsEFS_2023_ID")]
        public virtual FormsEFS_2023 FormsEFS_2023 { get; set; }
        public virtual ICollection<FormsSZV_TD_2020_Staff_Events> FormsSZV_TD_2020_Staff_Events { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
