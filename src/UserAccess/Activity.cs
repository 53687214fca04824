/*
 * Logged user action with its date, text, info and database name and path; ForeignKey maps the
 * Users navigation to the nullable UserID.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.UserAccess
{
    public class Activity
    {
        public long ID { get; set; }
        public Nullable<long> UserID { get; set; }
        public string BaseName { get; set; }
        public string BasePath { get; set; }
        public Nullable<System.DateTime> ActionDate { get; set; }
        public string Action { get; set; }
        public string Info { get; set; }
    
        [ForeignKey("UserID")]
        public virtual Users Users { get; set; }
    }
}
