/*
 * Holds one activity-type line of a FormsOSS_2023 form as an Entity Framework entity, linked to
 * its parent row through FormsOSS_2023_ID. Only the key fields, Tarif and SKE always carry a
 * value. Every other amount is nullable, so a stored null stays distinct from zero.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Строка заявления-расчета по виду экономической деятельности
    /// </summary>
    public class FormsOSS_2023_VED
    {
        public long ID { get; set; }
        public long FormsOSS_2023_ID { get; set; }
        public string Name { get; set; }
        public string OKWED { get; set; }
        public string Department { get; set; }
        public decimal Tarif { get; set; }
        public Nullable<decimal> Discount { get; set; }
        public Nullable<decimal> Raise { get; set; }
        public bool SKE { get; set; }
        /// <summary>
        /// Each period value has an Inv partner in its own column, and nothing here keeps a pair in
        /// step.
        /// </summary>
        public Nullable<decimal> FromStart { get; set; }
        public Nullable<decimal> FromStartInv { get; set; }
        public Nullable<decimal> OnStart { get; set; }
        public Nullable<decimal> OnStartInv { get; set; }
        public Nullable<decimal> First { get; set; }
        public Nullable<decimal> FirstInv { get; set; }
        public Nullable<decimal> Second { get; set; }
        public Nullable<decimal> SecondInv { get; set; }
        public Nullable<decimal> Third { get; set; }
        public Nullable<decimal> ThirdInv { get; set; }
        public Nullable<decimal> IsFromStart { get; set; }
        public Nullable<decimal> IsOnStart { get; set; }
        public Nullable<decimal> IsFirst { get; set; }
        public Nullable<decimal> IsSecond { get; set; }
        public Nullable<decimal> IsThird { get; set; }

        /// <summary>
        /// The attribute binds this navigation to FormsOSS_2023_ID explicitly, so the link does not
        /// depend on how a naming convention would spell the key.
        /// </summary>
        [ForeignKey("FormsOSS_2023_ID")]
        public virtual FormsOSS_2023 FormsOSS_2023 { get; set; }
    }
}
