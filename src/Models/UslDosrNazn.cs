/*
 * Reference row for early pension grounds, with an AKT text, an optional validity range and an
 * optional link to a UslDosrNaznEdIzm row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: основание досрочного назначения пенсии.
    /// </summary>
    public class UslDosrNazn
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string AKT { get; set; }
        /// <summary>
        /// Either end of the validity range may be null.
        /// </summary>
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
        public long? UslDosrNaznEdIzmID { get; set; }

        public virtual UslDosrNaznEdIzm UslDosrNaznEdIzm { get; set; }
    }
}
