/*
 * Entity for a numbered child row of one StajOsn. It carries the same codes and parameters as its
 * parent, but without a date range of its own. Each code key is nullable and paired with a
 * navigation. StajOsnID is not nullable, so every row must belong to a StajOsn, and that parent's
 * StajLgot collection holds it.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class StajLgot
    {
        public long ID { get; set; }
        public long StajOsnID { get; set; }
        public Nullable<long> Number { get; set; }
        public Nullable<long> KodVred_OsnID { get; set; }
        public Nullable<long> KodVred_DopID { get; set; }
        public Nullable<long> TerrUslID { get; set; }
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
        public Nullable<decimal> TerrUslKoef { get; set; }
    
        public virtual Dolgn Dolgn { get; set; }
        public virtual IschislStrahStajDop IschislStrahStajDop { get; set; }
        public virtual IschislStrahStajOsn IschislStrahStajOsn { get; set; }
        /// <summary>
        /// The KodVred keys point to differently named types, so the ForeignKey attribute names the
        /// key for each navigation. KodVred_OsnID loads KodVred_2, and KodVred_DopID loads
        /// KodVred_3.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(KodVred_OsnID))]
        public virtual KodVred_2 KodVred_2 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(KodVred_DopID))]
        public virtual KodVred_3 KodVred_3 { get; set; }
        public virtual OsobUslTruda OsobUslTruda { get; set; }
        public virtual UslDosrNazn UslDosrNazn { get; set; }
        public virtual TerrUsl TerrUsl { get; set; }
        public virtual StajOsn StajOsn { get; set; }
    }
}
