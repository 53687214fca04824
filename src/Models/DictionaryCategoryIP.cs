/*
 * Reference row for ИП categories: a numeric ID, the Code as text, and the display Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: категории ИП.
    /// </summary>
    public class DictionaryCategoryIP
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
