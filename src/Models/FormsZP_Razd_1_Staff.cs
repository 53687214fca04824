/*
 * Maps one staff row of a FormsZP_Razd_1 section. It holds a Staff reference, a Period_S to
 * Period_PO span and an Exclude byte, with the FormsZP_Razd_1_ZP rows beneath it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

/// <summary>
/// Разработка для ВУ-6
/// </summary>
namespace PU.Models
{
    public class FormsZP_Razd_1_Staff
    {
        public FormsZP_Razd_1_Staff()
        {
            this.FormsZP_Razd_1_ZP = new HashSet<FormsZP_Razd_1_ZP>();
        }
        public long ID { get; set; }
        public long FormsZP_Razd_1_ID { get; set; }
        public long StaffID { get; set; }
        public DateTime Period_S { get; set; }
        public DateTime Period_PO { get; set; }
        public byte Exclude { get; set; }
        [ForeignKey("FormsZP_Razd_1_ID")]
        public virtual FormsZP_Razd_1 FormsZP_Razd_1 { get; set; }
        public virtual ICollection<FormsZP_Razd_1_ZP> FormsZP_Razd_1_ZP { get; set; }
        public virtual Staff Staff { get; set; }

        /// <summary>
        /// Copies StaffID, the period and Exclude, so the copy still names the same Staff record,
        /// and clones each ZP row. ID and FormsZP_Razd_1_ID stay 0; the copy joins a section only
        /// by being placed in that section's collection, as FormsZP_Razd_1.Clone does.
        /// </summary>
        public FormsZP_Razd_1_Staff Clone()
        {
            var nF = new FormsZP_Razd_1_Staff
            {
                StaffID = this.StaffID,
                Period_S = this.Period_S,
                Period_PO = this.Period_PO,
                Exclude = this.Exclude,
                FormsZP_Razd_1_ZP = FormsZP_Razd_1_ZP.Select(x => x.Clone()).ToList()
            };

            return nF;
        }
    }
}
