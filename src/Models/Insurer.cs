/*
 * Holds one insurer: registration numbers, name parts, tax and statistics codes, contacts, signer
 * names and positions, and flags for which signers are printed. Apart from the DictionaryOrgType
 * link through OrgTypeID, every reference is a plain string or number with no navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Страхователь (организация или ИП). TypePayer 0 is an organisation, any other value an ИП.
    /// CategoryIP holds the code of DictionaryCategoryIP, not a key.
    /// </summary>
    public class Insurer
    {
        public long ID { get; set; }
        public string RegNum { get; set; } // Регистрационный номер в ПФР
        public string RegNumOld { get; set; }
        public string Name { get; set; }
        public string NameShort { get; set; }
        /// <summary>
        /// The person name parts are stored apart from Name and NameShort, and nothing here keeps
        /// the two sets in step.
        /// </summary>
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string INN { get; set; }
        public string KPP { get; set; }
        public string OKPO { get; set; }
        public string OKFS { get; set; }
        public string OKOGU { get; set; }
        public string OKTMO { get; set; }
        public string OKWED { get; set; }
        public string OrgLegalForm { get; set; }
        public string EGRIP { get; set; }
        public string EGRUL { get; set; }
        public string PhoneContact { get; set; }
        public string Mail { get; set; }
        public string OID { get; set; }
        public string TOSP { get; set; }
        public string CategoryIP { get; set; }
        public string InsuranceNumber { get; set; }
        /// <summary>
        /// ControlNumber is a nullable byte kept apart from InsuranceNumber; nothing here checks
        /// one against the other.
        /// </summary>
        public byte? ControlNumber { get; set; }
        public short? YearBirth { get; set; }
        public byte? TypePayer { get; set; }
        public long? OrgTypeID { get; set; }
        public string BossFIO { get; set; }
        public string BossDolgn { get; set; }
        public string BossFIODop { get; set; }
        public string BossDolgnDop { get; set; }
        public string BuchgFIO { get; set; }
        public string PerformerFIO { get; set; }
        public string PerformerDolgn { get; set; }
        /// <summary>
        /// The four print flags are nullable, so null is distinct from false for each signer.
        /// </summary>
        public bool? BossPrint { get; set; }
        public bool? BossDopPrint { get; set; }
        public bool? BuchgPrint { get; set; }
        public bool? PerformerPrint { get; set; }

        /// <summary>
        /// OrgTypeID is optional, so an insurer may have no legal form row.
        /// </summary>
        [ForeignKey("OrgTypeID")]
        public virtual DictionaryOrgType DictionaryOrgType { get; set; }
    }
}
