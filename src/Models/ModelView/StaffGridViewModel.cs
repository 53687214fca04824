/*
 * Turns a Staff record into one grid row of display strings. The constructor formats each field
 * once: SNILS comes from Utils.ParseSNILS, INN is zero-padded, sex and dismissal codes become
 * single letters, and missing lookups become blank or empty text. FIO is rebuilt from the name
 * parts on every read. The parameterless constructor leaves every property at its default so
 * callers can fill a row by hand.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using PU.Classes;

namespace PU.Models.ModelView
{
    public class StaffGridViewModel
    {
        public StaffGridViewModel()
        {
        }

        public StaffGridViewModel(Staff staff)
        {
            ID = staff.ID;
            LastName = staff.LastName;
            FirstName = staff.FirstName;
            MiddleName = staff.MiddleName;
            SNILS = Utils.ParseSNILS(staff.InsuranceNumber, staff.ControlNumber);
            // A non-empty INN is left-padded with zeros to 12 characters, so "7701" becomes
            // "000000007701"; a null or empty INN shows as a single space.
            INN = !string.IsNullOrEmpty(staff.INN) ? staff.INN.PadLeft(12, '0') : " ";
            TabelNumber = staff.TabelNumber;
            // Null gives "", 0 gives "М", and any other value gives "Ж".
            Sex = staff.Sex == null ? "" : staff.Sex == 0 ? "М" : "Ж";
            // Only the value 1 shows "У"; null and every other value show a single space.
            Dismissed = staff.Dismissed == null ? " " : staff.Dismissed == 1 ? "У" : " ";
            DateBirth = staff.DateBirth;
            // Joins department code and name with a space; a missing department shows a single
            // space.
            DepName = staff.Department != null ? staff.Department.Code + " " + staff.Department.Name : " ";
            Country = staff.Countries != null ? staff.Countries.Name : "";
            Status = staff.DictionaryStatusZL != null ? staff.DictionaryStatusZL.Code : "";

            // Every row built from a Staff record starts unchecked.
            checkGrid = false;
        }

        public long ID { get; set; }

        /// <summary>
        /// Neither constructor sets Num, so it stays 0 until a caller assigns it.
        /// </summary>
        public int Num { get; set; }

        [DisplayName("Фамилия Имя Отчество")]
        public string FIO { get { return LastName + ' ' + FirstName + ' ' + MiddleName; } }

        [DisplayName("Фамилия")]
        public string LastName { get; set; }

        [DisplayName("Имя")]
        public string FirstName { get; set; }

        /// <summary>
        /// ScaffoldColumn(false) asks scaffolding tools to leave this column out; FIO still
        /// includes the middle name.
        /// </summary>
        [DisplayName("Отчество")]
        [ScaffoldColumn(false)]
        public string MiddleName { get; set; }

        [DisplayName("СНИЛС")]
        public string SNILS { get; set; }

        [DisplayName("ИНН")]
        public string INN { get; set; }

        [DisplayName("Табел.№")]
        public long? TabelNumber { get; set; }

        [DisplayName("Пол")]
        public string Sex { get; set; }

        [DisplayName("Уволен")]
        public string Dismissed { get; set; }

        [DisplayName("Дата рождения")]
        public System.DateTime? DateBirth { get; set; }

        [DisplayName("Подразделение")]
        public string DepName { get; set; }

        [DisplayName("Гражданство")]
        public string Country { get; set; }

        [DisplayName("Статус ЗЛ")]
        public string Status { get; set; }

        public bool checkGrid { get; set; }
    }
}
