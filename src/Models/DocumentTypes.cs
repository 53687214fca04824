/*
 * Lookup of document types. Each type links to the StaffInfo rows that use it, and the constructor
 * starts that collection as an empty set.
 */
using System.Collections.Generic;

namespace PU.Models;

public class DocumentTypes
{
    public DocumentTypes()
    {
        StaffInfo = new HashSet<StaffInfo>();
    }

    public long ID { get; set; }
    public string Code { get; set; } // Код
    public string Name { get; set; } // Наименование

    public virtual ICollection<StaffInfo> StaffInfo { get; set; }
}
