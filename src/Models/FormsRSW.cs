/*
 * Stores four optional dates for one Staff member, linked through StaffID. The Enquiry pair and
 * the plain begin/end pair are independent, and nothing here orders begin before end.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsRSW
    {
        public long ID { get; set; }
        public long StaffID { get; set; }

        public Nullable<DateTime> DateBeginEnquiry { get; set; }
        public Nullable<DateTime> DateEndEnquiry { get; set; }
        public Nullable<DateTime> DateBegin { get; set; }
        public Nullable<DateTime> DateEnd { get; set; }

        public virtual Staff Staff { get; set; }

    }
}
