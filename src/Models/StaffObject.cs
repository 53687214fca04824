using System;
using System.Collections.Generic;

namespace PU.Models
{
    /// <summary>
    /// A staff row as the lists and the staff print show it.
    /// </summary>
    public class StaffObject
    {
        public long ID { get; set; }
        public int RowNumber { get; set; }
        public int Num { get; set; }
        public string FIO { get; set; }
        public string SNILS { get; set; }
        public string INN { get; set; }
        public long? TabelNumber { get; set; }
        public string Sex { get; set; }
        public string Dismissed { get; set; }
        public string DateBirth { get; set; }
        public string DepName { get; set; }
        public bool? IsSelected { get; set; }
    }

    /// <summary>
    /// A staff member with his periods of special work (the "льготы" print).
    /// </summary>
    public class StaffLgotObject
    {
        public int Num { get; set; }
        public string FIO { get; set; }
        public string SNILS { get; set; }
        public List<StajLgotPeriod> stajOsn { get; set; } = new List<StajLgotPeriod>();
        public List<StaffLgotRazd67> razd67 { get; set; } = new List<StaffLgotRazd67>();
    }

    public class StajLgotPeriod
    {
        public DateTime DateBegin { get; set; }
        public DateTime DateEnd { get; set; }
        public string Lgot { get; set; }
    }

    /// <summary>
    /// Additional-tariff sums of RSW-1 subsection 6.7 by special-assessment code.
    /// </summary>
    public class StaffLgotRazd67
    {
        public string Code { get; set; }
        public decimal? s_0_0 { get; set; }
        public decimal? s_0_1 { get; set; }
        public decimal? s_1_0 { get; set; }
        public decimal? s_1_1 { get; set; }
        public decimal? s_2_0 { get; set; }
        public decimal? s_2_1 { get; set; }
        public decimal? s_3_0 { get; set; }
        public decimal? s_3_1 { get; set; }
    }
}
