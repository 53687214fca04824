/*
 * Reference row whose Code is an int rather than text, so it is compared and sorted numerically.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: типы обращений (коды 1-3).
    /// </summary>
    public class DictionaryOBType
    {
        public long ID { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
    }
}
