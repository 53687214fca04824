/*
 * Row of an OSS_2023 section, linked through FormsOSS_2023_ID, holding nullable counts for totals,
 * places, assessments and each class.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsOSS_2023_RPO
{
    public long ID { get; set; }
    public long FormsOSS_2023_ID { get; set; }
    public int? CountAll { get; set; }
    public int? CountMO { get; set; }
    public int? AllPlaces { get; set; }
    public int? OcenkaAll { get; set; }
    /// <summary>
    /// Each class has its own column, with Class31 to Class34 as separate fields; null means not
    /// entered, distinct from 0.
    /// </summary>
    public int? Class1 { get; set; }
    public int? Class2 { get; set; }
    public int? Class31 { get; set; }
    public int? Class32 { get; set; }
    public int? Class33 { get; set; }
    public int? Class34 { get; set; }
    public int? Class4 { get; set; }
    [ForeignKey("FormsOSS_2023_ID")] public virtual FormsOSS_2023 FormsOSS_2023 { get; set; }
}
