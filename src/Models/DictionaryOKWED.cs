/*
 * ОКВЭД reference row holding both a short Code and a CodeFull string, each kept as text, with its
 * Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: ОКВЭД.
    /// </summary>
    public class DictionaryOKWED
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string CodeFull { get; set; }
        public string Name { get; set; }
    }
}
