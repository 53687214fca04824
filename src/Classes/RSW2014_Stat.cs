/*
 * Keeps the state of the current RSW2014 form process-wide so separate windows can read and change
 * it without passing objects around. It groups period keys (year, quarter, correction number),
 * record IDs, one FormsRSW2014_1_1 form plus a second copy of the same type, one current record
 * for each listed section type, lists of those section records, and a few flags. Nothing here
 * resets values: each stays as last written until overwritten, references start null and numbers
 * zero, so a caller must assign what it later reads.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Classes
{
    public static class RSW2014_Stat
    {
        public static string Action { get; set; }
        public static short yearType { get; set; }
        public static short Year { get; set; }
        public static byte Quarter { get; set; }
        public static byte CorrectionNum { get; set; }
        public static long StaffID { get; set; }
        public static long IndSvedID { get; set; }
        /// <summary>
        /// RSWdata and RSWdataPrev share a type, so a caller can hold two forms of the same kind at
        /// once.
        /// </summary>
        public static FormsRSW2014_1_1 RSWdata { get; set; }
        public static FormsRSW2014_1_1 RSWdataPrev { get; set; }
        public static FormsRSW2014_1_Razd_6_1 IndSved { get; set; }
        public static FormsRSW2014_1_Razd_2_1 Razd_2_1 { get; set; }
        public static FormsRSW2014_1_Razd_2_4 Razd_2_4 { get; set; }
        public static FormsRSW2014_1_Razd_3_4 Razd_3_4 { get; set; }
        public static FormsRSW2014_1_Razd_4 Razd_4 { get; set; }
        public static FormsRSW2014_1_Razd_5 Razd_5 { get; set; }
        public static FormsRSW2014_1_Razd_6_4 Razd_6_4 { get; set; }
        public static FormsRSW2014_1_Razd_6_6 Razd_6_6 { get; set; }
        public static FormsRSW2014_1_Razd_6_7 Razd_6_7 { get; set; }
        public static string ProsmotrVyplatAction { get; set; }
        public static bool Saved { get; set; }
        /// <summary>
        /// These lists use the same record types as the single Razd_* properties above.
        /// </summary>
        public static List<FormsRSW2014_1_Razd_2_1> RSW_2_1_List { get; set; }
        public static List<FormsRSW2014_1_Razd_2_4> RSW_2_4_List { get; set; }
        public static List<FormsRSW2014_1_Razd_3_4> RSW_3_4_List { get; set; }
        public static List<FormsRSW2014_1_Razd_4> RSW_4_List { get; set; }
        public static List<FormsRSW2014_1_Razd_5> RSW_5_List { get; set; }
        /// <summary>
        /// A plain list of long IDs, null until assigned.
        /// </summary>
        public static List<long> PlatCatList { get; set; }
        public static bool AutoCalc { get; set; }
        public static long PeriodStaffID { get; set; }
        public static short PeriodY { get; set; }
        public static byte PeriodQ { get; set; }
    }
}
