/*
 * Entity for a code with an optional validity range. FormsRSW2014_1_Razd_2_1 rows refer to it, and
 * it is linked to PlatCategory rows through TariffCodePlatCat.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class TariffCode
    {
        public TariffCode()
        {
            this.FormsRSW2014_1_Razd_2_1 = new System.Collections.Generic.HashSet<FormsRSW2014_1_Razd_2_1>();
            // This is the link table seen from this side; the same link row also appears in its
            // PlatCategory's TariffCodePlatCat collection.
            this.TariffCodePlatCat = new System.Collections.Generic.HashSet<TariffCodePlatCat>();
        }
    
        public long ID { get; set; }
        public string Code { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
    
        public virtual ICollection<FormsRSW2014_1_Razd_2_1> FormsRSW2014_1_Razd_2_1 { get; set; }
        public virtual ICollection<TariffCodePlatCat> TariffCodePlatCat { get; set; }
    }
}
