namespace PU.Models
{
    /// <summary>
    /// A check message: its text, the control it concerns and its kind ("error" or "warning").
    /// </summary>
    public class ErrList
    {
        public string name { get; set; }
        public string control { get; set; }
        public string type { get; set; }
    }
}
