/*
 * Entity with only an ID and a Name that several form row types refer to. Its five collections
 * list those rows from this side. The constructor starts them as empty HashSets, so adding to a
 * new instance needs no null check.
 */
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class TypeInfo
    {
        public TypeInfo()
        {
            this.FormsRSW2014_1_Razd_6_1 = new System.Collections.Generic.HashSet<FormsRSW2014_1_Razd_6_1>();
            this.FormsSPW2 = new System.Collections.Generic.HashSet<FormsSPW2>();
            this.FormsSZV_6 = new System.Collections.Generic.HashSet<FormsSZV_6>();
            this.FormsSZV_6_4 = new System.Collections.Generic.HashSet<FormsSZV_6_4>();
            this.FormsSZV_M_2016 = new System.Collections.Generic.HashSet<FormsSZV_M_2016>();
        }

        public long ID { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<FormsRSW2014_1_Razd_6_1> FormsRSW2014_1_Razd_6_1 { get; set; }
        public virtual ICollection<FormsSPW2> FormsSPW2 { get; set; }
        public virtual ICollection<FormsSZV_6> FormsSZV_6 { get; set; }
        public virtual ICollection<FormsSZV_6_4> FormsSZV_6_4 { get; set; }
        public virtual ICollection<FormsSZV_M_2016> FormsSZV_M_2016 { get; set; }
    }
}
