/*
 * Position lookup with a Name, linked to collections of StajLgot and StajOsn rows. The constructor
 * creates both as empty sets, so a new position can take children at once.
 */
using System.Collections.Generic;

namespace PU.Models;

public class Dolgn
{
    public Dolgn()
    {
        StajLgot = new HashSet<StajLgot>();
        StajOsn = new HashSet<StajOsn>();
    }

    public long ID { get; set; }
    public string Name { get; set; } // Наименование

    public virtual ICollection<StajLgot> StajLgot { get; set; }
    public virtual ICollection<StajOsn> StajOsn { get; set; }
}
