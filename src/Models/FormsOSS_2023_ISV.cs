/*
 * Row of an OSS_2023 section identified by RegNum, INN, KPP and OKWED. It holds worker counts and
 * Rab/Inv amount pairs for the FromStart, First, Second and Third periods, plus its own tariff,
 * discount and raise.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsOSS_2023_ISV
{
    public long ID { get; set; }
    public long FormsOSS_2023_ID { get; set; }
    public string RegNum { get; set; }
    public string INN { get; set; }
    public string KPP { get; set; }
    public string OKWED { get; set; }
    public int? RabAll { get; set; }
    public int? RabInv { get; set; }
    /// <summary>
    /// Unlike the parent's RS groups, this row has no OnStart column. Every count, amount and rate
    /// here is nullable.
    /// </summary>
    public decimal? FromStartRab { get; set; }
    public decimal? FromStartInv { get; set; }
    public decimal? FirstRab { get; set; }
    public decimal? FirstInv { get; set; }
    public decimal? SecondRab { get; set; }
    public decimal? SecondInv { get; set; }
    public decimal? ThirdRab { get; set; }
    public decimal? ThirdInv { get; set; }
    public decimal? Tarif { get; set; }
    public decimal? Discount { get; set; }
    public decimal? Raise { get; set; }
    [ForeignKey("FormsOSS_2023_ID")] public virtual FormsOSS_2023 FormsOSS_2023 { get; set; }
}
