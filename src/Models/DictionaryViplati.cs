/*
 * Lookup row holding a short Code, a Name and a separate CodeFull text, keyed by ID.
 */
namespace PU.Models;

public class DictionaryViplati
{
    public long ID { get; set; }
    public string Code { get; set; } // Код
    public string Name { get; set; } // Наименование
    public string CodeFull { get; set; } // Код полный
}
