/*
 * Quarterly OSS section of a 2023 FormsEFS_2023 report. It refers to a quarter and an OB type
 * through lookup foreign keys and owns three row collections: VED, ISV and RPO. Amounts come in
 * five RS groups (Other, Neobl, Baza, Inv and StrVz), each with FromStart, OnStart, First, Second
 * and Third values. All of these are nullable, so an empty cell stays distinct from zero.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsOSS_2023
{
    public FormsOSS_2023()
    {
        FormsOSS_2023_VED = new HashSet<FormsOSS_2023_VED>();
        FormsOSS_2023_ISV = new HashSet<FormsOSS_2023_ISV>();
        FormsOSS_2023_RPO = new HashSet<FormsOSS_2023_RPO>();
    }

    public long ID { get; set; }
    public long FormsEFS_2023_ID { get; set; }
    public short Year { get; set; }
    public long KvartalID { get; set; }
    /// <summary>
    /// Stored as text, unlike the numeric keys around it.
    /// </summary>
    public string KorNum { get; set; }
    public bool Likvid { get; set; }
    /// <summary>
    /// Both counts are required, while CountInv and CountOpas after them may be null.
    /// </summary>
    public int CountSr { get; set; }
    public int CountOSS { get; set; }
    public int? CountInv { get; set; }
    public int? CountOpas { get; set; }
    public decimal? RSOtherFromStart { get; set; }
    public decimal? RSOtherOnStart { get; set; }
    public decimal? RSOtherFirst { get; set; }
    public decimal? RSOtherSecond { get; set; }
    public decimal? RSOtherThird { get; set; }
    public decimal? RSNeoblFromStart { get; set; }
    public decimal? RSNeoblOnStart { get; set; }
    public decimal? RSNeoblFirst { get; set; }
    public decimal? RSNeoblSecond { get; set; }
    public decimal? RSNeoblThird { get; set; }
    public decimal? RSBazaFromStart { get; set; }
    public decimal? RSBazaOnStart { get; set; }
    public decimal? RSBazaFirst { get; set; }
    public decimal? RSBazaSecond { get; set; }
    public decimal? RSBazaThird { get; set; }
    public decimal? RSInvFromStart { get; set; }
    public decimal? RSInvOnStart { get; set; }
    public decimal? RSInvFirst { get; set; }
    public decimal? RSInvSecond { get; set; }
    public decimal? RSInvThird { get; set; }
    /// <summary>
    /// Non-nullable, so RSTarif, RSDiscount and RSRaise start at 0 on a new row until set.
    /// </summary>
    public decimal RSTarif { get; set; }
    public decimal RSDiscount { get; set; }
    public decimal RSRaise { get; set; }
    public decimal? RSStrVzFromStart { get; set; }
    public decimal? RSStrVzOnStart { get; set; }
    public decimal? RSStrVzFirst { get; set; }
    public decimal? RSStrVzSecond { get; set; }
    public decimal? RSStrVzThird { get; set; }
    public long OBTypeID { get; set; }
    /// <summary>
    /// Nullable flag, so null stays distinct from false.
    /// </summary>
    public bool? RSLgot { get; set; }
    [ForeignKey("FormsEFS_2023_ID")] public virtual FormsEFS_2023 FormsEFS_2023 { get; set; }
    [ForeignKey("KvartalID")] public virtual DictionaryKvartal DictionaryKvartal { get; set; }
    [ForeignKey("OBTypeID")] public virtual DictionaryOBType DictionaryOBType { get; set; }

    public virtual ICollection<FormsOSS_2023_VED> FormsOSS_2023_VED { get; set; }
    public virtual ICollection<FormsOSS_2023_ISV> FormsOSS_2023_ISV { get; set; }
    public virtual ICollection<FormsOSS_2023_RPO> FormsOSS_2023_RPO { get; set; }
}
