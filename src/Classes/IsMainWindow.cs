/*
 * Two process-wide flags, both false until some code sets them.
 */
namespace PU.Classes
{
    public static class IsMainWindow
    {
        public static bool isMainWindow { get; set; }

        public static bool fromStaff { get; set; } = false;
    }
}
