/*
 * Holds one staff member's line in a FormsSZV_DSO form: twelve amounts plus two collections of
 * period rows. Clone builds a detached copy of the line and its period rows so it can be added to
 * another form, and Sum totals the twelve amounts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PU.Models
{
    public class FormsSZV_DSO_Staff
    {
        public FormsSZV_DSO_Staff()
        {
            // Both collections start empty, so Clone's Select calls do not meet a null collection
            // on a fresh instance.
            FormsSZV_DSO_Dsol = new HashSet<FormsSZV_DSO_Dsol>();
            FormsSZV_DSO_Dsoy = new HashSet<FormsSZV_DSO_Dsoy>();
        }

        public long ID { get; set; }
        public long FormsSZV_DSO_ID { get; set; }
        public long StaffID { get; set; }
        public decimal Sum1 { get; set; }
        public decimal Sum2 { get; set; }
        public decimal Sum3 { get; set; }
        public decimal Sum4 { get; set; }
        public decimal Sum5 { get; set; }
        public decimal Sum6 { get; set; }
        public decimal Sum7 { get; set; }
        public decimal Sum8 { get; set; }
        public decimal Sum9 { get; set; }
        public decimal Sum10 { get; set; }
        public decimal Sum11 { get; set; }
        public decimal Sum12 { get; set; }

        [ForeignKey("FormsSZV_DSO_ID")]
        public virtual FormsSZV_DSO FormsSZV_DSO { get; set; }
        [ForeignKey("StaffID")]
        public virtual Staff Staff { get; set; }
        public virtual ICollection<FormsSZV_DSO_Dsol> FormsSZV_DSO_Dsol { get; set; }
        public virtual ICollection<FormsSZV_DSO_Dsoy> FormsSZV_DSO_Dsoy { get; set; }

        /// <summary>
        /// Copies StaffID and the amounts but not ID, FormsSZV_DSO_ID or the FormsSZV_DSO link, so
        /// the copy belongs to no form until it is added to one. Each child row is cloned in turn,
        /// and the clones are placed in Lists rather than HashSets.
        /// </summary>
        public FormsSZV_DSO_Staff Clone() => new FormsSZV_DSO_Staff()
        {
            StaffID = StaffID,
            Sum1 = Sum1,
            Sum2 = Sum2,
            Sum3 = Sum3,
            Sum4 = Sum4,
            Sum5 = Sum5,
            Sum6 = Sum6,
            Sum7 = Sum7,
            Sum8 = Sum8,
            Sum9 = Sum9,
            Sum10 = Sum10,
            Sum11 = Sum11,
            Sum12 = Sum12,
            FormsSZV_DSO_Dsol = FormsSZV_DSO_Dsol.Select(x => x.Clone()).ToList(),
            FormsSZV_DSO_Dsoy = FormsSZV_DSO_Dsoy.Select(x => x.Clone()).ToList()
        };

        /// <summary>
        /// Adds all twelve amounts in order; for example, Sum1 = 100, Sum2 = 50.5 and the rest 0
        /// give 150.5. Decimal addition throws OverflowException if the total exceeds decimal's
        /// range.
        /// </summary>
        public decimal Sum() => Sum1 + Sum2 + Sum3 + Sum4 + Sum5 + Sum6 + Sum7 + Sum8 + Sum9 + Sum10 + Sum11 + Sum12;
    }
}
