/*
 * Link row joining one PlatCategory to one TariffCode; both keys are nullable, so either side may
 * be unset.
 */
using System;
using PU.Models;

namespace PU.Models
{
    public class TariffCodePlatCat
    {
        public long ID { get; set; }
        public Nullable<long> PlatCategoryID { get; set; }
        public Nullable<long> TariffCodeID { get; set; }
    
        public virtual PlatCategory PlatCategory { get; set; }
        public virtual TariffCode TariffCode { get; set; }
    }
}
