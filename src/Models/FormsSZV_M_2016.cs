/*
 * Holds a form header for one insurer, YEAR and MONTH, with its type and the staff it covers as
 * FormsSZV_M_2016_Staff rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsSZV_M_2016
    {
        public FormsSZV_M_2016()
        {
            // The set starts empty, so staff rows can be added to a new form directly.
            FormsSZV_M_2016_Staff = new HashSet<FormsSZV_M_2016_Staff>();
        }

        public long ID { get; set; }
        public short YEAR { get; set; }
        public byte MONTH { get; set; }
        public long InsurerID { get; set; }
        public long TypeInfoID { get; set; }
        public DateTime DateFilling { get; set; }

        public virtual TypeInfo TypeInfo { get; set; }
        public virtual Insurer Insurer { get; set; }
        public virtual ICollection<FormsSZV_M_2016_Staff> FormsSZV_M_2016_Staff { get; set; }
    }
}
