/*
 * Coded entry with an optional date range and two lazily loaded collections; the context links
 * StajLgot rows to it through their OsobUslTrudaID.
 */
using System;
using System.Collections.Generic;

namespace PU.Models
{
    public class OsobUslTruda
    {

        /// <summary>
        /// Both collections start empty, so linked rows can be added to a new object without a null
        /// check.
        /// </summary>
        public OsobUslTruda()
        {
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
