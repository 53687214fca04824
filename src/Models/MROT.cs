/*
 * Plain record of a year, a name and two decimal amounts, stored through the context's MROT set.
 */
namespace PU.Models
{
    public class MROT
    {       
        public long ID { get; set; }
        public short Year { get; set; }
        public string Name { get; set; }
        public decimal NalogBase { get; set; }
        public decimal Mrot { get; set; }

    }    
}
