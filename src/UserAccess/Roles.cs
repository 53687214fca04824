/*
 * Named role holding its users; the Users set starts empty.
 */
using System.Collections.Generic;

namespace PU.UserAccess
{
    public class Roles
    {
        public Roles()
        {
            this.Users = new HashSet<Users>();
        }
        public long ID { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<Users> Users { get; set; }
    }
}
