/*
 * Entity holding an optional Rate, a byte Type and an optional date range for one
 * SpecOcenkaUslTruda; its nullable key lets a row exist unattached.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class SpecOcenkaUslTrudaDopTariff
    {
        public long ID { get; set; }
        public Nullable<long> SpecOcenkaUslTrudaID { get; set; }
        public Nullable<byte> Type { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
        public Nullable<decimal> Rate { get; set; }
    
        public virtual SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }
    }
}
