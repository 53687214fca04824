using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: коды условий (KY is a comma-separated list of codes).
    /// </summary>
    public class DictionaryKY
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string GroupName { get; set; }
        public string AKT { get; set; }
        public string KY { get; set; }
    }
}
