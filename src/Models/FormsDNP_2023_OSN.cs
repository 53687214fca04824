/*
 * Row of a DNP report giving a department and profession with staffing counts, work type and
 * document names. It attaches to its FormsDNP_2023 through FormsDNP_2023_ID and owns
 * FormsDNP_2023_OUT rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsDNP_2023_OSN
{
    public FormsDNP_2023_OSN()
    {
        FormsDNP_2023_OUT = new HashSet<FormsDNP_2023_OUT>();
    }

    public long ID { get; set; }
    public long FormsDNP_2023_ID { get; set; }
    public string Department { get; set; }
    public string Profession { get; set; }
    public decimal StaffCountShtat { get; set; }
    public long StaffCountFakt { get; set; }
    public string VidRabotFakt { get; set; }
    public string DocsName { get; set; }

    public virtual ICollection<FormsDNP_2023_OUT> FormsDNP_2023_OUT { get; set; }
    /// <summary>
    /// The ForeignKey attribute names the scalar property that holds the parent key, so a rename
    /// must change both together.
    /// </summary>
    [ForeignKey("FormsDNP_2023_ID")] public virtual FormsDNP_2023 FormsDNP_2023 { get; set; }
}
