using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Форма 4 (2017 год): Дополнительные периоды, не учитываемые в общем трудовом стаже (далее - Вставка)
/// </summary>
namespace PU.Models
{
    /// <summary>
    /// An extra period tied to one FormsSZV_STAJ_2017 row through the required key. Both ends of
    /// the period are nullable, and DNPO_Fee has three states: true, false and not set.
    /// </summary>
    public class FormsSZV_STAJ_4_2017
    {
        public long ID { get; set; }
        public long FormsSZV_STAJ_2017_ID { get; set; }
        /// <summary>
        /// Начало периода
        /// </summary>
        public DateTime? DNPO_DateFrom { get; set; }
        /// <summary>
        /// Окончание периода
        /// </summary>
        public DateTime? DNPO_DateTo { get; set; }
        /// <summary>
        /// Признак неуплаты страховых взносов в ПФР
        /// </summary>
        public bool? DNPO_Fee { get; set; }
        [ForeignKey("FormsSZV_STAJ_2017_ID")]
        public virtual FormsSZV_STAJ_2017 FormsSZV_STAJ_2017 { get; set; }
    }
}
