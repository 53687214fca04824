using System;
using System.Collections.Generic;

namespace PU.Models;

public class FormsODV_1_2017
{
    /// <summary>
    /// All five child sets start empty, so a new form never exposes null collections.
    /// </summary>
    public FormsODV_1_2017()
    {
        FormsODV_1_4_2017 = new HashSet<FormsODV_1_4_2017>();
        FormsODV_1_5_2017 = new HashSet<FormsODV_1_5_2017>();
        FormsSZV_ISH_2017 = new HashSet<FormsSZV_ISH_2017>();
        FormsSZV_KORR_2017 = new HashSet<FormsSZV_KORR_2017>();
        FormsSZV_STAJ_2017 = new HashSet<FormsSZV_STAJ_2017>();
    }

    public long ID { get; set; }
    public short Year { get; set; }
    public byte Code { get; set; }
    /// <summary>
    /// Nullable, with no navigation here, so the insurer cannot be included with the form.
    /// </summary>
    public long? InsurerID { get; set; }
    public byte? TypeInfo { get; set; } // Тип сведений
    public long? StaffCount { get; set; } // Количество работающих застрахованных лиц 
    /// <summary>
    /// Twelve cells named s_month_kind, with months 0 to 2 and kinds 0 to 3. For example, s_1_2 is
    /// month 1, СС.
    /// </summary>
    public decimal? s_0_0 { get; set; } // Начислено страховых взносов , 0 Месяц - ОПС 
    public decimal? s_0_1 { get; set; } // Начислено страховых взносов , 0 Месяц - ОМС
    public decimal? s_0_2 { get; set; } // Начислено страховых взносов , 0 Месяц - СС
    public decimal? s_0_3 { get; set; } // Начислено страховых взносов , 0 Месяц - НС
    public decimal? s_1_0 { get; set; } // Начислено страховых взносов , 1 Месяц - ОПС 
    public decimal? s_1_1 { get; set; } // Начислено страховых взносов , 1 Месяц - ОМС
    public decimal? s_1_2 { get; set; } // Начислено страховых взносов , 1 Месяц - СС
    public decimal? s_1_3 { get; set; } // Начислено страховых взносов , 1 Месяц - НС
    public decimal? s_2_0 { get; set; } // Начислено страховых взносов , 2 Месяц - ОПС 
    public decimal? s_2_1 { get; set; } // Начислено страховых взносов , 2 Месяц - ОМС
    public decimal? s_2_2 { get; set; } // Начислено страховых взносов , 2 Месяц - СС
    public decimal? s_2_3 { get; set; } // Начислено страховых взносов , 2 Месяц - НС
    /// <summary>
    /// Decimal allows a fractional staffing count, while the actual count below is whole.
    /// </summary>
    public decimal? StaffCountOsobUslShtat { get; set; } // Штатная численность работников, занятых в тяжелых, вредных и (или) опасных условиях труда
    public long? StaffCountOsobUslFakt { get; set; } // Фактическая численность работников, занятых в тяжелых, вредных и (или) опасных условиях труда
    /// <summary>
    /// Non-nullable, so an unset date is DateTime.MinValue rather than null.
    /// </summary>
    public DateTime DateFilling { get; set; } // Дата заполнения раздела
    public string ConfirmLastName { get; set; } // Фамилия руководителя
    public string ConfirmFirstName { get; set; } // Имя руководителя
    public string ConfirmMiddleName { get; set; } // Отчество руководителя
    public string ConfirmDolgn { get; set; } // Должность руководителя
    /// <summary>
    /// Nullable bool, so "not set" is distinct from false.
    /// </summary>
    public bool? DispatchPFR { get; set; }
    public byte? TypeForm { get; set; } // Тип формы: 1-ОДВ 1.1-ОДВ 2-ПОДВ

    public virtual ICollection<FormsODV_1_4_2017> FormsODV_1_4_2017 { get; set; }
    public virtual ICollection<FormsODV_1_5_2017> FormsODV_1_5_2017 { get; set; }
    public virtual ICollection<FormsSZV_ISH_2017> FormsSZV_ISH_2017 { get; set; }
    public virtual ICollection<FormsSZV_KORR_2017> FormsSZV_KORR_2017 { get; set; }
    public virtual ICollection<FormsSZV_STAJ_2017> FormsSZV_STAJ_2017 { get; set; }
}
