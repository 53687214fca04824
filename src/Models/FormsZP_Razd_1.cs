/*
 * Maps one FormsZP_Razd_1 section under a FormsEFS_2023 form, holding Year, Month, Type and
 * optional Year_KO and Month_KO. It owns a tree of FormsZP_Razd_1_Staff rows that Clone copies
 * whole.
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
    public class FormsZP_Razd_1
    {
        public FormsZP_Razd_1()
        {
            this.FormsZP_Razd_1_Staff = new HashSet<FormsZP_Razd_1_Staff>();
        }
        public long ID { get; set; }
        public long FormsEFS_2023_ID { get; set; }
        public short Year { get; set; }
        public byte Month { get; set; }
        /// <summary>
        /// Тип (о/к)
        /// </summary>
        public byte Type { get; set; }
        public short? Year_KO { get; set; }
        public byte? Month_KO { get; set; }
        [ForeignKey("FormsEFS_2023_ID")]
        public virtual FormsEFS_2023 FormsEFS_2023 { get; set; }
        public virtual ICollection<FormsZP_Razd_1_Staff> FormsZP_Razd_1_Staff { get; set; }

        /// <summary>
        /// Returns a detached deep copy: the scalar values plus a clone of each staff row, which in
        /// turn clones its ZP rows. ID and FormsEFS_2023_ID stay 0. For example, 2 staff rows of 3
        /// ZP rows each yield 2 new staff objects with 3 new ZP rows each.
        /// </summary>
        public FormsZP_Razd_1 Clone()
        {
            FormsZP_Razd_1 nF = new FormsZP_Razd_1
            {
                Year = this.Year,
                Month = this.Month,
                Type = this.Type,
                Year_KO = this.Year_KO,
                Month_KO = this.Month_KO,
                FormsZP_Razd_1_Staff = this.FormsZP_Razd_1_Staff.Select(x => x.Clone()).ToList(),
            };
            return nF;
        }
    }
}
