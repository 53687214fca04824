/*
 * Entity for a numbered date range that can hang off several form row types through its nullable
 * form keys. It holds codes and parameters for that range, plus a set of StajLgot child rows. Each
 * of the seven form keys is paired below with a navigation through the ForeignKey attribute. None
 * of these keys is required, so nothing in the type forces exactly one form to be set. The
 * constructor starts StajLgot as an empty HashSet so children can be added to a new instance at
 * once.
 */
using System;
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class StajOsn
    {
        public StajOsn()
        {
            // StajLgot has no Equals override, so this set compares by reference. Adding the same
            // instance twice keeps one entry, while two distinct objects with equal fields are
            // both kept.
            this.StajLgot = new System.Collections.Generic.HashSet<StajLgot>();
        }

        public long ID { get; set; }
        public Nullable<long> FormsRSW2014_1_Razd_6_1_ID { get; set; }
        public Nullable<long> FormsSPW2_ID { get; set; }
        public Nullable<long> FormsSZV_6_4_ID { get; set; }
        public Nullable<long> FormsSZV_6_ID { get; set; }
        public Nullable<long> Number { get; set; }
        public Nullable<System.DateTime> DateBegin { get; set; }
        public Nullable<System.DateTime> DateEnd { get; set; }
        public Nullable<long> KodVred_OsnID { get; set; }
        public Nullable<long> KodVred_DopID { get; set; }
        public Nullable<long> TerrUslID { get; set; }
        public Nullable<decimal> TerrUslKoef { get; set; }
        public Nullable<long> OsobUslTrudaID { get; set; }
        public Nullable<long> DolgnID { get; set; }
        public Nullable<long> IschislStrahStajOsnID { get; set; }
        public Nullable<long> IschislStrahStajDopID { get; set; }
        public Nullable<long> Strah1Param { get; set; }
        public Nullable<long> Strah2Param { get; set; }
        public Nullable<long> UslDosrNaznID { get; set; }
        public Nullable<long> UslDosrNazn1Param { get; set; }
        public Nullable<long> UslDosrNazn2Param { get; set; }
        public Nullable<decimal> UslDosrNazn3Param { get; set; }
        public Nullable<long> FormsSZV_STAJ_2017_ID { get; set; }
        public Nullable<long> FormsSZV_ISH_2017_ID { get; set; }
        public Nullable<long> FormsSZV_KORR_2017_ID { get; set; }
        /// <summary>
        /// Nullable bool, so it has three states: true, false and not set.
        /// </summary>
        public Nullable<bool> CodeBEZR { get; set; }
    
        public virtual Dolgn Dolgn { get; set; }
        /// <summary>
        /// Each form key puts an underscore before ID, so it does not follow the
        /// navigation-name-plus-ID pattern that unannotated pairs such as Dolgn and DolgnID use.
        /// The attribute therefore names the key explicitly.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsRSW2014_1_Razd_6_1_ID))]
        public virtual FormsRSW2014_1_Razd_6_1 FormsRSW2014_1_Razd_6_1 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsSPW2_ID))]
        public virtual FormsSPW2 FormsSPW2 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsSZV_6_ID))]
        public virtual FormsSZV_6 FormsSZV_6 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsSZV_6_4_ID))]
        public virtual FormsSZV_6_4 FormsSZV_6_4 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsSZV_STAJ_2017_ID))]
        public virtual FormsSZV_STAJ_2017 FormsSZV_STAJ_2017 { get; set; }
        public virtual IschislStrahStajDop IschislStrahStajDop { get; set; }
        public virtual IschislStrahStajOsn IschislStrahStajOsn { get; set; }
        /// <summary>
        /// KodVred_OsnID loads KodVred_2 and KodVred_DopID loads KodVred_3, the same pairing
        /// StajLgot uses.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(KodVred_OsnID))]
        public virtual KodVred_2 KodVred_2 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(KodVred_DopID))]
        public virtual KodVred_3 KodVred_3 { get; set; }
        public virtual OsobUslTruda OsobUslTruda { get; set; }
        public virtual ICollection<StajLgot> StajLgot { get; set; }
        public virtual UslDosrNazn UslDosrNazn { get; set; }
        public virtual TerrUsl TerrUsl { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsSZV_KORR_2017_ID))]
        public virtual FormsSZV_KORR_2017 FormsSZV_KORR_2017 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(FormsSZV_ISH_2017_ID))]
        public virtual FormsSZV_ISH_2017 FormsSZV_ISH_2017 { get; set; }
    }
}
