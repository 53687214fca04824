/*
 * Holds a record with an ID, code, name, optional begin and end dates and an AKT string, along
 * with sets of linked StajLgot and StajOsn objects.
 */
using System;
using System.Collections.Generic;

namespace PU.Models
{
    public class IschislStrahStajDop
    {
        public IschislStrahStajDop()
        {
            // Both sets start empty, so callers can add links to a new instance without a null
            // check.
            StajLgot = new HashSet<StajLgot>();
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
        public string AKT { get; set; }

        public virtual ICollection<StajLgot> StajLgot { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
