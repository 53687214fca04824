using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: результаты аттестации; looked up by Code.
    /// </summary>
    public class DictionaryAttestat
    {
        public long ID { get; set; }
        public byte? Code { get; set; }
        public string Name { get; set; }
    }
}
