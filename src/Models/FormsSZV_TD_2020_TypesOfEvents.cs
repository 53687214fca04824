/*
 * Maps a lookup of event types, each with a Name and Code, listing the
 * FormsSZV_TD_2020_Staff_Events rows that refer to it through TypesOfEvents_ID. The collection
 * starts empty rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Формы: Сведения о трудовой деятельности (2020 год): Сотрудник: Вид события
/// </summary>
namespace PU.Models
{
    public class FormsSZV_TD_2020_TypesOfEvents
    {
        public FormsSZV_TD_2020_TypesOfEvents()
        {
            this.FormsSZV_TD_2020_Staff_Events = new HashSet<FormsSZV_TD_2020_Staff_Events>();
        }
        public long ID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public virtual ICollection<FormsSZV_TD_2020_Staff_Events> FormsSZV_TD_2020_Staff_Events { get; set; }
    }
}
