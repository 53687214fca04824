/*
 * Per-employee pair of nullable amounts in a FormsDSW_3 payment, linked through FormsDSW_3_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsDSW_3_Staff
{
    public long ID { get; set; }
    public long FormsDSW_3_ID { get; set; }
    public long StaffID { get; set; }
    public decimal? SUMFEEPFR_EMPLOYERS { get; set; }
    public decimal? SUMFEEPFR_PAYER { get; set; }
    [ForeignKey("FormsDSW_3_ID")] public virtual FormsDSW_3 FormsDSW_3 { get; set; }

    /// <summary>
    /// Mapped navigation, unlike the NotMapped one in FormsDSW_2023_Staff; it pairs with StaffID by
    /// naming convention.
    /// </summary>
    public virtual Staff Staff { get; set; }
}
