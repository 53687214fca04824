/*
 * Shares one process-wide list of long IDs, null until assigned.
 */
using System.Collections.Generic;

namespace PU.Classes
{
    public static class IDList
    {
        public static List<long> idlist { get; set; }
    }
}
