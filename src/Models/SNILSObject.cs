namespace PU.Models
{
    /// <summary>
    /// A SNILS split into its nine-digit number and its control number.
    /// </summary>
    public class SNILSObject
    {
        public string num { get; set; }
        public byte? contrNum { get; set; }
    }
}
