/*
 * Links one Staff row to one FormsSZV_M_2016 form, and the ForeignKey attribute binds the form
 * side to FormsSZV_M_2016_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_M_2016_Staff
    {
        public long ID { get; set; }
        public long FormsSZV_M_2016_ID { get; set; }
        public long StaffID { get; set; }


        [ForeignKey("FormsSZV_M_2016_ID")]
        public virtual FormsSZV_M_2016 FormsSZV_M_2016 { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
