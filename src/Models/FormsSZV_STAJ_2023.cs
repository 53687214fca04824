/*
 * Holds one staff member's record for a Year and Code under a FormsEFS_2023 form, and owns its
 * FormsSZV_STAJ_2023_StajOsn rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_STAJ_2023
    {
        public FormsSZV_STAJ_2023()
        {
            FormsSZV_STAJ_2023_StajOsn = new HashSet<FormsSZV_STAJ_2023_StajOsn>();
        }

        public long ID { get; set; }
        public long FormsEFS_2023_ID { get; set; }
        public long StaffID { get; set; }
        public short Year { get; set; }
        public byte Code { get; set; }
        /// <summary>
        /// YearKor is nullable, so a record may leave it unset. FormsEFS_2023_ID and StaffID are
        /// not nullable, so each record always has a parent form and a staff member.
        /// </summary>
        public short? YearKor { get; set; }

        [ForeignKey("FormsEFS_2023_ID")]
        public virtual FormsEFS_2023 FormsEFS_2023 { get; set; }
        public virtual Staff Staff { get; set; }
        public virtual ICollection<FormsSZV_STAJ_2023_StajOsn> FormsSZV_STAJ_2023_StajOsn { get; set; }
    }
}
