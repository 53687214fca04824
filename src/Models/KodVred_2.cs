/*
 * Coded, named record with an optional byte-valued SpisokCode and a RazdelCode string, linked to
 * sets of StajLgot and StajOsn objects.
 */
using System.Collections.Generic;

namespace PU.Models
{
    public class KodVred_2
    {
        public KodVred_2()
        {
            // Both sets start empty, so a new instance has no null collections until a setter
            // replaces them.
            StajLgot = new HashSet<StajLgot>();
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public byte? SpisokCode { get; set; }
        public string Code { get; set; }
        public string RazdelCode { get; set; }
        public string Name { get; set; }

        public virtual ICollection<StajLgot> StajLgot { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
