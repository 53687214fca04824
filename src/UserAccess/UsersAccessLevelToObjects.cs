/*
 * Assignment row linking one user to one access object at one access level, each through a
 * nullable ID and a matching navigation property.
 */
using System;

namespace PU.UserAccess
{
    public class UsersAccessLevelToObjects
    {
        public long ID { get; set; }
        public Nullable<long> UsersID { get; set; }
        public Nullable<long> AccessObjectID { get; set; }
        public Nullable<long> AccessLevelID { get; set; }
    
        public virtual AccessLevel AccessLevel { get; set; }
        public virtual AccessObject AccessObject { get; set; }
        public virtual Users Users { get; set; }
    }
}
