/*
 * Two record shapes made only of auto-properties, with no behaviour, so any rule on the values
 * lies with the code that fills or reads them. ZAGS_Born groups its fields by the prefixes c, m
 * and f. ZAGS_Death keeps one person's names and birth data, a death date, two address blocks and
 * an act group. Every date and small number is nullable, so an unset value stays null rather than
 * becoming DateTime.MinValue or zero.
 */
using Avalonia.Controls;
using DynamicData;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reactive.Linq;

namespace PU.Models
{
    /// <summary>
    /// The m and f groups match each other field for field; the c group has Sex where they have
    /// Citizenship, and it adds the Akt_ and Svid_ fields.
    /// </summary>
    public class ZAGS_Born
    {
        public long ID { get; set; }
        public String cLastName { get; set; }
        public String cFirstName { get; set; }
        public String cMiddleName { get; set; }
        /// <summary>
        /// Being a nullable byte, an unset value is null and stays distinct from a stored 0.
        /// </summary>
        public Byte? cSex { get; set; }
        /// <summary>
        /// The full date sits beside a type code and separate day, month and year parts, each
        /// nullable on its own, so a record can hold some parts without a complete DateTime.
        /// </summary>
        public DateTime? cDateBirth { get; set; }
        public short? cType_DateBirth { get; set; }
        public short? cDateBirthDay_Os { get; set; }
        public short? cDateBirthMonth_Os { get; set; }
        public short? cDateBirthYear_Os { get; set; }
        public short? cType_PlaceBirth { get; set; }
        public String cPunkt { get; set; }
        public String cDistr { get; set; }
        public String cRegion { get; set; }
        public String cCountry { get; set; }
        /// <summary>
        /// The Akt_ fields and the Svid_ fields below each bundle a number, a date and an OrgZags
        /// string, and Svid_ adds a series.
        /// </summary>
        public String cAkt_Num { get; set; }
        public DateTime? cAkt_Date { get; set; }
        public String cAkt_OrgZags { get; set; }
        public String cSvid_Ser { get; set; }
        public String cSvid_Num { get; set; }
        public DateTime? cSvid_Date { get; set; }
        public String cSvid_OrgZags { get; set; }
        /// <summary>
        /// Start of the m group, which has no act or certificate fields.
        /// </summary>
        public String mLastName { get; set; }
        public String mFirstName { get; set; }
        public String mMiddleName { get; set; }
        public String mCitizenship { get; set; }
        public DateTime? mDateBirth { get; set; }
        public short? mType_DateBirth { get; set; }
        public short? mDateBirthDay_Os { get; set; }
        public short? mDateBirthMonth_Os { get; set; }
        public short? mDateBirthYear_Os { get; set; }
        public short? mType_PlaceBirth { get; set; }
        public String mPunkt { get; set; }
        public String mDistr { get; set; }
        public String mRegion { get; set; }
        public String mCountry { get; set; }
        /// <summary>
        /// The f group repeats the m group's names and order with only the prefix changed, so code
        /// that maps one group onto the other can pair properties by name.
        /// </summary>
        public String fLastName { get; set; }
        public String fFirstName { get; set; }
        public String fMiddleName { get; set; }
        public String fCitizenship { get; set; }
        public DateTime? fDateBirth { get; set; }
        public short? fType_DateBirth { get; set; }
        public short? fDateBirthDay_Os { get; set; }
        public short? fDateBirthMonth_Os { get; set; }
        public short? fDateBirthYear_Os { get; set; }
        public short? fType_PlaceBirth { get; set; }
        public String fPunkt { get; set; }
        public String fDistr { get; set; }
        public String fRegion { get; set; }
        public String fCountry { get; set; }
    }
    /// <summary>
    /// Each of the nine address parts, Region through Kvart, appears as a plain string paired with
    /// a _sokr string, once in a Death block and once in a Last block.
    /// </summary>
    public class ZAGS_Death
    {
        public long ID { get; set; }
        public String LastName { get; set; }
        public String FirstName { get; set; }
        public String MiddleName { get; set; }
        public Byte? Sex { get; set; }
        public DateTime? DateBirth { get; set; }
        public short? Type_DateBirth { get; set; }
        public short? DateBirthDay_Os { get; set; }
        public short? DateBirthMonth_Os { get; set; }
        public short? DateBirthYear_Os { get; set; }
        public short? Type_PlaceBirth { get; set; }
        public String PunktBirth { get; set; }
        public String DistrBirth { get; set; }
        public String RegionBirth { get; set; }
        public String CountryBirth { get; set; }
        /// <summary>
        /// The death date follows the birth date's pattern of a nullable DateTime, a type code and
        /// separate day, month and year parts, but it has no place-type field.
        /// </summary>
        public DateTime? DateDeath { get; set; }
        public short? Type_DateDeath { get; set; }
        public short? DateDeathDay_Os { get; set; }
        public short? DateDeathMonth_Os { get; set; }
        public short? DateDeathYear_Os { get; set; }
        /// <summary>
        /// Each _sokr property pairs with the string just above it, and nothing here keeps the two
        /// in step.
        /// </summary>
        public String RegionDeath { get; set; }
        public String RegionDeath_sokr { get; set; }
        public String DistrDeath { get; set; }
        public String DistrDeath_sokr { get; set; }
        public String CityDeath { get; set; }
        public String CityDeath_sokr { get; set; }
        public String PunktDeath { get; set; }
        public String PunktDeath_sokr { get; set; }
        public String StreetDeath { get; set; }
        public String StreetDeath_sokr { get; set; }
        public String DomDeath { get; set; }
        public String DomDeath_sokr { get; set; }
        public String StroenDeath { get; set; }
        public String StroenDeath_sokr { get; set; }
        public String KorpDeath { get; set; }
        public String KorpDeath_sokr { get; set; }
        public String KvartDeath { get; set; }
        public String KvartDeath_sokr { get; set; }
        /// <summary>
        /// The Last block repeats the Death block's nine parts and pairs in the same order.
        /// </summary>
        public String RegionLast { get; set; }
        public String RegionLast_sokr { get; set; }
        public String DistrLast { get; set; }
        public String DistrLast_sokr { get; set; }
        public String CityLast { get; set; }
        public String CityLast_sokr { get; set; }
        public String PunktLast { get; set; }
        public String PunktLast_sokr { get; set; }
        public String StreetLast { get; set; }
        public String StreetLast_sokr { get; set; }
        public String DomLast { get; set; }
        public String DomLast_sokr { get; set; }
        public String StroenLast { get; set; }
        public String StroenLast_sokr { get; set; }
        public String KorpLast { get; set; }
        public String KorpLast_sokr { get; set; }
        public String KvartLast { get; set; }
        public String KvartLast_sokr { get; set; }
        /// <summary>
        /// Only the act group appears here, with no Svid_ fields as in ZAGS_Born.
        /// </summary>
        public String Akt_Num { get; set; }
        public DateTime? Akt_Date { get; set; }
        public String Akt_OrgZags { get; set; }
    }


}
