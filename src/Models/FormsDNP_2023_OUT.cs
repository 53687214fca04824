/*
 * Leaf row of the DNP tree holding a condition code, a position code and UslDosrNazn. It attaches
 * to one FormsDNP_2023_OSN through FormsDNP_2023_OSN_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsDNP_2023_OUT
{
    public long ID { get; set; }
    public string OsobUslTrudaCode { get; set; }
    public string CodePosition { get; set; }
    public long FormsDNP_2023_OSN_ID { get; set; }
    public string UslDosrNazn { get; set; }
    [ForeignKey("FormsDNP_2023_OSN_ID")] public virtual FormsDNP_2023_OSN FormsDNP_2023_OSN { get; set; }
}
