/*
 * Maps one row of special-condition codes under a FormsSZV_STAJ_2023_StajOsn period. The required
 * FormsSZV_STAJ_2023_StajOsn_ID ties each row to exactly one period, while every other code and
 * rate is nullable and may stay blank. Most lookups are a nullable ID column paired with a virtual
 * navigation property.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Форма: Сведения о стаже (2023 год): Стаж: Код особых условий
/// </summary>
namespace PU.Models
{
    public class FormsSZV_STAJ_2023_StajLgot
    {
        public long ID { get; set; }
        /// <summary>
        /// Required, non-nullable key to the parent period; the ForeignKey attribute below binds it
        /// to the FormsSZV_STAJ_2023_StajOsn navigation.
        /// </summary>
        public long FormsSZV_STAJ_2023_StajOsn_ID { get; set; }
        public long? Number { get; set; }
        public long? TerrUslID { get; set; }
        public decimal? TerrUslKoef { get; set; }
        public decimal? TerrUslStavka { get; set; }
        public long? IschislStrahStajOsnID { get; set; }
        public long? Osn1Param { get; set; }
        public long? Osn2Param { get; set; }
        public long? IschislStrahStajDopID { get; set; }
        public long? OsobUslTrudaID { get; set; }
        public long? KodVred_OsnID { get; set; }
        public long? KodVred_DopID { get; set; }
        public long? UslDosrNaznID { get; set; }
        public long? UslDosrNazn1Param { get; set; }
        public long? UslDosrNazn2Param { get; set; }
        public decimal? UslDosrNaznStavka { get; set; }
        public string WorkplaceNumber { get; set; }
        public long? SpecOcenkaUslTrudaID { get; set; }

        [ForeignKey("FormsSZV_STAJ_2023_StajOsn_ID")]
        public virtual FormsSZV_STAJ_2023_StajOsn FormsSZV_STAJ_2023_StajOsn { get; set; }
        /// <summary>
        /// These navigations carry no attribute, so each is paired with its key by name, navigation
        /// name plus ID, as TerrUsl with TerrUslID; renaming either side breaks that pairing.
        /// </summary>
        public virtual TerrUsl TerrUsl { get; set; }
        public virtual IschislStrahStajOsn IschislStrahStajOsn { get; set; }
        public virtual IschislStrahStajDop IschislStrahStajDop { get; set; }
        public virtual OsobUslTruda OsobUslTruda { get; set; }
        /// <summary>
        /// KodVred_OsnID and KodVred_DopID point to two different lookup types, KodVred_2 and
        /// KodVred_3, so each navigation names its key explicitly.
        /// </summary>
        [ForeignKey("KodVred_OsnID")]
        public virtual KodVred_2 KodVred_2 { get; set; }
        [ForeignKey("KodVred_DopID")]
        public virtual KodVred_3 KodVred_3 { get; set; }
        public virtual UslDosrNazn UslDosrNazn { get; set; }
        public virtual SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }
    }
}
