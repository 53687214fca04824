/*
 * Maps one ZP row under a staff row. It has optional links to department, post, category,
 * SpecOcenkaUslTruda and DictionaryKY, a set of small byte and decimal values, and four child
 * collections: zvan, vipl, souz and schr. Clone copies the row with all four collections and is
 * called from FormsZP_Razd_1_Staff.Clone.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

/// <summary>
/// Разработка для ВУ-6
/// </summary>
namespace PU.Models
{
    public class FormsZP_Razd_1_ZP
    {
        /// <summary>
        /// All four collections start as empty sets, and Clone depends on that: it calls Select on
        /// each one, so a collection set to null would throw there.
        /// </summary>
        public FormsZP_Razd_1_ZP()
        {
            this.FormsZP_Razd_1_ZP_zvan = new HashSet<FormsZP_Razd_1_ZP_zvan>();
            this.FormsZP_Razd_1_ZP_vipl = new HashSet<FormsZP_Razd_1_ZP_vipl>();
            this.FormsZP_Razd_1_ZP_souz = new HashSet<FormsZP_Razd_1_ZP_souz>();
            this.FormsZP_Razd_1_ZP_schr = new HashSet<FormsZP_Razd_1_ZP_schr>();
        }
        public long ID { get; set; }
        public long FormsZP_Razd_1_Staff_ID { get; set; }
        public long? DepartmentID { get; set; }
        public long? PostID { get; set; }
        public long? CategoryID { get; set; }
        /// <summary>
        /// VredID is bound to SpecOcenkaUslTruda and KY to DictionaryKY through the ForeignKey
        /// attributes below, since neither key name matches its navigation by convention.
        /// </summary>
        public long? VredID { get; set; }
        public byte? Deal_Type { get; set; }
        public byte? Deal_Time { get; set; }
        public long? KY { get; set; }
        public byte? Level { get; set; }
        public byte? Attestat { get; set; }
        public decimal? StatEd { get; set; }
        public byte? SysOplat { get; set; }
        public decimal? RabNorm { get; set; }
        public decimal? RabFakt { get; set; }
        [ForeignKey("FormsZP_Razd_1_Staff_ID")]
        public virtual FormsZP_Razd_1_Staff FormsZP_Razd_1_Staff { get; set; }
        [ForeignKey("DepartmentID")]
        public virtual Department Department { get; set; }
        [ForeignKey("PostID")]
        public virtual DictionaryPost DictionaryPost { get; set; }
        [ForeignKey("CategoryID")]
        public virtual DictionaryCategory DictionaryCategory { get; set; }
        [ForeignKey("VredID")]
        public virtual SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }
        [ForeignKey("KY")]
        public virtual DictionaryKY DictionaryKY { get; set; }
        public virtual ICollection<FormsZP_Razd_1_ZP_zvan> FormsZP_Razd_1_ZP_zvan { get; set; }
        public virtual ICollection<FormsZP_Razd_1_ZP_vipl> FormsZP_Razd_1_ZP_vipl { get; set; }
        public virtual ICollection<FormsZP_Razd_1_ZP_souz> FormsZP_Razd_1_ZP_souz { get; set; }
        public virtual ICollection<FormsZP_Razd_1_ZP_schr> FormsZP_Razd_1_ZP_schr { get; set; }

        /// <summary>
        /// Copies every scalar column except ID and FormsZP_Razd_1_Staff_ID. The lookup keys are
        /// kept, so the copy points to the same dictionary rows. Each child of the four collections
        /// is cloned into a new list. For example, a row with 2 vipl and 1 zvan entries gets 2 new
        /// vipl and 1 new zvan objects, all with ID 0. Navigation properties stay null in the copy.
        /// </summary>
        public FormsZP_Razd_1_ZP Clone()
        {
            var nF = new FormsZP_Razd_1_ZP
            {
                DepartmentID = this.DepartmentID,
                PostID = this.PostID,
                CategoryID = this.CategoryID,
                VredID = this.VredID,
                Deal_Type = this.Deal_Type,
                Deal_Time = this.Deal_Time,
                KY = this.KY,
                Level = this.Level,
                Attestat = this.Attestat,
                StatEd = this.StatEd,
                SysOplat = this.SysOplat,
                RabNorm = this.RabNorm,
                RabFakt = this.RabFakt,
                FormsZP_Razd_1_ZP_souz = this.FormsZP_Razd_1_ZP_souz.Select(x => x.Clone()).ToList(),
                FormsZP_Razd_1_ZP_zvan = this.FormsZP_Razd_1_ZP_zvan.Select(x => x.Clone()).ToList(),
                FormsZP_Razd_1_ZP_schr = this.FormsZP_Razd_1_ZP_schr.Select(x => x.Clone()).ToList(),
                FormsZP_Razd_1_ZP_vipl = this.FormsZP_Razd_1_ZP_vipl.Select(x => x.Clone()).ToList()
            };
            return nF;
        }
    }
}
