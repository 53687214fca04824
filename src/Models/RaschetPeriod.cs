/*
 * Plain entity for a period identified by Year and an optional Kvartal, with a name and optional
 * start and end dates; it has no navigation properties.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class RaschetPeriod
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public Nullable<byte> Kvartal { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
    }
}
