using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Застрахованное лицо (работник) страхователя. Scalars are plain properties and navigations virtual:
    /// the lazy-loading proxies and the copy-by-reflection code rely on that split.
    /// </summary>
    public class Staff
    {
        public Staff()
        {
            FormsADW_1 = new HashSet<FormsADW_1>();
        }

        public long ID { get; set; }
        public long InsurerID { get; set; }
        public long? DepartmentID { get; set; }
        public long? CountriesID { get; set; }
        public long? DictionaryStatusZLID { get; set; }
        public string LastName { get; set; } // Фамилия
        public string FirstName { get; set; } // Имя
        public string MiddleName { get; set; } // Отчество
        public string InsuranceNumber { get; set; } // СНИЛС, 9 цифр без контрольного числа
        public string INN { get; set; } // ИНН
        public byte? ControlNumber { get; set; } // Контрольное число СНИЛС
        public DateTime? DateBirth { get; set; }
        public byte? Sex { get; set; } // 0 - мужской, иначе женский
        public byte? Dismissed { get; set; } // 1 - уволен
        public long? TabelNumber { get; set; }

        public virtual Insurer Insurer { get; set; }
        public virtual Department Department { get; set; }
        public virtual Countries Countries { get; set; }
        public virtual DictionaryStatusZL DictionaryStatusZL { get; set; }
        public virtual ICollection<FormsADW_1> FormsADW_1 { get; set; }
    }
}
