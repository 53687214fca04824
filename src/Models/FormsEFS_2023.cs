/*
 * Root of a 2023 report set for one insurer. The DNP, DSW, OSS, SZV_STAJ, ZP section-1 and SZV_TD
 * staff collections all hang off it. The DNP, DSW and OSS child rows point back through their
 * FormsEFS_2023_ID key. The constructor fills each child collection with an empty HashSet, so a
 * new root can take children before it is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

public class FormsEFS_2023
{
    public FormsEFS_2023()
    {
        FormsSZV_TD_2020_Staff = new HashSet<FormsSZV_TD_2020_Staff>();
        FormsSZV_STAJ_2023 = new HashSet<FormsSZV_STAJ_2023>();
        FormsZP_Razd_1 = new HashSet<FormsZP_Razd_1>();
        FormsDNP_2023 = new HashSet<FormsDNP_2023>();
        FormsDSW_2023 = new HashSet<FormsDSW_2023>();
        FormsOSS_2023 = new HashSet<FormsOSS_2023>();
    }

    public long ID { get; set; }
    public long InsurerID { get; set; }
    public DateTime DateFilling { get; set; }
    public string ConfirmDolgn { get; set; }
    public string ConfirmLastName { get; set; }
    public string ConfirmFirstName { get; set; }
    public string ConfirmMiddleName { get; set; }
    public long? AssigneeID { get; set; }
    /// <summary>
    /// With two navigations to Insurer, the attribute fixes which key this one uses. Assignee pairs
    /// with the nullable AssigneeID, so a report may have no assignee.
    /// </summary>
    [ForeignKey("InsurerID")] public virtual Insurer Insurer { get; set; }

    public virtual Insurer Assignee { get; set; }
    public virtual ICollection<FormsSZV_TD_2020_Staff> FormsSZV_TD_2020_Staff { get; set; }
    public virtual ICollection<FormsSZV_STAJ_2023> FormsSZV_STAJ_2023 { get; set; }
    public virtual ICollection<FormsZP_Razd_1> FormsZP_Razd_1 { get; set; }
    public virtual ICollection<FormsDNP_2023> FormsDNP_2023 { get; set; }
    public virtual ICollection<FormsDSW_2023> FormsDSW_2023 { get; set; }
    public virtual ICollection<FormsOSS_2023> FormsOSS_2023 { get; set; }
}
