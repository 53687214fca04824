/*
 * Entity for a coded, named item with an optional validity range and an AKT string. Several form
 * row types refer to it, and it owns its SpecOcenkaUslTrudaDopTariff rows. The constructor starts
 * each of the five collections as an empty HashSet, so callers can add to a new instance without
 * null checks.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class SpecOcenkaUslTruda
    {
        public SpecOcenkaUslTruda()
        {
            this.FormsRSW2014_1_Razd_6_7 = new System.Collections.Generic.HashSet<FormsRSW2014_1_Razd_6_7>();
            this.FormsSZV_ISH_7_2017 = new System.Collections.Generic.HashSet<FormsSZV_ISH_7_2017>();
            this.FormsSZV_KORR_5_2017 = new System.Collections.Generic.HashSet<FormsSZV_KORR_5_2017>();
            this.SpecOcenkaUslTrudaDopTariff = new System.Collections.Generic.HashSet<SpecOcenkaUslTrudaDopTariff>();
            this.FormsZP_Razd_1_ZP = new System.Collections.Generic.HashSet<FormsZP_Razd_1_ZP>();
        }

        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
        public string AKT { get; set; }
    
        public virtual ICollection<FormsRSW2014_1_Razd_6_7> FormsRSW2014_1_Razd_6_7 { get; set; }
        public virtual ICollection<FormsSZV_ISH_7_2017> FormsSZV_ISH_7_2017 { get; set; }
        public virtual ICollection<FormsSZV_KORR_5_2017> FormsSZV_KORR_5_2017 { get; set; }
        /// <summary>
        /// This is the other end of SpecOcenkaUslTrudaDopTariff.SpecOcenkaUslTruda. Because that
        /// key is nullable, a tariff row can also exist without being in any such collection.
        /// </summary>
        public virtual ICollection<SpecOcenkaUslTrudaDopTariff> SpecOcenkaUslTrudaDopTariff { get; set; }
        public virtual ICollection<FormsZP_Razd_1_ZP> FormsZP_Razd_1_ZP { get; set; }
    }
}
