/*
 * Maps one zvan entry of a ZP row: a free-text Zvan plus optional UchID and PochID, bound to
 * DictionaryZvUch and DictionaryZvPoch.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Разработка для ВУ-6
/// </summary>
namespace PU.Models
{
    public class FormsZP_Razd_1_ZP_zvan
    {
        public long ID { get; set; }
        public long FormsZP_Razd_1_ZP_ID { get; set; }
        public string Zvan { get; set; }
        public long? UchID { get; set; }
        public long? PochID { get; set; }

        [ForeignKey("FormsZP_Razd_1_ZP_ID")]
        public virtual FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }
        [ForeignKey("UchID")]
        public virtual DictionaryZvUch DictionaryZvUch { get; set; }
        [ForeignKey("PochID")]
        public virtual DictionaryZvPoch DictionaryZvPoch { get; set; }

        /// <summary>
        /// Copies Zvan and both optional keys as they are, null included, so the copy points to the
        /// same dictionary rows. ID and FormsZP_Razd_1_ZP_ID stay 0, and the copy has no parent of
        /// its own.
        /// </summary>
        public FormsZP_Razd_1_ZP_zvan Clone()
        {
            var nF = new FormsZP_Razd_1_ZP_zvan
            {
                Zvan = this.Zvan,
                UchID = this.UchID,
                PochID = this.PochID
            };
            return nF;
        }
    }
}
