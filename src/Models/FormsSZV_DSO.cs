/*
 * Holds one form header per insurer and Year, with the signer's position and name, and owns its
 * per-staff rows in FormsSZV_DSO_Staff.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_DSO
    {
        public FormsSZV_DSO()
        {
            FormsSZV_DSO_Staff = new HashSet<FormsSZV_DSO_Staff>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public string Type { get; set; }
        public short Year { get; set; }
        public short? YearKor { get; set; }
        public DateTime DateFilling { get; set; }
        public string ConfirmDolgn { get; set; }
        public string ConfirmLastName { get; set; }
        public string ConfirmFirstName { get; set; }
        public string ConfirmMiddleName { get; set; }
        public long? AssigneeID { get; set; }
        
        /// <summary>
        /// This link is bound to InsurerID, which is a non-nullable key, so every form must point
        /// at an insurer.
        /// </summary>
        [ForeignKey("InsurerID")]
        public virtual Insurer Insurer { get; set; }
        
        /// <summary>
        /// This is a second Insurer link, and AssigneeID is nullable, so a form may have no
        /// assignee.
        /// </summary>
        public virtual Insurer Assignee { get; set; }
        
        public virtual ICollection<FormsSZV_DSO_Staff> FormsSZV_DSO_Staff { get; set; }
    }
}
