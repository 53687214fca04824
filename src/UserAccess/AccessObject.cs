/*
 * Named, described access object. The nullable AccessCategoryID may tie it to one category. Join
 * entities link it both to forms and to per-user access-level assignments. The constructor starts
 * both collections as empty sets.
 */
using System;
using System.Collections.Generic;

namespace PU.UserAccess
{
    public class AccessObject
    {
        public AccessObject()
        {
            this.FormsToObjects = new HashSet<FormsToObjects>();
            this.UsersAccessLevelToObjects = new HashSet<UsersAccessLevelToObjects>();
        }
        public long ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Nullable<long> AccessCategoryID { get; set; }
    
        public virtual AccessCategory AccessCategory { get; set; }
        public virtual ICollection<FormsToObjects> FormsToObjects { get; set; }
        public virtual ICollection<UsersAccessLevelToObjects> UsersAccessLevelToObjects { get; set; }
    }
}
