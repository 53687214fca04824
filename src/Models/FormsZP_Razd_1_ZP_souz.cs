/*
 * Maps one souz entry of a ZP row: a byte Num and a Code kept as a plain string with no foreign
 * key, so no link is enforced for it here.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Разработка для ВУ-6
/// </summary>
namespace PU.Models
{
    public class FormsZP_Razd_1_ZP_souz
    {
        public long ID { get; set; }
        public long FormsZP_Razd_1_ZP_ID { get; set; }
        /// <summary>
        /// Типо ссылка на список союзов
        /// </summary>
        public string Code { get; set; }
        public byte Num { get; set; }

        [ForeignKey("FormsZP_Razd_1_ZP_ID")]
        public virtual FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }

        /// <summary>
        /// Copies Code and Num only; the new entry has ID 0 and no parent key, and takes its parent
        /// from the collection it is added to.
        /// </summary>
        public FormsZP_Razd_1_ZP_souz Clone()
        {
            var nF = new FormsZP_Razd_1_ZP_souz
            {
                Code = this.Code,
                Num = this.Num
            };
            return nF;
        }
    }
}
