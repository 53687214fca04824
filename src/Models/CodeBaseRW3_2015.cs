using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник РВ-3: тарифы (строки 21, 22) по годам.
    /// </summary>
    public class CodeBaseRW3_2015
    {
        public long ID { get; set; }
        public short Year { get; set; }
        public decimal Tar21 { get; set; }
        public decimal Tar22 { get; set; }
    }
}
