using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models;

/// <summary>
/// Personal data form for one staff member. StaffID is nullable, so a form can exist without a
/// linked Staff row.
/// </summary>
public class FormsADW_1
{
    public long ID { get; set; }
    public short? Type_DateBirth { get; set; } // Поле не содержит информацию о годе (месяце,дне) рождения
    /// <summary>
    /// Day, month and year sit in separate nullable columns, so a partial date such as year only
    /// can be stored.
    /// </summary>
    public short? DateBirthDay_Os { get; set; } // ДАТАРОЖДЕНИЯ_День
    public short? DateBirthMonth_Os { get; set; } // ДАТАРОЖДЕНИЯ_Месяц
    public short? DateBirthYear_Os { get; set; } // ДАТАРОЖДЕНИЯ_Год
    public short? Type_PlaceBirth { get; set; } // Поле не содержит информацию о месте рождения
    public string Punkt { get; set; } // Места рождения СУБЪЕКТ РФ - Пункт
    public string Distr { get; set; } // Места рождения СУБЪЕКТ РФ - Район
    public string Region { get; set; } // Места рождения СУБЪЕКТ РФ - Регион
    public string Country { get; set; } // Страна
    public string Citizenship { get; set; } // Гражданство
    /// <summary>
    /// Plain ID column with no navigation in this class, so the document type cannot be included
    /// with the form.
    /// </summary>
    public long? Doc_Type_ID { get; set; } // ИМЯДОКУМЕНТА
    public string Doc_Name { get; set; } // Наименование документа (для документов, не входящих в справочник)
    public string Ser_Lat { get; set; } // Серия Б
    public string Ser_Rus { get; set; } // Серия А
    public string Doc_Num { get; set; } // Номер
    public DateTime? Doc_Date { get; set; } // Дата выдачи
    public string Doc_Kem_Vyd { get; set; } // Кем выдан
    public string Reg_Addr { get; set; } // Адрес регистрации
    public string Reg_Index { get; set; } // Индекс адреса регистрации
    public string Fakt_Addr { get; set; } // Фактический адрес проживания
    public string Fakt_Index { get; set; } // Индекс фактического адреса проживания
    public string Phone { get; set; } // Контактный телефон
    public DateTime? DateFilling { get; set; }
    public short? DispatchPFR { get; set; }
    public long? UserInfo { get; set; }
    public long? UserUnloadInfo { get; set; }
    public long? StaffID { get; set; }
    public virtual Staff Staff { get; set; }
    public string Akt_Num { get; set; } // Номер актовой записи
    public DateTime? Akt_Date { get; set; } // Дата актовой записи
    public string Akt_Org { get; set; } // Наименование органа ЗАГС
    public string Doc_Kem_Vyd_Podr { get; set; } // Код подразделения
    public string Akt_Code { get; set; } // Код гос.услуги
}
