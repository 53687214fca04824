/*
 * Wraps a statement row for a grid. It turns the raw kind and status codes into display text and
 * keeps the codes alongside.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PU.ViewModels
{
    public class StatementGridViewModel
    {
        /// <summary>
        /// An etk of 0 gives the first kind text, and any other value gives the second. A status of
        /// 2 shows "Отозвано", 1 shows "Подано", and null or any other value shows an empty string.
        /// </summary>
        public StatementGridViewModel(long id, byte etk, DateTime date, byte? status)
        {
            ID = id;
            Name = etk == 0 ? "Заявление о продолжении ведения трудовой книжки" : "Заявление о предоставлении сведений о трудовой деятельности";
            _name = etk;
            Date = date;
            Status = status != null && status == 2 ? "Отозвано" : status != null && status == 1 ? "Подано" : "";
            _status = status;
        }

        public long ID { get; set; }
        [DisplayName("Вид")]
        public string Name { get; set; }
        [ScaffoldColumn(false)]
        public byte _name { get; set; }
        [DisplayName("Дата")]
        public DateTime Date { get; set; }
        [DisplayName("Статус")]
        public string Status { get; set; }
        public byte? _status { get; set; }
    }
}
