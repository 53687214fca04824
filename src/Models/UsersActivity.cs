/*
 * Entity for one logged action: the user, date, action text, free-form info, and the table name
 * and row ID it concerned.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class UsersActivity
    {
        public long ID { get; set; }
        public Nullable<long> UserID { get; set; }
        public Nullable<System.DateTime> ActionDate { get; set; }
        public string Action { get; set; }
        public string Info { get; set; }
        public string TableName { get; set; }
        public Nullable<long> TableID { get; set; }
    
        /// <summary>
        /// UserID is nullable and tied to Users by this attribute, so an entry may have no user.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(UserID))]
        public virtual PU.UserAccess.Users Users { get; set; }
    }
}
