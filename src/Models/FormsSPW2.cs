/*
 * Holds one form record for a single staff member in a given Year and Quarter, linked to its type,
 * payer category, staff row and StajOsn rows both by ID and by navigation properties. The nullable
 * keys InsurerID and PlatCategoryID make those links optional, while StaffID and TypeInfoID always
 * hold a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSPW2
    {
        public FormsSPW2()
        {
            // The set starts empty so callers can add StajOsn rows to a new record without a null
            // check.
            StajOsn = new HashSet<StajOsn>();
        }

        public long ID { get; set; }
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public long StaffID { get; set; }
        public long? PlatCategoryID { get; set; }
        public long TypeInfoID { get; set; }
        public short? YearKorr { get; set; }
        public byte? QuarterKorr { get; set; }
        public DateTime DateComposit { get; set; }
        public DateTime DateFilling { get; set; }
        public byte? ExistsInsurOPS { get; set; }
        public byte? ExistsInsurDop { get; set; }
        public byte? DispatchPFR { get; set; }


        public virtual TypeInfo TypeInfo { get; set; }
        public virtual PlatCategory PlatCategory { get; set; }
        public virtual ICollection<StajOsn> StajOsn { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
