/*
 * User account with name, login data, a nullable role reference, creation and last-access dates,
 * and short-valued Counter, Blocked and SysAdmin fields. The constructor starts the Activity and
 * access-assignment collections as empty sets. Role is a single reference that is not set here.
 */
using System;
using System.Collections.Generic;

namespace PU.UserAccess
{
    public class Users
    {
        public Users()
        {
            this.Activity = new HashSet<Activity>();
            this.UsersAccessLevelToObjects = new HashSet<UsersAccessLevelToObjects>();
        }    
        public long ID { get; set; }
        public string Name { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public Nullable<long> RoleID { get; set; }
        public Nullable<System.DateTime> DateCreate { get; set; }
        public Nullable<System.DateTime> LastAccessDate { get; set; }
        public Nullable<short> Counter { get; set; }
        public Nullable<short> Blocked { get; set; }
        public Nullable<short> SysAdmin { get; set; }
    
        public virtual ICollection<Activity> Activity { get; set; }
        public virtual Roles Role { get; set; }
        public virtual ICollection<UsersAccessLevelToObjects> UsersAccessLevelToObjects { get; set; }
    }
}
