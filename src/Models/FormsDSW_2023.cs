/*
 * Payment record within a 2023 FormsEFS_2023 report, with a year, a correction number, a payment
 * number and two dates. It owns the per-employee FormsDSW_2023_Staff amounts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsDSW_2023
{
    public FormsDSW_2023()
    {
        FormsDSW_2023_Staff = new HashSet<FormsDSW_2023_Staff>();
    }

    public long ID { get; set; }
    public long FormsEFS_2023_ID { get; set; }
    public short YEAR { get; set; }
    public long NUM { get; set; } // Номер корректировки
    public string NUMBERPAYMENT { get; set; }
    /// <summary>
    /// Both payment dates are non-nullable DateTime, so an unset value is DateTime.MinValue rather
    /// than null.
    /// </summary>
    public DateTime DATEPAYMENT { get; set; } // Дата внесения платежа
    public DateTime DATEEXECUTPAYMENT { get; set; } // Дата исполнения платежа
    [ForeignKey("FormsEFS_2023_ID")] public virtual FormsEFS_2023 FormsEFS_2023 { get; set; }

    public virtual ICollection<FormsDSW_2023_Staff> FormsDSW_2023_Staff { get; set; }
}
