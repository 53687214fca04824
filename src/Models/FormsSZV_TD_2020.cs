/*
 * Maps the header of one FormsSZV_TD_2020 form: the owning insurer, an optional year, month and
 * annulment data, and the signer's details. Its staff rows hang off FormsSZV_TD_2020_Staff.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Формы: Сведения о трудовой деятельности (2020 год): Общие
/// </summary>
namespace PU.Models
{
    public class FormsSZV_TD_2020
    {
        public FormsSZV_TD_2020()
        {
            this.FormsSZV_TD_2020_Staff = new HashSet<FormsSZV_TD_2020_Staff>();
        }
        public long ID { get; set; }
        public long InsurerID { get; set; }
        public short? Year { get; set; }
        public byte? Month { get; set; }
        public bool? Annuled { get; set; }
        public DateTime? AnnulDate { get; set; }

        public DateTime DateFilling { get; set; }
        public string ConfirmDolgn { get; set; }
        public string ConfirmLastName { get; set; }
        public string ConfirmFirstName { get; set; }
        public string ConfirmMiddleName { get; set; }

        public long? AssigneeID { get; set; }

        [ForeignKey("InsurerID")]
        public virtual Insurer Insurer { get; set; }
        /// <summary>
        /// Assignee has no ForeignKey attribute and pairs with the nullable AssigneeID by name, so
        /// a form may have no assignee while InsurerID stays required.
        /// </summary>
        public virtual Insurer Assignee { get; set; }
        public virtual ICollection<FormsSZV_TD_2020_Staff> FormsSZV_TD_2020_Staff { get; set; }
    }
}
