/*
 * Entity with a code, names, an optional validity range and a required link to one
 * PlatCategoryRaschPer. It also holds collections of the form rows, tariff rows and tariff-code
 * links that point back to it. The constructor fills all eight collections with empty HashSets, so
 * code that adds to a fresh instance needs no null check. The setters stay public, though, so a
 * caller can still replace a collection.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class PlatCategory
    {
        public PlatCategory()
        {
            this.FormsRSW2014_1_Razd_6_4 = new System.Collections.Generic.HashSet<FormsRSW2014_1_Razd_6_4>();
            this.FormsSPW2 = new System.Collections.Generic.HashSet<FormsSPW2>();
            this.FormsSZV_6 = new System.Collections.Generic.HashSet<FormsSZV_6>();
            this.FormsSZV_6_4 = new System.Collections.Generic.HashSet<FormsSZV_6_4>();
            this.FormsSZV_ISH_4_2017 = new System.Collections.Generic.HashSet<FormsSZV_ISH_4_2017>();
            this.TariffCodePlatCat = new System.Collections.Generic.HashSet<TariffCodePlatCat>();
            this.TariffPlat = new System.Collections.Generic.HashSet<TariffPlat>();
            this.FormsSZV_KORR_2017 = new System.Collections.Generic.HashSet<FormsSZV_KORR_2017>();
        }

        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// DateBegin and DateEnd are both nullable, so an open start or end is stored as null
        /// rather than as a sentinel date.
        /// </summary>
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
        /// <summary>
        /// Not nullable: every row carries a key for PlatCategoryRaschPer, and a new instance holds
        /// 0 until one is assigned.
        /// </summary>
        public long PlatCategoryRaschPerID { get; set; }
    
        public virtual ICollection<FormsRSW2014_1_Razd_6_4> FormsRSW2014_1_Razd_6_4 { get; set; }
        public virtual ICollection<FormsSPW2> FormsSPW2 { get; set; }
        public virtual ICollection<FormsSZV_6> FormsSZV_6 { get; set; }
        public virtual ICollection<FormsSZV_6_4> FormsSZV_6_4 { get; set; }
        public virtual ICollection<FormsSZV_ISH_4_2017> FormsSZV_ISH_4_2017 { get; set; }
        public virtual PlatCategoryRaschPer PlatCategoryRaschPer { get; set; }
        public virtual ICollection<TariffCodePlatCat> TariffCodePlatCat { get; set; }
        public virtual ICollection<TariffPlat> TariffPlat { get; set; }
        public virtual ICollection<FormsSZV_KORR_2017> FormsSZV_KORR_2017 { get; set; }
    }
}
