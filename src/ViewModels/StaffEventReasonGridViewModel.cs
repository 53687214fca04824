/*
 * Holds one reason record for a staff event, with grid column captions, and formats it as a single
 * line of text.
 */
using System;
using System.ComponentModel;

namespace PU.ViewModels
{
    public class StaffEventReasonGridViewModel
    {
        [DisplayName("Дата")]
        public DateTime? Date { get; set; }
        [DisplayName("Наименование")]
        public string Name { get; set; }
        [DisplayName("Номер")]
        public string Number { get; set; }
        [DisplayName("Серия")]
        public string Series { get; set; }

        /// <summary>
        /// Parts that are null or empty are left out, and Number and Series are trimmed. For
        /// example, Name "Приказ" with Number " 12 " and no date or series gives "Приказ  № 12".
        /// </summary>
        public override string ToString()
        {
            return $"{Name}{(Date != null ? "  от " + Date.Value.ToShortDateString() : "")}" +
                $"{(!string.IsNullOrEmpty(Number) ? "  № " + Number.Trim() : "")}" +
                $"{(!string.IsNullOrEmpty(Series) ? " Серия: " + Series.Trim() : "")}";
        }
    }
}
