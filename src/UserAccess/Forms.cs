/*
 * Named form, linked to access objects through FormsToObjects rows; the collection starts as an
 * empty set.
 */
using System.Collections.Generic;

namespace PU.UserAccess
{
    public class Forms
    {
        public Forms()
        {
            this.FormsToObjects = new HashSet<FormsToObjects>();
        }
        public long ID { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<FormsToObjects> FormsToObjects { get; set; }
    }
}
