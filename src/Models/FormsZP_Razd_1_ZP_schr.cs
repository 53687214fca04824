/*
 * Maps one schr entry of a ZP row as a string Code with a decimal Count.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Разработка для ВУ-6
/// </summary>
namespace PU.Models
{
    public class FormsZP_Razd_1_ZP_schr
    {
        public long ID { get; set; }
        public long FormsZP_Razd_1_ZP_ID { get; set; }
        public string Code { get; set; }
        public decimal Count { get; set; }

        [ForeignKey("FormsZP_Razd_1_ZP_ID")]
        public virtual FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }

        /// <summary>
        /// Copies only Code and Count. ID and FormsZP_Razd_1_ZP_ID stay 0, so the copy joins a ZP
        /// row only through that row's collection, as FormsZP_Razd_1_ZP.Clone does.
        /// </summary>
        public FormsZP_Razd_1_ZP_schr Clone()
        {
            var nF = new FormsZP_Razd_1_ZP_schr
            {
                Code = this.Code,
                Count = this.Count
            };
            return nF;
        }
    }
}
