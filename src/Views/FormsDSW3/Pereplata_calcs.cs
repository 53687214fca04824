using System;

namespace PU.Reports.Pereplata
{
    /// <summary>
    /// Date helper named by DSW3_CreateXML (its using PU.Reports.Pereplata), written from that call.
    /// </summary>
    public static class Pereplata_calcs
    {
        /// <summary>
        /// Last day of the month before the given date: 15.03.2024 gives 29.02.2024.
        /// </summary>
        public static DateTime GetPrevMonthEnd(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1).AddDays(-1);
        }
    }
}
