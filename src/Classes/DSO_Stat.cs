/*
 * Holds one FormsSZV_DSO_Staff record process-wide, null until assigned.
 */
using PU.Models;

namespace PU.Classes
{
    public static class DSO_Stat
    {
        public static FormsSZV_DSO_Staff Static_FormsSZV_DSO_Staff { get; set; }
    }
}
