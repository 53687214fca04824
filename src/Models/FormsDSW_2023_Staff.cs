/*
 * Per-employee pair of nullable amounts in a FormsDSW_2023 payment, linked to that payment through
 * FormsDSW_2023_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsDSW_2023_Staff
{
    public long ID { get; set; }
    public long FormsDSW_2023_ID { get; set; }
    public long StaffID { get; set; }
    public decimal? SUMFEEPFR_EMPLOYERS { get; set; }
    public decimal? SUMFEEPFR_PAYER { get; set; }
    [ForeignKey("FormsDSW_2023_ID")] public virtual FormsDSW_2023 FormsDSW_2023 { get; set; }

    /// <summary>
    /// NotMapped, so the mapping never loads it from StaffID; code must assign it itself.
    /// </summary>
    [NotMapped] public virtual Staff Staff { get; set; }
}
