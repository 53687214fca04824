/*
 * Plain record of an ID, a code and a name, with no linked collections.
 */
namespace PU.Models
{
    public class KodVred_1
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
