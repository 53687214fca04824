/*
 * Lookup row that pairs a text Code with its display Name, keyed by ID.
 */
namespace PU.Models;

public class DictionaryStatusZL
{
    public long ID { get; set; }
    public string Code { get; set; } // Код
    public string Name { get; set; } // Наименование
}
