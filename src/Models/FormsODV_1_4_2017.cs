/*
 * Row under a FormsODV_1_2017 report, linked by FormsODV_1_2017_ID. It repeats Year and Code and
 * holds three nullable amounts.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsODV_1_4_2017
{
    public long ID { get; set; }
    public short Year { get; set; }
    public byte Code { get; set; }
    public long FormsODV_1_2017_ID { get; set; }
    public decimal? OPS { get; set; }
    public decimal? NAKOP { get; set; }
    public decimal? DopTar { get; set; } // Доп. тариф
    [ForeignKey("FormsODV_1_2017_ID")] public virtual FormsODV_1_2017 FormsODV_1_2017 { get; set; }
}
