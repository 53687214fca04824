/*
 * Entity holding percentage rates for one PlatCategory, optionally per Year; PlatCategoryID is
 * required, while the year and every rate may be null.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class TariffPlat
    {
        public long ID { get; set; }
        public long PlatCategoryID { get; set; }
        public Nullable<short> Year { get; set; }
        public Nullable<decimal> StrahPercant1966 { get; set; }
        public Nullable<decimal> StrahPercent1967 { get; set; }
        public Nullable<decimal> NakopPercant { get; set; }
        public Nullable<decimal> FFOMS_Percent { get; set; }
        public Nullable<decimal> TFOMS_Percent { get; set; }
    
        public virtual PlatCategory PlatCategory { get; set; }
    }
}
