namespace PU.Models
{
    /// <summary>
    /// A row of the dictionary lists (Diction): dates already formatted as dd.MM.yyyy.
    /// </summary>
    public class DictionContainer
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string DateBegin { get; set; }
        public string DateEnd { get; set; }
        public string AKT { get; set; }
    }

    /// <summary>
    /// A row of the code lists with a full code (Diction3).
    /// </summary>
    public class Diction3Container
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string CodeFull { get; set; }
        public string Name { get; set; }
    }
}
