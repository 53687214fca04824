/*
 * Holds one dated period row with optional hours and minutes, belonging to a FormsSZV_DSO_Staff
 * row through FormsSZV_DSO_Staff_ID.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_DSO_Dsol
    {
        public long ID { get; set; }
        public long FormsSZV_DSO_Staff_ID { get; set; }
        public byte PP { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public short? Hours { get; set; }
        public byte? Minutes { get; set; }
        [ForeignKey("FormsSZV_DSO_Staff_ID")]
        public virtual FormsSZV_DSO_Staff FormsSZV_DSO_Staff { get; set; }

        /// <summary>
        /// Copies only PP, the two dates, Hours and Minutes. ID, the parent key and the parent link
        /// keep their defaults, so the copy is a new row that can be placed under another staff
        /// row.
        /// </summary>
        public FormsSZV_DSO_Dsol Clone() => new FormsSZV_DSO_Dsol()
        {
            PP = PP,
            DateFrom = DateFrom,
            DateTo = DateTo,
            Hours = Hours,
            Minutes = Minutes
        };
    }
}
