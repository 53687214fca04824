using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Подразделение страхователя; ParentID points to the parent department (null at the top).
    /// </summary>
    public class Department
    {
        public Department()
        {
            FormsDSW_3 = new HashSet<FormsDSW_3>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public long? ParentID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string OID { get; set; }

        public virtual Insurer Insurer { get; set; }
        public virtual ICollection<FormsDSW_3> FormsDSW_3 { get; set; }
    }
}
