/*
 * Entity for a coded, named item with an optional validity range and an AKT string, referenced
 * through TerrUslID by both StajOsn and StajLgot rows.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class TerrUsl
    {
        public TerrUsl()
        {
            // Both collections start empty, so rows whose TerrUslID points here can be added to a
            // new instance at once.
            this.StajLgot = new System.Collections.Generic.HashSet<StajLgot>();
            this.StajOsn = new System.Collections.Generic.HashSet<StajOsn>();
        }
    
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
        public string AKT { get; set; }
    
        public virtual ICollection<StajLgot> StajLgot { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
    }
}
