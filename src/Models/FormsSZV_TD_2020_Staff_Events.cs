/*
 * Maps one event of a staff entry: its type from FormsSZV_TD_2020_TypesOfEvents, a required date
 * and Guid, free-text details and dismissal fields, and two document blocks. It also has optional
 * links to DictionaryReasonFired and DictionaryGPH.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Формы: Сведения о трудовой деятельности (2020 год): Сотрудник: Событие
/// </summary>
namespace PU.Models
{
    public class FormsSZV_TD_2020_Staff_Events
    {
        public long ID { get; set; }
        public long FormsSZV_TD_2020_Staff_ID { get; set; }
        /// <summary>
        /// UUID and TypesOfEvents_ID are non-nullable, so every stored event carries both an
        /// identifier and a type.
        /// </summary>
        public Guid UUID { get; set; }
        public long TypesOfEvents_ID { get; set; }
        public DateTime DateOfEvent { get; set; }
        public string Sovmestitel { get; set; }
        public string Svedenia { get; set; }
        public string Dolgn { get; set; }
        public string Department { get; set; }

        public string Statya { get; set; }
        public string Punkt { get; set; }
        public string OsnUvolName { get; set; }
        public string OsnUvolStartya { get; set; }
        public string OsnUvolChyast { get; set; }
        public string OsnUvolPunkt { get; set; }
        public string OsnUvolPodPunkt { get; set; }
        public string OsnUvolParagraph { get; set; }
        public string Prichina { get; set; }
        public DateTime? DateFrom { get; set; }

        /// <summary>
        /// The two document blocks share one layout of name, date, number and series, distinguished
        /// only by the suffix 1 or 2.
        /// </summary>
        public string OsnName1 { get; set; }
        public DateTime? OsnDate1 { get; set; }
        public string OsnNum1 { get; set; }
        public string OsnSer1 { get; set; }

        public string OsnName2 { get; set; }
        public DateTime? OsnDate2 { get; set; }
        public string OsnNum2 { get; set; }
        public string OsnSer2 { get; set; }
        public DateTime? DateTo { get; set; }
        /// <summary>
        /// Annulment is also recorded on the event itself through Annuled and AnnuleDate,
        /// separately from the FormsSZV_TD_2020_Staff_AnnuledEvents rows.
        /// </summary>
        public bool? Annuled { get; set; }
        public DateTime? AnnuleDate { get; set; }
        public string VydPoruchRaboty { get; set; }
        public string KodVypFunc { get; set; }
        public string NorthRegion { get; set; }
        public string KodVypFuncOKZ { get; set; }
        /// <summary>
        /// PrichinaID and GPHID are nullable, so both dictionary links are optional; the ForeignKey
        /// attributes below bind them because the names do not match by convention.
        /// </summary>
        public long? PrichinaID { get; set; }
        public long? GPHID { get; set; }
        public string RegNum1 { get; set; }
        public string RegNum2 { get; set; }

        [ForeignKey("FormsSZV_TD_2020_Staff_ID")]
        public virtual FormsSZV_TD_2020_Staff FormsSZV_TD_2020_Staff { get; set; }
        [ForeignKey("PrichinaID")]
        public virtual DictionaryReasonFired DictionaryReasonFired { get; set; }
        [ForeignKey("GPHID")]
        public virtual DictionaryGPH DictionaryGPH { get; set; }
        [ForeignKey("TypesOfEvents_ID")]
        public virtual FormsSZV_TD_2020_TypesOfEvents FormsSZV_TD_2020_TypesOfEvents { get; set; }

    }
}
