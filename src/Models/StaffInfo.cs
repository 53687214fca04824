/*
 * Entity holding personal details for one Staff row: birth date and place, citizenship, an
 * identity document, addresses and a phone. It has an optional link to DocumentTypes through the
 * nullable DocumentTypesID.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class StaffInfo
    {
        public long ID { get; set; }
        public long StaffID { get; set; }
        /// <summary>
        /// The birth date is kept as separate nullable day, month and year parts beside a type
        /// string rather than as one DateTime, so any part can be left null on its own.
        /// </summary>
        public string DateBirthType { get; set; }
        public Nullable<byte> DateBirthDay { get; set; }
        public Nullable<byte> DateBirthMonth { get; set; }
        public Nullable<short> DateBirthYear { get; set; }
        public string PlaceBirthType { get; set; }
        public string Punkt { get; set; }
        public string District { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string Citizenship { get; set; }
        public Nullable<long> DocumentTypesID { get; set; }
        public string DocName { get; set; }
        public string DocSer { get; set; }
        public string DocNum { get; set; }
        public Nullable<System.DateTime> DocDate { get; set; }
        public string DocWho { get; set; }
        public string AddressReg { get; set; }
        public string AddressFact { get; set; }
        public string Phone { get; set; }
        public Nullable<System.DateTime> DateZapoln { get; set; }
        public Nullable<byte> DispatchPFR { get; set; }
    
        public virtual DocumentTypes DocumentTypes { get; set; }
        public virtual Staff Staff { get; set; }
    }
}
