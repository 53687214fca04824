/*
 * Holds one process-wide text value, null until a caller assigns it.
 */
namespace PU.Classes
{
    public static class MessageFeedBack
    {
        public static string body { get; set; }
    }
}
