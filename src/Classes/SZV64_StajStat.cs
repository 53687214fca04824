using PU.Models;

namespace PU.Classes
{
    /// <summary>
    /// Holds the current form and its staj entries for sharing between windows.
    /// </summary>
    public static class SZV64_StajStat
    {
        public static FormsSZV_6_4 Form { get; set; }

        public static StajOsn CurrentOsn { get; set; }

        public static StajLgot CurrentLgot { get; set; }

        public static RaschetPeriodContainer Period { get; set; }
    }
}
