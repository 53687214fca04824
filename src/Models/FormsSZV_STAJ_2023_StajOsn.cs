/*
 * Maps one period of a FormsSZV_STAJ_2023 form, bounded by the required DateBegin and DateEnd, and
 * owns the FormsSZV_STAJ_2023_StajLgot rows that point back to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Форма: Сведения о стаже (2023 год): Стаж: Основной
/// </summary>
namespace PU.Models
{
    public class FormsSZV_STAJ_2023_StajOsn
    {
        public FormsSZV_STAJ_2023_StajOsn()
        {
            // The collection starts empty rather than null, so child rows can be added to a new
            // period without a null check.
            this.FormsSZV_STAJ_2023_StajLgot = new HashSet<FormsSZV_STAJ_2023_StajLgot>();
        }
        public long ID { get; set; }
        public long FormsSZV_STAJ_2023_ID { get; set; }
        public long? Number { get; set; }
        public DateTime DateBegin { get; set; }
        public DateTime DateEnd { get; set; }

        [ForeignKey("FormsSZV_STAJ_2023_ID")]
        public virtual FormsSZV_STAJ_2023 FormsSZV_STAJ_2023 { get; set; }
        public virtual ICollection<FormsSZV_STAJ_2023_StajLgot> FormsSZV_STAJ_2023_StajLgot { get; set; }
    }
}
