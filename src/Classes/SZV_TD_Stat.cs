/*
 * Holds one FormsSZV_TD_2020_Staff record process-wide, null until assigned.
 */
using PU.Models;

namespace PU.Classes
{
    public static class SZV_TD_Stat
    {
        public static FormsSZV_TD_2020_Staff formsSZV { get; set; }
    }
}
