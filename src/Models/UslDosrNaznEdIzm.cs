/*
 * Entity with a name, a short name and a Znach string that UslDosrNazn rows refer to; the
 * constructor starts that collection empty, so it is not null on a new instance.
 */
using System.Collections.Generic;
using PU.Models;

namespace PU.Models
{
    public class UslDosrNaznEdIzm
    {
        public UslDosrNaznEdIzm()
        {
            this.UslDosrNazn = new System.Collections.Generic.HashSet<UslDosrNazn>();
        }

        public long ID { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Znach { get; set; }
    
        public virtual ICollection<UslDosrNazn> UslDosrNazn { get; set; }
    }
}
