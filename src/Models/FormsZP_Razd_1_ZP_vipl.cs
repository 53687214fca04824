/*
 * Maps one vipl entry of a ZP row: a required ViplataID bound to DictionaryViplati, plus two
 * decimals, Sum and Fixed.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

/// <summary>
/// Таблица выплат для разработки ВУ-6
/// </summary>
namespace PU.Models
{
    public class FormsZP_Razd_1_ZP_vipl
    {
        public long ID { get; set; }
        public long FormsZP_Razd_1_ZP_ID { get; set; }
        public long ViplataID { get; set; }
        public decimal Sum { get; set; }
        public decimal Fixed { get; set; }

        [ForeignKey("FormsZP_Razd_1_ZP_ID")]
        public virtual FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }
        [ForeignKey("ViplataID")]
        public virtual DictionaryViplati DictionaryViplati { get; set; }

        /// <summary>
        /// Copies ViplataID, Sum and Fixed, so the copy names the same DictionaryViplati entry. ID
        /// and FormsZP_Razd_1_ZP_ID stay 0, and both navigations stay null.
        /// </summary>
        public FormsZP_Razd_1_ZP_vipl Clone()
        {
            var nF = new FormsZP_Razd_1_ZP_vipl
            {
                ViplataID = this.ViplataID,
                Sum = this.Sum,
                Fixed = this.Fixed
            };
            return nF;
        }
    }
}
