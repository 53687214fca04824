namespace PU.Models
{
    /// <summary>
    /// Version of a database (PRAGMA user_version) beside the program's (assembly revision).
    /// </summary>
    public class DBVer
    {
        public int app_ver { get; set; }
        public int db_ver { get; set; }
        public bool checkResult { get; set; }
    }
}
