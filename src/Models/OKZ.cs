/*
 * Plain record of a code, its short check number and a name.
 */
namespace PU.Models
{
    public class OKZ
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public short CheckNumber { get; set; }
        public string Name { get; set; }
    }
}
