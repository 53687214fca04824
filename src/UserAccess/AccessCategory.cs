/*
 * Named category grouping access objects; the constructor starts the collection as an empty set.
 */
using System.Collections.Generic;

namespace PU.UserAccess
{
    public class AccessCategory
    {
        public AccessCategory()
        {
            this.AccessObject = new HashSet<AccessObject>();
        }
        public long ID { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<AccessObject> AccessObject { get; set; }
    }
}
