using System;

namespace PU.Models;

/// <summary>
/// Form variant that, like FormsADW_2, holds names, sex and birth date, but has only two override
/// columns.
/// </summary>
public class FormsADW_3
{
    public long ID { get; set; }
    public short? Type_DateBirth { get; set; } // Поле не содержит информацию о годе (месяце,дне) рождения
    public short? DateBirthDay_Os { get; set; } // ДАТАРОЖДЕНИЯ_День
    public short? DateBirthMonth_Os { get; set; } // ДАТАРОЖДЕНИЯ_Месяц
    public short? DateBirthYear_Os { get; set; } // ДАТАРОЖДЕНИЯ_Год
    public short? Type_PlaceBirth { get; set; } // Поле не содержит информацию о месте рождения
    public string Punkt { get; set; } // Места рождения СУБЪЕКТ РФ - Пункт
    public string Distr { get; set; } // Места рождения СУБЪЕКТ РФ - Район
    public string Region { get; set; } // Места рождения СУБЪЕКТ РФ - Регион
    public string Country { get; set; } // Страна
    public string Citizenship { get; set; } // Гражданство
    public long? Doc_Type_ID { get; set; } // ИМЯДОКУМЕНТА
    public string Doc_Name { get; set; } // Наименование документа (для документов, не входящих в справочник)
    public string Ser_Lat { get; set; } // Серия Б
    public string Ser_Rus { get; set; } // Серия А
    public string Doc_Num { get; set; } // Номер
    public DateTime? Doc_Date { get; set; } // Дата выдачи
    public string Doc_Kem_Vyd { get; set; } // Кем выдан
    public string Reg_Addr { get; set; } // Адрес регистрации
    public string Reg_Index { get; set; } // Индекс адреса регистрации
    public string Fakt_Index { get; set; } // Индекс фактического адреса проживания
    public string Fakt_Addr { get; set; } // Фактический адрес проживания
    public string Phone { get; set; } // Контактный телефон
    public DateTime? DateFilling { get; set; }
    public short? DispatchPFR { get; set; }
    public long? UserInfo { get; set; }
    public long? UserUnloadInfo { get; set; }
    /// <summary>
    /// Nullable, so a form may exist with no Staff row.
    /// </summary>
    public long? StaffID { get; set; }
    public DateTime? DateUpdate { get; set; }
    public short? Num { get; set; }
    /// <summary>
    /// Only place-of-birth and middle-name overrides exist here; FormsADW_2 also has name, INN, act
    /// and address ones.
    /// </summary>
    public string PlaceBirthCancel { get; set; }
    public string MiddleNameCancel { get; set; }
    public string LastName { get; set; }
    public string FirstName { get; set; }
    public string MiddleName { get; set; }
    public byte? Sex { get; set; }
    /// <summary>
    /// Kept beside the split birth-date columns above, and nothing in this class keeps them
    /// consistent.
    /// </summary>
    public DateTime? DateBirth { get; set; }
    public string OtmetkaOPredSved { get; set; }
    public virtual Staff Staff { get; set; }
    public string Akt_Num { get; set; } // Номер актовой записи
    public DateTime? Akt_Date { get; set; } // Дата актовой записи
    public string Akt_Org { get; set; } // Наименование органа ЗАГС
    public string Doc_Kem_Vyd_Podr { get; set; } // Код подразделения
    public string Akt_Code { get; set; } // Код гос.услуги
}
