/*
 * Join row linking a form to an access object. ForeignKey ties AccessObject to ObjectsID, while
 * Forms has no attribute.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.UserAccess
{
    public class FormsToObjects
    {
        public long ID { get; set; }
        public Nullable<long> FormsID { get; set; }
        public Nullable<long> ObjectsID { get; set; }
    
        [ForeignKey("ObjectsID")]
        public virtual AccessObject AccessObject { get; set; }
        public virtual Forms Forms { get; set; }
    }
}
