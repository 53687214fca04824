/*
 * Legal form reference row; Insurer.OrgTypeID points at its ID through the DictionaryOrgType
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Справочник: организационно-правовые формы.
    /// </summary>
    public class DictionaryOrgType
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
