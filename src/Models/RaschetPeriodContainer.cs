using System;

namespace PU.Models
{
    /// <summary>
    /// A report period as the forms list it (a RaschetPeriod row with both dates set).
    /// Kvartal is the period code: 3, 6, 9, 0 (year) from 2014, 1-4 for the quarters of 2010-2013.
    /// </summary>
    public class RaschetPeriodContainer
    {
        public short Year { get; set; }
        public byte Kvartal { get; set; }
        public string Name { get; set; }
        public DateTime DateBegin { get; set; }
        public DateTime DateEnd { get; set; }
    }
}
