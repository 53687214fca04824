/*
 * Header of a 2023 DNP report, owned by one FormsEFS_2023 through FormsEFS_2023_ID. It parents
 * FormsDNP_2023_OSN rows, which in turn hold FormsDNP_2023_OUT rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsDNP_2023
{
    public FormsDNP_2023()
    {
        FormsDNP_2023_OSN = new HashSet<FormsDNP_2023_OSN>();
    }

    public long ID { get; set; }
    public long FormsEFS_2023_ID { get; set; }
    public short Year { get; set; }
    public byte Code { get; set; }
    /// <summary>
    /// Nullable, unlike Year, so it may be left empty.
    /// </summary>
    public short? YearKor { get; set; }
    /// <summary>
    /// Decimal, so fractional values fit, while StaffCountFakt holds whole numbers only.
    /// </summary>
    public decimal StaffCountShtat { get; set; }
    public int StaffCountFakt { get; set; }
    [ForeignKey("FormsEFS_2023_ID")] public virtual FormsEFS_2023 FormsEFS_2023 { get; set; }

    public virtual ICollection<FormsDNP_2023_OSN> FormsDNP_2023_OSN { get; set; }
}
