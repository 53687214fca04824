/*
 * Standalone payment record tied directly to an Insurer and an optional Department rather than to
 * a FormsEFS_2023. It owns the FormsDSW_3_Staff amounts for each employee.
 */
using System;
using System.Collections.Generic;

namespace PU.Models;

public class FormsDSW_3
{
    public FormsDSW_3()
    {
        FormsDSW_3_Staff = new HashSet<FormsDSW_3_Staff>();
    }

    public long ID { get; set; }
    /// <summary>
    /// Nullable key, so a record may have no department.
    /// </summary>
    public long? DepartmentID { get; set; }
    public short YEAR { get; set; }
    public string NUMBERPAYMENT { get; set; }
    public DateTime DATEPAYMENT { get; set; } // Дата внесения платежа
    public DateTime DATEEXECUTPAYMENT { get; set; } // Дата исполнения платежа
    /// <summary>
    /// Nullable flag, so null stays distinct from false.
    /// </summary>
    public bool? DISPATCHPFR { get; set; }
    public long InsurerID { get; set; }
    public DateTime DateFilling { get; set; }
    public virtual Department Department { get; set; }
    public virtual Insurer Insurer { get; set; }

    public virtual ICollection<FormsDSW_3_Staff> FormsDSW_3_Staff { get; set; }
}
