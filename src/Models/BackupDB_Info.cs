using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// Record of a backup of the working database.
    /// </summary>
    public class BackupDB_Info
    {
        public long ID { get; set; }
        public string DBName { get; set; }
        public string DBPath { get; set; }
        public string BackupPath { get; set; }
        public DateTime? DateCreate { get; set; }
    }
}
