/*
 * Stores XML text as a string, tied to an optional xmlInfo through XmlInfoID; a null XmlInfoID
 * leaves it unlinked.
 */
using Avalonia.Controls;
using DynamicData;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reactive.Linq;

namespace PU.Models
{
    public class xmlFile
    {
        public long ID { get; set; }
        public string XmlContent { get; set; }
        #region Navigation		

        public long? XmlInfoID { get; set; }
        [ForeignKey("XmlInfoID")]
        public virtual xmlInfo xmlInfo { get; set; }
        #endregion
    }
}
