/*
 * Holds one record with a code, a name and two dates, DateBegin and DateEnd, either of which stays
 * null when unset.
 */
using Avalonia.Controls;
using DynamicData;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reactive.Linq;

namespace PU.Models
{
    public class VidTrudDeyat
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
    }
}
