/*
 * Maps one annulment record under a staff entry: a required Guid, UUID_Annuled, with an optional
 * Date_Annuled, linked through FormsSZV_TD_2020_Staff_ID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Формы: Сведения о трудовой деятельности (2020 год): Сотрудник: Аннулирование сведений
/// </summary>
namespace PU.Models
{
    public class FormsSZV_TD_2020_Staff_AnnuledEvents
    {
        public long ID { get; set; }
        public long FormsSZV_TD_2020_Staff_ID { get; set; }
        public Guid UUID_Annuled { get; set; }
        public DateTime? Date_Annuled { get; set; }

        [ForeignKey("FormsSZV_TD_2020_Staff_ID")]
        public virtual FormsSZV_TD_2020_Staff FormsSZV_TD_2020_Staff { get; set; }
    }
}
