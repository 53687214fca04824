using PU.Models;

namespace PU.Classes
{
    /// <summary>
    /// Holds the current form and its staj entries for sharing between windows.
    /// </summary>
    public static class SZV64_StajStat
    {
        /// <summary>
        /// The form the periods belong to: its key column in StajOsn (FormsSZV_6_4_ID,
        /// FormsSZV_6_ID, FormsSPW2_ID ...) and its ID.
        /// </summary>
        public static string ParentColumn { get; set; } = nameof(StajOsn.FormsSZV_6_4_ID);

        public static long? ParentID { get; set; }

        public static StajOsn CurrentOsn { get; set; }

        public static StajLgot CurrentLgot { get; set; }

        public static RaschetPeriodContainer Period { get; set; }
    }
}
