/*
 * Process-wide slots for a period, an insurer ID, a format string and one FormsDSW_3 form; until
 * set, numbers are zero and references null.
 */
using PU.Models;

namespace PU.Classes
{
    public static class DSW3_CreateXML_Stat
    {
        public static short Year { get; set; }
        public static byte Quarter { get; set; }
        public static long InsurerID { get; set; }
        public static string FormatType { get; set; }
        public static FormsDSW_3 dsw3Data { get; set; }
    }
}
