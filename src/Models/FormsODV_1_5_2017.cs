/*
 * One workplace row of an ODV-1 pack, with a short Num for its row number. FormsODV_1_2017_ID ties
 * the row to its parent pack, and the row owns a collection of FormsODV_1_5_2017_OUT rows, which
 * the constructor starts empty so children can be added before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// ОДВ-1 (2017), раздел 5: перечень рабочих мест с особыми условиями труда. Department is text here.
    /// </summary>
    public class FormsODV_1_5_2017
    {
        public FormsODV_1_5_2017()
        {
            FormsODV_1_5_2017_OUT = new HashSet<FormsODV_1_5_2017_OUT>();
        }

        public long ID { get; set; }
        public long FormsODV_1_2017_ID { get; set; }
        public short Num { get; set; }
        public string Department { get; set; }
        public string Profession { get; set; }
        /// <summary>
        /// The staff count on the establishment is a nullable decimal, while the actual count is a
        /// nullable whole number.
        /// </summary>
        public decimal? StaffCountShtat { get; set; }
        public long? StaffCountFakt { get; set; }
        public string DocsName { get; set; }
        public string VidRabotFakt { get; set; }

        [ForeignKey("FormsODV_1_2017_ID")]
        public virtual FormsODV_1_2017 FormsODV_1_2017 { get; set; }
        public virtual ICollection<FormsODV_1_5_2017_OUT> FormsODV_1_5_2017_OUT { get; set; }
    }
}
