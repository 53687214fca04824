using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Запрос о предоставлении документов и (или) сведений, необходимых для назначения страховой пенсии и фиксированной выплаты к ней (для работодателей)
    /// </summary>
    public class FormsPredPens_Zapros
    {
        /// <summary>
        /// The staff collection starts empty so a new request can take links without a null check.
        /// HashSet ignores re-adding the same instance but keeps two separate link objects for one
        /// StaffID.
        /// </summary>
        public FormsPredPens_Zapros()
        {
            FormsPredPens_Zapros_Staff = new HashSet<FormsPredPens_Zapros_Staff>();
        }

        /// <summary>
        /// Идентификатор строки
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// ИД страхователя
        /// </summary>
        public long InsurerID { get; set; }
        /// <summary>
        /// Тип организации
        /// </summary>
        public byte TypeORG { get; set; }
        /// <summary>
        /// Дата подачи запроса
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// Регистрационный номер запроса
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// Имя получателя
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Фамилия получателя
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Отчество получателя
        /// </summary>
        public string MiddleName { get; set; }

        /// <summary>
        /// Insurer pairs with InsurerID by EF Core's navigation-name-plus-ID convention; renaming
        /// either breaks the pairing.
        /// </summary>
        public virtual Insurer Insurer { get; set; }
        public virtual ICollection<FormsPredPens_Zapros_Staff> FormsPredPens_Zapros_Staff { get; set; }
    }
    /// <summary>
    /// Запрос о предоставлении документов и (или) сведений, необходимых для назначения страховой пенсии и фиксированной выплаты к ней (для работодателей) Ссылка на работников
    /// </summary>
    public class FormsPredPens_Zapros_Staff
    {
        public long ID { get; set; }
        public long FormsPredPens_ZaprosID { get; set; }
        /// <summary>
        /// StaffID pairs with Staff by the same naming convention, without an attribute. Both keys
        /// are non-nullable, so every link row needs a request and an employee.
        /// </summary>
        public long StaffID { get; set; }

        [ForeignKey("FormsPredPens_ZaprosID")]
        public virtual FormsPredPens_Zapros FormsPredPens_Zapros { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
