using System.Collections.Generic;

namespace PU.Models
{
    /// <summary>
    /// Saved control values of one window, keyed by the window's title or name.
    /// </summary>
    public class FormParams
    {
        public string name { get; set; }
        public List<WindowData> windowData { get; set; } = new List<WindowData>();
    }

    /// <summary>
    /// One control's saved value.
    /// </summary>
    public class WindowData
    {
        public string control { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Next pack number kept per form when "save the last pack number" is on.
    /// </summary>
    public class numPackSettings
    {
        public string FormName { get; set; }
        public int Number { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
    }
}
