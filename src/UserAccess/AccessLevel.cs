/*
 * Named access level linked to user–object assignment rows, a collection the constructor starts as
 * an empty set.
 */
using System.Collections.Generic;

namespace PU.UserAccess
{
    public class AccessLevel
    {
        public AccessLevel()
        {
            this.UsersAccessLevelToObjects = new HashSet<UsersAccessLevelToObjects>();
        }
        public long ID { get; set; }
        public string Name { get; set; }
   
        public virtual ICollection<UsersAccessLevelToObjects> UsersAccessLevelToObjects { get; set; }
    }
}
