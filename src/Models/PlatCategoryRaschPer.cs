/*
 * Entity with a name and an optional validity range that groups PlatCategory rows, each of which
 * points here through its required PlatCategoryRaschPerID.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class PlatCategoryRaschPer
    {
        public PlatCategoryRaschPer()
        {
            // PlatCategory has no Equals override, so this set compares by reference and ignores
            // only a second add of the same instance.
            this.PlatCategory = new System.Collections.Generic.HashSet<PlatCategory>();
        }
    
        public long ID { get; set; }
        public string NAME { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
    
        public virtual ICollection<PlatCategory> PlatCategory { get; set; }
    }
}
