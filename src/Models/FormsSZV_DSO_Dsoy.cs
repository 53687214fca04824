/*
 * Holds one dated period row under a FormsSZV_DSO_Staff row, shaped like FormsSZV_DSO_Dsol but
 * without hours and minutes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_DSO_Dsoy
    {
        public long ID { get; set; }
        public long FormsSZV_DSO_Staff_ID { get; set; }
        public byte PP { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        [ForeignKey("FormsSZV_DSO_Staff_ID")]
        public virtual FormsSZV_DSO_Staff FormsSZV_DSO_Staff { get; set; }

        /// <summary>
        /// Copies PP and both dates only, and leaves ID and the parent key at their defaults so the
        /// copy becomes a new row.
        /// </summary>
        public FormsSZV_DSO_Dsoy Clone() => new FormsSZV_DSO_Dsoy()
        {
            PP = PP,
            DateFrom = DateFrom,
            DateTo = DateTo
        };
    }
}
