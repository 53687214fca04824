/*
 * Entity recording one work date range for a Staff row; StaffID is required while both dates may
 * be null, so an open-ended range can be stored.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class StaffDateWork
    {
        public long ID { get; set; }
        public long StaffID { get; set; }
        public Nullable<System.DateTime> DateBeginWork { get; set; }
        public Nullable<System.DateTime> DateEndWork { get; set; }
    
        public virtual Staff Staff { get; set; }
    }
}
