/*
 * Leaf row holding a condition code and a position code, attached to one FormsODV_1_5_2017 through
 * FormsODV_1_5_2017_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsODV_1_5_2017_OUT
{
    public long ID { get; set; }
    public string OsobUslTrudaCode { get; set; } // Код условия труда
    public string CodePosition { get; set; } // Код должности
    public long FormsODV_1_5_2017_ID { get; set; }
    [ForeignKey("FormsODV_1_5_2017_ID")] public virtual FormsODV_1_5_2017 FormsODV_1_5_2017 { get; set; }
}
