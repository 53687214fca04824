/*
 * Lookup row with a one-byte Code; ToString joins code and name, so Code 2 and Name "A" give "2 -
 * A", and a null Name gives "2 - ".
 */
namespace PU.Models;

public class DictionarySysOpl
{
    public long ID { get; set; }
    public byte Code { get; set; } // Код
    public string Name { get; set; } // Наименование

    public override string ToString() => Code + " - " + Name;
}
